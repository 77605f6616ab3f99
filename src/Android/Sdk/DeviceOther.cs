/*
 * Represents an attached Android device or emulator identified by an adb-style name, and finds the
 * emulator's host window and process for the configured virtual machine type. SetName stores the
 * name, takes the numeric port from an "emulator-N" name and, for AVD emulators, opens an
 * EmulatorConsole on that port to read the AVD name. The window handle and the PID depend on each
 * other. For AVD, the window is found by a title built from the serial and AVD name, and the PID
 * is read from that window. For Bs, the PID comes from a process found by name, and the window
 * comes from that process. The PID is cached, and an exit handler clears it and raises Exited.
 */
using Android.Enum;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Windows;
using NLog;
using Image = System.Drawing.Image;
using NortaRia.Interface;

namespace Android.Sdk
{
	internal class DeviceOther : Device
	{
		private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

		private string _avdName;
		private Process _emulatorProcess;
		/// <summary>
		/// Cached PID. Zero means not yet found or exited, and makes the getter search again.
		/// </summary>
		private uint _emulatorProcessPid;
		private System.Drawing.Size _screenSize;
		/// <summary>
		/// Set only when every affinity call succeeded, so a failed attempt is retried on the next
		/// SetProcessAffinity call.
		/// </summary>
		private bool _affinitySet;
		private bool _isStartInitialized;

		public event EventHandler Exited;
		public event EventHandler StartInitializedChanged;

		private void OnExited()
		{
			Exited?.Invoke(this, EventArgs.Empty);

		}
		private void OnStartInitializedChanged()
		{
			StartInitializedChanged?.Invoke(this, EventArgs.Empty);
		}

		public IDroidInstance DroidInstance { get; private set; }

		/// <summary>
		/// Установить драйвер NortaRia.Interface.IDroidInstance
		/// </summary>
		public void SetDroidInstance(IDroidInstance droidInstance)
		{
			DroidInstance = droidInstance;

		}
		/// <summary>
		/// Устанавливает имя устройства, разбирает серийный номер и подключает консоль эмулятора.
		/// </summary>
		public void SetName(string name)
		{
			Name = name;
			ParseSerialNumber();
			// Must run after ParseSerialNumber because the console port is read from SerialNumber.
			ChangeEmulatorParameters();
		}
		public string SerialNumber { get; set; }

		public override string AddressPort => Name;
		public override int SerialNumberInt
		{
			get
			{
				// A missing or non-numeric serial yields 0, since TryParse sets the out value to 0
				// on failure.
				int.TryParse(SerialNumber, out var serialNumberInt);
				return serialNumberInt;
			}
			set => SerialNumber = value.ToString();
		}
		public int HierarchyViewerLocalPort { get; set; }
		public int WebViewLocalPort { get; set; }
		public string Ip { get; set; }
		public string AvdName
		{
			get
			{
				// Asks the console lazily, only for emulators that have one. Otherwise it returns
				// the value set by ChangeEmulatorParameters, or null.
				if (IsEmulator && _avdName is null && Console is not null)
				{
					_avdName = Console.GetAvdName();
				}

				return _avdName;
			}
		}
		/// <summary>
		/// Состояние устройства.
		/// </summary>
		public DeviceState State { get; set; }
		/// <summary>
		/// Matches anywhere in Name, so "emulator-5554" counts, as does any name containing
		/// "emulator".
		/// </summary>
		public bool IsEmulator => new Regex(@"emulator").IsMatch(Name);

		public bool UiServerStarted { get; set; }
		public EmulatorConsole Console { get; private set; }
		public bool NoMore
		{
			get
			{
				if (GlobalParameters.Instance.VirtualMachineType == VirtualMachineType.Bs) return false;
				// True when no emulator window can be found. For Bs it is always false.
				return EmulatorWindowHandle == IntPtr.Zero;
			}
		}
		public bool IsStartInitialized
		{
			get => _isStartInitialized;
			set
			{
				_isStartInitialized = value;
				// Raised on every assignment, even when the value does not change.
				OnStartInitializedChanged();
			}
		}
		public bool AdbKeyboard { get; set; }
		public bool IsFast { get; set; }
		/// <summary>
		/// PID процесса эмулятора.
		/// </summary>
		public uint EmulatorProcessPid
		{
			get
			{
				uint id;

				if (_emulatorProcessPid != 0)
				{
					return _emulatorProcessPid;
				}
				if (GlobalParameters.Instance.VirtualMachineType == VirtualMachineType.Bs)
				{
					// For Bs, takes the first HD-Player process, falling back to BstkSVC. When
					// neither exists, it returns the still-zero cache.
					_emulatorProcess = Process.GetProcessesByName("HD-Player").FirstOrDefault() ?? Process.GetProcessesByName("BstkSVC").FirstOrDefault();

					if (_emulatorProcess == null) return _emulatorProcessPid;

					_emulatorProcessPid = (uint)_emulatorProcess.Id;
					_emulatorProcess.EnableRaisingEvents = true;
					_emulatorProcess.Exited += OnEmulatorProcessExited;

					return _emulatorProcessPid;
				}
				if (GlobalParameters.Instance.VirtualMachineType == VirtualMachineType.Genymotion) return 0;

				// Otherwise the PID is the owner of the emulator window. Zero means no window yet,
				// and nothing is cached.
				WinApi.GetWindowThreadProcessId(EmulatorWindowHandle, out id);
				if (id == 0) return id;

				_emulatorProcessPid = id;
				_emulatorProcess = Process.GetProcessById((int)_emulatorProcessPid);
				// EnableRaisingEvents is required for Exited to fire. The handler then resets the
				// cache.
				_emulatorProcess.EnableRaisingEvents = true;
				_emulatorProcess.Exited += OnEmulatorProcessExited;


				return _emulatorProcessPid;
			}
			set => _emulatorProcessPid = value;
		}

