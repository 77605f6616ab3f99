/*
 * Reports the device's screen size in its current orientation by running two dumpsys queries over
 * adb. Each read of Display runs both shell commands again and overwrites _display only when the
 * size line parses. Otherwise it returns the last stored size, which is an empty Size before any
 * success.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Android.Sdk.Emulators
{
	internal class RealPhoneInfo
	{
		private readonly RealPhone _parent;

		private Size _display;

		public string Name => _parent.DroidInstance.DroidInfo.AvdName;

		public Size Display
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				var rotation = 0;
				var rotationStr = Adb.Instance.ShellCommand
				(
					_parent.DroidInstance.Device,
					"dumpsys display | grep DisplayDeviceInfo | grep -Po 'rotation \\d'"
				);
				// Without a match the rotation stays 0 and the size is used unswapped.
				var rotationMatch = Regex.Match(rotationStr, @"rotation (\d)");
				if (rotationMatch.Success)
				{
					rotation = Convert.ToInt32(rotationMatch.Groups[1].Value);
				}

				var infoStr = Adb.Instance.ShellCommand
				(
					_parent.DroidInstance.Device,
					"dumpsys display | grep mDisplayWidth="
				);
				// RightToLeft makes the last width and height pair in the output win.
				var match = Regex.Match(infoStr, @"mDisplayWidth=(\d{3,5})\smDisplayHeight=(\d{3,5})", RegexOptions.RightToLeft);

				if (match.Success)
				{
					// Odd rotations swap the sides, so 1080 by 1920 with rotation 1 becomes 1920
					// by 1080.
					if (rotation % 2 != 0)
					{
						_display = new Size(
							int.Parse(match.Groups[2].Value),
							int.Parse(match.Groups[1].Value));
					}
					else
					{
						_display = new Size(
							int.Parse(match.Groups[1].Value),
							int.Parse(match.Groups[2].Value));
					}
				}

				return _display;
			}
		}
	}
}
