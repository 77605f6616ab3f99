/*
 * Blocks the calling thread for 30000 milliseconds and then reports success. Undo does nothing.
 */
using System;
using System.Threading;

namespace InstInterface.InstallerActions {
  /// <summary>
  /// Action для отладки - задержка.
  /// </summary>
  public class DebugDelayAction: InstallerAction {
    public DebugDelayAction() {
    }

    public override string Name {
      get { return "Длительная задержка"; }
    }

    public override bool Do() {
      Thread.Sleep(30000);
      return true;
    }

    public override void Undo() {
    }
  }
}
