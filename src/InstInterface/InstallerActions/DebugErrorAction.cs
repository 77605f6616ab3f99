/*
 * Reports an install error under the action's own name with an empty detail message and returns
 * false. Undo does nothing.
 */
using System;

namespace InstInterface.InstallerActions {
  /// <summary>
  /// Action для отладки - ошибка.
  /// </summary>
  public class DebugErrorAction: InstallerAction {
    public DebugErrorAction() {
    }

    public override string Name {
      get { return "Отладка - ошибка выполнения"; }
    }

    public override bool Do() {
      Processor.InstallProcessError(Name, String.Empty);
      return false;
    }
    
    public override void Undo() {
    }
  }
}