		/// <summary>
		/// Дескриптор окна эмулятора.
		/// </summary>
		public IntPtr EmulatorWindowHandle
		{
			get
			{
				switch (GlobalParameters.Instance.VirtualMachineType)
				{
					case VirtualMachineType.Avd:
						// The title is the serial and AVD name, for example serial "5554" and AVD
						// "Pixel" give "5554 - Pixel".
						return WinApi.FindWindow("Qt5QWindowIcon", $"{SerialNumber} - {AvdName}");
					case VirtualMachineType.Bs:
					case VirtualMachineType.Genymotion:
						return Process.GetProcessById((int)EmulatorProcessPid).MainWindowHandle;
					default:
						return IntPtr.Zero;
				}
			}
		}

		/// <summary>
		/// Перемещает окно эмулятора.
		/// <param name="x"><inheritdoc cref="Windows.WinApi.SetWindowPos"/></param>
		/// <param name="y"><inheritdoc cref="Windows.WinApi.SetWindowPos"/></param>
		/// </summary>
		public bool SetWindowsPosition(int x = -30000, int y = 10)
		{
			var timeout = 0;
			var handle = IntPtr.Zero;

			// Polls up to three times at 500 ms intervals, about 1.5 seconds, for the window to
			// appear.
			while (timeout < 3)
			{
				handle = EmulatorWindowHandle;

				if (!handle.Equals(IntPtr.Zero)) break;

				Thread.Sleep(500);
				timeout++;
			}

			if (handle.Equals(IntPtr.Zero)) return false;

			// 0x001 is SWP_NOSIZE, so the 100x100 size is ignored and only the position changes.
			// The default x of -30000 places the window far off the visible screen.
			return Windows.WinApi.SetWindowPos(handle, (IntPtr)0, x, y, 100, 100, 0x001);
		}

		/// <summary>
		/// Убивает процесс эмулятора.
		/// </summary>
		public void KillProcess()
		{
			try
			{
				Process.GetProcessById((int)EmulatorProcessPid).Kill();
			}
			catch (Exception exception)
			{
				// Any exception is logged at debug level and swallowed.
				_logger.Debug(exception);
			}
		}

		/// <summary>
		/// Парсинг состояния устройства.
		/// </summary>
		public void ParseState(string value)
		{
			// Case-insensitive, so lowercase state text maps onto the enum names. Text matching no
			// member throws.
			State = (DeviceState)System.Enum.Parse(typeof(DeviceState), value, ignoreCase: true);
		}

		/// <summary>
		/// Размер экрана эмулятора (Ширина x Высота).
		/// </summary>
		public System.Drawing.Size GetScreenSize()
		{
			// The size is cached after the first non-default result. A default Size result is
			// requested again on the next call.
			if (_screenSize != default) return _screenSize;

			_screenSize = ((EmulatorManager)EmulatorManager.Instance).DroidInstanceToEmulator[DroidInstance].GetScreenSize(AvdName, (int)EmulatorProcessPid);

			return _screenSize;
		}

		/// <summary>
		/// Снимок экрана эмулятора.
		/// </summary>
		public Image ScreenDump()
		{
			return Global.Helpers.ScreenCapture.CaptureWindow(EmulatorWindowHandle);
		}
		/// <summary>
		/// Устанавливает процессу эмулятора системную маску сходства.
		/// </summary>
		public void SetProcessAffinity()
		{
			if (_affinitySet) return;

			bool processed = true;
			var hwnd = WinApi.OpenProcess(WinApi.ProcessAccessFlags.All, false, (int)EmulatorProcessPid);

			processed &= WinApi.GetProcessAffinityMask(hwnd, out var processDefaultAffinityMask, out var systemDefaultAffinityMask);
			// Replaces the process mask with the system default mask, allowing every processor
			// available to the system.
			processed &= WinApi.SetProcessAffinityMask(hwnd, systemDefaultAffinityMask);
			processed &= WinApi.CloseHandle(hwnd);
			_affinitySet = processed;
		}
		/// <summary>
		/// Ожидает появления процесса эмулятора.
		/// </summary>
		public void Hook()
		{
			var time = 0;

			while (time < 3)
			{
				// Waits up to three tries 2 seconds apart, about 6 seconds, for the PID getter to
				// locate the process. On timeout it returns silently.
				if (EmulatorProcessPid != 0) break;

				Thread.Sleep(2000);

				time++;
			}
		}
		public void Hook(uint pid)
		{
		}

		private void ParseSerialNumber()
		{
			if (!IsEmulator) return;

			// For "emulator-5554", SerialNumber becomes "5554", which ChangeEmulatorParameters
			// then uses as the console port.
			var match = new Regex(@"emulator-(\d+)").Match(Name);
			if (match.Success)
			{
				SerialNumber = match.Groups[1].Value;
			}
		}

		private void ChangeEmulatorParameters()
		{
			// Only AVD emulators with a numeric serial get a console.
			if (GlobalParameters.Instance.VirtualMachineType != VirtualMachineType.Avd) return;
			if (!IsEmulator) return;
			if (!int.TryParse(SerialNumber, out var port)) return;

			Console = new EmulatorConsole(port);
			_avdName = Console.GetAvdName();
		}

		private void OnEmulatorProcessExited(object sender, EventArgs e)
		{
			_emulatorProcess = null;
			// Clearing the PID forces the next EmulatorProcessPid read to search for the process
			// again.
			_emulatorProcessPid = 0;
			OnExited();
		}

		public override string ToString()
		{
			return string.Format("{0} {1}", Name, State);
		}
	}
}
