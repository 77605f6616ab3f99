/*
 * Runs a list of child actions in order as one action. Before each child it checks for a user
 * abort, passes down Processor and Product, and maps the child's percent range into its own. A
 * false result or an exception from a child stops the run. The error is logged and reported
 * through Processor.InstallProcessError, and actionNumber is left pointing at the failed child.
 * Undo walks back from actionNumber to the first child and logs any error, so the other children
 * are still rolled back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace InstInterface.InstallerActions {
  /// <summary>
  /// Объединенный action.
  /// </summary>
  public  class CompositeAction : InstallerAction {
    private string customName;

    /// <summary>
    /// Конструктор
    /// </summary>
    public CompositeAction() {
    }

    /// <summary>
    /// Имя класса
    /// </summary>
    public override string Name {
      // When CustomName is null, a fixed default is used, so log lines always have a label.
      get { return CustomName ?? "Объединенный action"; }
    }

    /// <summary>
    /// Имя объединения.
    /// </summary>
    public string CustomName {
      get { return customName; }
      set { customName = value; }
    }

    /// <summary>
    /// Список объединенных action'ов.
    /// </summary>
    public List<InstallerAction> Actions {
      // Returns the live list, so callers add children through it and Do runs them in list order.
      get { return actions; }
    }

    /// <summary>
    /// Последовательное выполнение всех action'ов.
    /// </summary>
    public override bool Do() {
      Logger.Write(String.Format("{0} - начало выполнения", Name));
      // The index is the field actionNumber, not a local, so Undo later knows how far the run got.
      for (actionNumber = 0; actionNumber < actions.Count; actionNumber++) {
        // The abort is checked only between children; a child that is already running is not
        // interrupted here.
        if (Processor != null && Processor.IsAbortedByUser) {
          return false;
        }
        actions[actionNumber].Processor = Processor;
        actions[actionNumber].Product = Product;
        // A child's StartPercent set before the run is read as a 0–100 position inside this
        // action's range and replaced by the absolute value. Example: this range 20–60 and a child
        // StartPercent of 50 gives 20 + (int)(40 * 50 / 100.0) = 40.
        actions[actionNumber].StartPercent = StartPercent + (int)((EndPercent - StartPercent) * actions[actionNumber].StartPercent / 100.0);
        // A child ends where the next child's mapped start begins; the last child ends at this
        // action's EndPercent.
        actions[actionNumber].EndPercent = (actionNumber < actions.Count - 1) ? StartPercent + (int)((EndPercent - StartPercent) * actions[actionNumber + 1].StartPercent / 100.0) : EndPercent;
        try {
          Logger.Write(String.Format("{0} - устанавливается", actions[actionNumber].Name));
          bool res = actions[actionNumber].Do();
          Logger.Write(String.Format("{0} - успешность установки: {1}", actions[actionNumber].Name, res));
          if (!res) {
            // A false result is turned into an exception, so it reaches the same logging and error
            // report as a thrown failure.
            throw new Exception(String.Format("Ошибка при установке компонента {0}", actions[actionNumber]));
          }
        } catch (Exception ex) {
          Logger.Write("Ошибка при установке " + Name + ": " + ex.GetType() + "\nTraceback:\n" + ex, ex);
          Processor.InstallProcessError("Ошибка при выполнении установки", ex.Message);
          return false;
        }
      }
      Logger.Write(String.Format("{0} - конец выполнения", Name));
      return true;
    }

    public override void Undo() {
      // Children are undone in reverse order, starting with the one that failed or was last
      // reached.
      for (int i = actionNumber; i >= 0; i--) {
        try {
          Logger.Write(String.Format("Откат {0}", actions[i].Name));
          actions[i].Undo();
          Logger.Write(String.Format("Откат {0} успешно завершен", actions[i].Name));
        } catch (Exception ex) {
          Logger.Write(String.Format("Непредвиденная ошибка при откате {0}: {1}", Name, ex), ex);
        }
      }
    }

    #region -Fields-

    protected int actionNumber;
    protected List<InstallerAction> actions = new List<InstallerAction>();

    #endregion
  }
}
