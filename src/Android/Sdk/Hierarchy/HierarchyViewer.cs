/*
 * Singleton front end for the device's window view server: it starts, stops and queries the server
 * through adb shell "service call window" with codes 1, 2 and 3, and reduces each reply to a bool
 * with BooleanResult. Layer loading is handed to a new HierarchyLoader on each call, so nothing is
 * kept between loads.
 */
using Android.Sdk.Extensions;
using NLog;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Android.Sdk.Hierarchy
{
    public class HierarchyViewer
    {
        /// <summary>
        /// Lazy creates the single instance on first access to Instance; the protected constructor
        /// keeps other code from making more.
        /// </summary>
        private static readonly Lazy<HierarchyViewer> Instancer = new Lazy<HierarchyViewer>(() => new HierarchyViewer());
        private static readonly Logger log;
        public const int DEFAULTSERVERPORT = 4939;
        public const int SERVICECODESTARTSERVER = 1;
        public const int SERVICECODESTOPSERVER = 2;
        public const int SERVICECODEISSERVERRUNNING = 3;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected HierarchyViewer()
        {
        }

        public static HierarchyViewer Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Instancer.Value;
        }

        /// <summary>
        /// A port of -1 selects DEFAULTSERVERPORT 4939. Any exception from the shell command
        /// returns false here, while StopServer and IsServerRunning let such exceptions reach the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StartServer(NortaRia.Interface.IDevice dev, int port = -1)
        {
            string text = string.Empty;
            try
            {
                text = Adb.Instance.ShellCommand(dev, $"service call window 1 i32 {((port == -1) ? DEFAULTSERVERPORT : port)}");
            }
            catch (Exception)
            {
                return false;
            }
            return new BooleanResult(text).Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StopServer(NortaRia.Interface.IDevice dev)
        {
            // If ShellCommand returns something other than a string, "as" yields null and
            // BooleanResult reports false.
            var adbResult = Adb.Instance.ShellCommand(dev, $"service call window 2") as string;
            return new BooleanResult(adbResult).Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsServerRunning(NortaRia.Interface.IDevice dev)
        {
            var shellCommand = Adb.Instance.ShellCommand(dev, string.Format("service call window {0}", 3)) as string;
            return new BooleanResult(shellCommand).Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AbortLoadLayers(NortaRia.Interface.IDevice dev)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<NortaRia.Interface.IElement> LoadLayers(NortaRia.Interface.IDevice dev, Window win, bool readWebSocket)
        {
            var hierarchyLoader = new HierarchyLoader(dev);
            // The loader is created per call, so a different device can be passed each time.
            return hierarchyLoader.LoadLayers(win, readWebSocket);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static HierarchyViewer()
        {
            log = LogManager.GetCurrentClassLogger();
        }
    }
}
