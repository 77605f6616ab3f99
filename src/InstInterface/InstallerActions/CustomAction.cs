/*
 * Runs caller-supplied delegates as an action. Do returns false when DoFunc is not set, and Undo
 * does nothing when UndoFunc is not set.
 */
using System;

namespace InstInterface.InstallerActions {
  /// <summary>
  /// Action с произвольными функциями выполнения и отката.
  /// </summary>
  public class CustomAction: InstallerAction {
    private string customName;
    private Func<bool> doFunc;
    private Action undoFunc;

    /// <summary>
    /// Конструктор
    /// </summary>
    public CustomAction() {
    }

    public override string Name {
      get { return CustomName ?? "JalreRa.InstControl.Actions.CustomAction"; }
    }

    public string CustomName {
      get { return customName; }
      set { customName = value; }
    }

    public Func<bool> DoFunc {
      get { return doFunc; }
      set { doFunc = value; }
    }

    public Action UndoFunc {
      get { return undoFunc; }
      set { undoFunc = value; }
    }

    public override bool Do() {
      // The && short-circuits, so DoFunc is called only when it is set.
      return DoFunc != null && DoFunc();
    }

    public override void Undo() {
      if (UndoFunc != null) {
        UndoFunc();
      }
    }
  }
}
