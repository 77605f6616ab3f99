/*
 * Installs an apk file on the instance's device, picking the route by emulator type: a BlueStacks
 * emulator mapped to the instance installs it directly, and any other emulator goes through Adb.
 * Every failure is raised as an exception, so callers only ever get true back.
 */
using System;
using System.IO;
using Android.Sdk;
using Android.Sdk.Emulators;
using Android.Utils;

namespace Android.Instance
{
    internal class DroidApkOther : DroidApkBase
    {
        private readonly DroidInstanceOther _droidInstance;
        private bool _installationApk;

        public bool InstallationApk => _installationApk;

        /// <summary>
        /// Устанавливает apk из пути
        /// </summary>
        /// <param name="filePath">путь до apk файла</param>
        /// <param name="sd">устанавливать на sd (при установке через adb)</param>
        /// <exception cref="Exception"></exception>
        /// <returns>Результат установки apk</returns>
        public override bool InstallApk(string filePath, bool sd)
        {
            if (!File.Exists(filePath))
            {
                throw new Exception(Properties.AndroidStringResources.файл_не_существует);
            }

            var result = "Success";
            // The as cast gives null for any emulator that is not BlueStacks, which sends the
            // install down the Adb branch.
            var emulator = EmulatorManager.Instance.DroidInstanceToEmulator[_droidInstance] as BlueStacksEmulator;
            if (emulator != null)
            {
                // The sd argument is ignored on this path; BlueStacks always receives true.
                if (emulator.InstallApk(filePath, true))
                {
                    result = "Success";
                }
                else
                {
                    result = "Install failed: Signatures missmatch";
                }
                    
            }
            else
            {
                if (!Adb.Instance.InstallApk(_droidInstance.Device, filePath, sd))
                {
                    throw new Exception(Properties.AndroidStringResources.ошибка);
                }
            }

            // Only the BlueStacks branch can change result; after an Adb install it is still
            // "Success", so this check passes.
            if (!result.Contains("Success"))
            {
                throw new Exception(result);
            }
            return true;
        }
    }
}
