using Global;
using Global.Network;
using Microsoft.Win32;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;

namespace Android.Helpers
{
	public class ProxifireHelper
	{
		private volatile bool isSpecialEdition;
		/// <summary>
		/// This is -1 when no proxy address was requested.
		/// </summary>
		private volatile int proxyId;
		private volatile int nextProxyId;
		private string proxifierPath;
		private readonly string bundledProxifierPath;
		private readonly string profilePath;
		private readonly string profileDirectory;
		private readonly string mutexName;
		private bool isInitialized;
		private static readonly Logger Logger;
		private static readonly Lazy<ProxifireHelper> instance;
		private readonly object proxifierSync;

		[System.Runtime.InteropServices.DllImport("Proxifier\\x86\\ProxifierProxy32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "CloseConnections2")]
		private static extern int CloseConnections2X86(int id, uint ip, int port);

		[System.Runtime.InteropServices.DllImport("Proxifier\\x86\\ProxifierProxy32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "CloseConnections")]
		private static extern int CloseConnectionsX86(int id, uint[] ips, int count);

		[System.Runtime.InteropServices.DllImport("Proxifier\\x86\\ProxifierProxy32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ConnectProxyfier")]
		private static extern int ConnectProxyfierX86(int id, string path, int proxyId, bool flag);

		[System.Runtime.InteropServices.DllImport("Proxifier\\x64\\ProxifierProxy64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "CloseConnections2")]
		private static extern int CloseConnections2X64(int id, uint ip, int port);

		[System.Runtime.InteropServices.DllImport("Proxifier\\x86\\ProxifierProxy32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "CloseConnections4")]
		private static extern int CloseConnections4X86(int id, uint ip, int port);

		[System.Runtime.InteropServices.DllImport("Proxifier\\x64\\ProxifierProxy64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "CloseConnections4")]
		private static extern int CloseConnections4X64(int id, uint ip, int port);

		[System.Runtime.InteropServices.DllImport("Proxifier\\x64\\ProxifierProxy64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "CloseConnections")]
		private static extern int CloseConnectionsX64(int id, uint[] ips, int count);

		[System.Runtime.InteropServices.DllImport("Proxifier\\x64\\ProxifierProxy64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ConnectProxyfier")]
		private static extern int ConnectProxyfierX64(int id, string path, int proxyId, bool flag);

		private static string GetString(int id)
		{
			return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
		}

		private string GetAttributeValue(XmlNode node, string name)
		{
			if (node.Attributes != null)
			{
				XmlAttribute attribute = node.Attributes[name];
				if (attribute == null)
				{
					return null;
				}
				return attribute.InnerText;
			}
			return null;
		}

		private string GetChildInnerXml(XmlNode node, string name)
		{
			XmlNode child = node.SelectSingleNode(name);
			if (child != null)
			{
				return child.InnerXml;
			}
			return null;
		}

		/// <summary>
		/// value must not be null when the node already exists. Only a new node or a text change
		/// counts as changed; an attribute change does not.
		/// </summary>
		private bool SetChildValue(XmlDocument doc, XmlNode parent, string name, string value, string attributeName, string attributeValue)
		{
			bool changed = false;
			XmlNode node = parent.SelectSingleNode(name);
			if (node == null)
			{
				changed = true;
				XmlElement element = doc.CreateElement(name);
				XmlAttribute attribute = doc.CreateAttribute(attributeName);
				attribute.InnerText = attributeValue;
				if (!string.IsNullOrEmpty(value))
				{
					element.InnerText = value;
				}
				element.Attributes.Append(attribute);
				parent.AppendChild(element);
			}
			else
			{
				SetAttributeIfChanged(doc, node, attributeName, attributeValue);
				if (!value.Equals(node.InnerText))
				{
					changed = true;
					node.InnerText = value;
				}
			}
			return changed;
		}

		/// <summary>
		/// value must not be null when the node already exists.
		/// </summary>
		private bool SetChildText(XmlDocument doc, XmlNode parent, string name, string value)
		{
			bool changed = false;
			XmlNode node = parent.SelectSingleNode(name);
			if (node == null)
			{
				changed = true;
				XmlElement element = doc.CreateElement(name);
				element.InnerText = value;
				parent.AppendChild(element);
			}
			else if (!value.Equals(node.InnerText))
			{
				changed = true;
				node.InnerText = value;
			}
			return changed;
		}

		/// <summary>
		/// The serialized strings are compared, so differences in formatting alone count as a
		/// change.
		/// </summary>
		private bool SetInnerXml(XmlNode node, string xml)
		{
			bool changed = false;
			if (!xml.Equals(node.InnerXml))
			{
				changed = true;
				node.InnerXml = xml;
			}
			return changed;
		}

		private bool SetAttributeIfChanged(XmlDocument doc, XmlNode node, string name, string value)
		{
			bool changed = false;
			if (node.Attributes == null)
			{
				return changed;
			}
			XmlAttribute attribute = node.Attributes[name];
			if (attribute == null)
			{
				changed = true;
				attribute = doc.CreateAttribute(name);
				attribute.InnerText = value;
				node.Attributes.Append(attribute);
			}
			else if (!value.Equals(attribute.InnerText))
			{
				changed = true;
				attribute.InnerText = value;
			}
			return changed;
		}

		private void SetAttribute(XmlDocument doc, XmlNode node, string name, string value)
		{
			if (node.Attributes != null)
			{
				XmlAttribute attribute = doc.CreateAttribute(name);
				attribute.InnerText = value;
				node.Attributes.Append(attribute);
			}
		}

		/// <summary>
		/// The constructor is protected; instances come from Instance, which is created lazily
		/// once.
		/// </summary>
		protected ProxifireHelper()
		{
			proxifierSync = new object();
			bundledProxifierPath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, GetString(829162));
			profileDirectory = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, GetString(134324));
			profilePath = System.IO.Path.Combine(profileDirectory, GetString(829214));
			mutexName = GetString(829258);
		}

		public static ProxifireHelper Instance
		{
			get
			{
				return instance.Value;
			}
		}

		/// <summary>
		/// This is exposed for callers to lock around use of the helper; the class itself never
		/// locks on it.
		/// </summary>
		public object ProxifierSync
		{
			get
			{
				return proxifierSync;
			}
		}

		private bool EnsureInitialized()
		{
			if (isInitialized)
			{
				return true;
			}
			// The order matters. FindProxifierPath sets proxifierPath and may set
			// DisableProxifierCheck, and RunProxifierCheck reads both. The flag becomes true only
			// when all steps succeed, so a failure is retried on the next call.
			isInitialized = ConfigureRegistry() && FindProxifierPath() && RunProxifierCheck();
			return isInitialized;
		}

		private bool ConfigureRegistry()
		{
			bool result = false;
			try
			{
				RegistryKey key = Registry.CurrentUser.OpenSubKey(GetString(829330), RegistryKeyPermissionCheck.ReadWriteSubTree);
				if (key != null)
				{
					object value = key.GetValue(GetString(829402));
					if (value == null || (int)value != 1)
					{
						key.SetValue(GetString(829402), 1, RegistryValueKind.DWord);
					}
					result = true;
				}
			}
			catch (Exception ex)
			{
				Logger.Trace(ex, GetString(829452));
			}
			return result;
		}

		private bool FindProxifierPath()
		{
			if (!string.IsNullOrEmpty(proxifierPath))
			{
				return true;
			}
			string path = string.Empty;
			try
			{
				Process[] processes = Process.GetProcessesByName(GetString(134324));
				if (processes.Length != 0)
				{
					path = processes[0].MainModule.FileName;
				}
				// The lookup order is the running process first, then the bundled copy, then the
				// registry.
				if (string.IsNullOrWhiteSpace(path) && !string.IsNullOrWhiteSpace(bundledProxifierPath) && System.IO.File.Exists(bundledProxifierPath))
				{
					path = bundledProxifierPath;
				}
				if (string.IsNullOrEmpty(path))
				{
					RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(GetString(829534));
					if (registryKey != null)
					{
						object value = registryKey.GetValue("");
						if (value != null)
						{
							path = value.ToString();
							// The registry value carries a trailing ",suffix" that is cut off
							// here. A value without a comma makes Substring throw, and
							// FindProxifierPath returns false.
							int index = path.LastIndexOf(',');
							path = path.Substring(0, index);
						}
					}
				}
				try
				{
					FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(path);
					isSpecialEdition = versionInfo.FileDescription.Contains(GetString(829632)) || versionInfo.ProductName.Contains(GetString(829632));
					// With major version 4, RunProxifierCheck returns true without starting
					// anything.
					if (versionInfo.FileMajorPart == 4)
					{
						GlobalParameters.Instance.DisableProxifierCheck = true;
					}
				}
				catch (Exception versionException)
				{
					Logger.Trace(versionException, GetString(829652));
					return false;
				}
			}
			catch (Exception ex)
			{
				Logger.Debug(ex, GetString(829806));
				return false;
			}
			if (string.IsNullOrEmpty(path))
			{
				Logger.Debug(GetString(829860));
				return false;
			}
			proxifierPath = path;
			return true;
		}

		private bool RunProxifierCheck()
		{
			if (GlobalParameters.Instance.DisableProxifierCheck)
			{
				return true;
			}
			bool result = false;
			try
			{
				// The helper executable is chosen by OS bitness, not process bitness. If it has
				// not exited after 5 seconds, reading ExitCode throws and the catch below raises a
				// new exception.
				Process process = Process.Start(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(proxifierPath), System.Environment.Is64BitOperatingSystem ? GetString(830050) : GetString(830012)), GetString(830088));
				process.WaitForExit(5000);
				result = (process.ExitCode == 0);
			}
			catch (Exception ex)
			{
				Logger.Error<Exception>(ex);
				// This throws rather than returning false. The exception leaves
				// UpdateProxifierProfileData after its finally block releases the mutex.
				throw new Exception(GetString(830116));
			}
			return result;
		}

		internal void CloseConnections(string proxyStr)
		{
			try
			{
				if (!string.IsNullOrEmpty(proxyStr))
				{
					try
					{
						string proxy = ProxyHelper.GetProxyWithoutCredentials(proxyStr);
						// An empty result after removing credentials still calls the native
						// function, with ip 0 and port 0.
						uint ip = 0u;
						int port = 0;
						if (!string.IsNullOrEmpty(proxy))
						{
							string[] parts = proxy.Split(new char[] { ':' });
							ip = BitConverter.ToUInt32(IPAddress.Parse(parts[0]).GetAddressBytes(), 0);
							port = Convert.ToInt32(parts[1]);
						}
						Process[] processes = Process.GetProcessesByName(GetString(134324));
						if (processes.Length != 0)
						{
							// Only the first process with the name is targeted.
							CloseConnections2(processes[0].Id, ip, port);
						}
						else
						{
							Logger.Trace(GetString(830162));
						}
					}
					catch (Exception innerException)
					{
						Logger.Debug(innerException, GetString(830292));
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Debug(ex, GetString(830364));
			}
		}

		internal bool UpdateProxifierProfileData(string ip = null, int port = 0, string type = null, string login = null, string password = null)
		{
			bool proxyAdded = false;
			// The named mutex serializes profile edits across processes; this lock object only
			// covers this process.
			using (Mutex mutex = new Mutex(false, mutexName))
			{
				bool acquired;
				try
				{
					acquired = mutex.WaitOne(15000);
				}
				catch (AbandonedMutexException)
				{
					// An abandoned mutex is still owned by this thread, so the edit goes ahead and
					// the finally block can release it.
					acquired = true;
				}
				// This returns before the try, so ReleaseMutex is only called while the mutex is
				// held.
				if (!acquired)
				{
					Logger.Debug(GetString(830438));
					return false;
				}
				try
				{
					if (!EnsureInitialized())
					{
						return false;
					}
					if (!System.IO.Directory.Exists(profileDirectory))
					{
						System.IO.Directory.CreateDirectory(profileDirectory);
					}
					if (!System.IO.File.Exists(profilePath))
					{
						CreateEmptyProfile();
					}
					UpdateProfile(ip, port, type, login, password, ref proxyAdded);
					ApplyProfile(proxyAdded);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
			}
			return true;
		}

		private void ApplyProfile(bool proxyAdded)
		{
			bool notRunning = false;
			// This is checked before Process.Start, so a fresh launch gets 2 extra seconds. The
			// total wait is 1 to 4 seconds.
			if (Process.GetProcessesByName(GetString(134324)).Length == 0)
			{
				notRunning = true;
			}
			Process.Start(proxifierPath, GetString(24986) + profilePath + GetString(830570));
			if (notRunning)
			{
				System.Threading.Thread.Sleep(2000);
			}
			if (proxyAdded)
			{
				System.Threading.Thread.Sleep(1000);
			}
			System.Threading.Thread.Sleep(1000);
		}

		private void UpdateProfile(string ip, int port, string type, string login, string password, ref bool proxyAdded)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(profilePath);
			bool changed = false;
			// The special edition always marks the profile changed, so it is saved on every call.
			if (isSpecialEdition)
			{
				changed = true;
				XmlNode options = doc.SelectSingleNode(GetString(830600));
				if (options != null)
				{
					XmlNode firstNode = options.SelectSingleNode(GetString(830652));
					if (firstNode == null)
					{
						firstNode = doc.CreateElement(GetString(830740));
						SetAttribute(doc, firstNode, GetString(830798), GetString(830820));
						options.AppendChild(firstNode);
					}
					firstNode.InnerXml = GetString(830828);
					XmlNode secondNode = options.SelectSingleNode(GetString(831012));
					if (secondNode == null)
					{
						secondNode = doc.CreateElement(GetString(830740));
						SetAttribute(doc, secondNode, GetString(830798), GetString(831100));
						options.AppendChild(secondNode);
					}
					secondNode.InnerXml = GetString(830828);
				}
			}
			try
			{
				bool remoteDns = GlobalParameters.Instance.ProxifierRemoteDNS;
				XmlNode localDnsNode = doc.SelectSingleNode(GetString(831108));
				// The local and remote DNS flags are always written as opposites. A missing node
				// throws here, and the catch moves on to the rule step.
				changed |= SetAttributeIfChanged(doc, localDnsNode, GetString(831212), (!remoteDns).ToString().ToLower());
				XmlNode remoteDnsNode = doc.SelectSingleNode(GetString(831230));
				changed |= SetAttributeIfChanged(doc, remoteDnsNode, GetString(831212), remoteDns.ToString().ToLower());
				changed |= SetInnerXml(remoteDnsNode, GetString(831316));
			}
			catch
			{
				Logger.Debug(GetString(831392));
			}
			try
			{
				bool ruleFound = false;
				string action = GetString(831550);
				XmlNodeList rules = doc.SelectNodes(GetString(831658));
				if (rules != null)
				{
					for (int index = 0; index < rules.Count; index++)
					{
						XmlNode rule = rules[index];
						string ruleName = GetChildInnerXml(rule, GetString(32342));
						// Rules are matched by name, and only the first match is updated.
						if (string.IsNullOrEmpty(ruleName) || !ruleName.Equals(GetString(122466)))
						{
							continue;
						}
						ruleFound = true;
						changed |= SetAttributeIfChanged(doc, rule, GetString(831212), GetString(139818));
						changed |= SetChildText(doc, rule, GetString(831722), action);
						// An existing node's text is cleared to the empty string.
						changed |= SetChildValue(doc, rule, GetString(345538), "", GetString(227042), GetString(831740));
						break;
					}
					if (!ruleFound)
					{
						changed = true;
						XmlElement newRule = doc.CreateElement(GetString(443116));
						SetAttribute(doc, newRule, GetString(831212), GetString(139818));
						newRule.InnerXml = string.Format(GetString(831756), GetString(122466), action);
						XmlNode ruleList = doc.SelectSingleNode(GetString(831956));
						// A new rule goes to the front of the rule list.
						if (ruleList.ChildNodes.Count > 0)
						{
							ruleList.InsertBefore(newRule, ruleList.ChildNodes[0]);
						}
						else
						{
							ruleList.AppendChild(newRule);
						}
					}
				}
			}
			catch
			{
				Logger.Debug(GetString(832010));
			}
			XmlNodeList proxies = doc.SelectNodes(GetString(832184));
			XmlNodeList chains = doc.SelectNodes(GetString(832252));
			// Ids are counted with chains first and proxies after them. With 2 chains and 3
			// proxies, nextProxyId is 5 and the proxy at index 1 gets id 3. These are positions in
			// the profile, not the Id attributes.
			nextProxyId = proxies.Count + chains.Count;
			if (string.IsNullOrEmpty(ip))
			{
				proxyId = -1;
			}
			else
			{
				// The new Id attribute starts at 100 or above and is one more than the largest Id
				// found among both proxies and chains. For example, proxies with 100 and 101 and a
				// chain with 120 give 121.
				int maxId = 99;
				bool found = false;
				for (int index = 0; index < proxies.Count; index++)
				{
					XmlNode proxy = proxies[index];
					try
					{
						int id = Convert.ToInt32(GetAttributeValue(proxy, GetString(152886)));
						if (maxId < id)
						{
							maxId = id;
						}
						string address = GetChildInnerXml(proxy, GetString(443682));
						if (string.IsNullOrEmpty(address) || !address.Equals(ip))
						{
							continue;
						}
						string portText = GetChildInnerXml(proxy, GetString(352012));
						if (string.IsNullOrEmpty(portText))
						{
							continue;
						}
						int proxyPort = Convert.ToInt32(portText);
						if (!proxyPort.Equals(port))
						{
							continue;
						}
						string proxyType = GetAttributeValue(proxy, GetString(227042));
						if (string.IsNullOrEmpty(proxyType))
						{
							continue;
						}
						// Types are compared in lower case, and one alias is mapped to the name
						// callers pass.
						proxyType = proxyType.ToLower();
						if (proxyType.Equals(GetString(443558)))
						{
							proxyType = GetString(380798);
						}
						if (!proxyType.Equals(type))
						{
							continue;
						}
						// Credentials are compared only when both login and password are given and
						// the type is not the one excluded here. Without an authentication node
						// the lookup throws, and the entry is skipped.
						if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(password) && proxyType != GetString(380810))
						{
							XmlNode authentication = proxy.SelectSingleNode(GetString(832320));
							string enabled = GetAttributeValue(authentication, GetString(831212));
							if (string.IsNullOrEmpty(enabled) || !Convert.ToBoolean(enabled))
							{
								continue;
							}
							string proxyLogin = GetChildInnerXml(proxy, GetString(832352));
							string proxyPassword = GetChildInnerXml(proxy, GetString(832402));
							// The stored values are markup, so the given ones are compared in that form.
							if (!proxyLogin.Equals(doc.CreateTextNode(login).OuterXml) || !proxyPassword.Equals(doc.CreateTextNode(password).OuterXml))
							{
								continue;
							}
						}
						found = true;
						proxyId = index + chains.Count;
						break;
					}
					catch
					{
					}
				}
				if (!found)
				{
					changed = true;
					for (int index = 0; index < chains.Count; index++)
					{
						XmlNode chain = chains[index];
						try
						{
							int id = System.Convert.ToInt32(GetAttributeValue(chain, GetString(152886)));
							if (maxId < id)
							{
								maxId = id;
							}
						}
						catch
						{
						}
					}
					XmlNode proxyList = doc.SelectSingleNode(GetString(832452));
					XmlElement proxyElement = doc.CreateElement(GetString(43454));
					int newId = maxId + 1;
					SetAttribute(doc, proxyElement, GetString(152886), newId.ToString(System.Globalization.CultureInfo.InvariantCulture));
					XmlAttribute typeAttribute = doc.CreateAttribute(GetString(227042));
					if (type == GetString(380810))
					{
						typeAttribute.InnerText = GetString(379366);
						proxyElement.InnerXml = string.Format(GetString(832508), ip, port);
					}
					else
					{
						typeAttribute.InnerText = (type == GetString(380826)) ? GetString(379382) : GetString(379398);
						if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(password))
						{
							proxyElement.InnerXml = string.Format(GetString(832888), new object[] { ip, port, System.Security.SecurityElement.Escape(login), System.Security.SecurityElement.Escape(password) });
						}
						else
						{
							proxyElement.InnerXml = string.Format(GetString(833348), ip, port);
						}
					}
					proxyElement.Attributes.Append(typeAttribute);
					proxyList.AppendChild(proxyElement);
					int assignedId = nextProxyId;
					nextProxyId = assignedId + 1;
					proxyId = assignedId;
					proxyAdded = true;
				}
			}
			// The file is written only when something differs, so unchanged calls leave it as it
			// is.
			if (changed)
			{
				doc.Save(profilePath);
			}
		}

		private void CreateEmptyProfile()
		{
			using (FileStream fileStream = System.IO.File.Create(profilePath))
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(GetString(833520));
				xmlDocument.Save(fileStream);
				// UpdateProfile recomputes both ids from the document, so these resets only hold
				// until then.
				proxyId = -1;
				nextProxyId = 0;
			}
		}

		/// <summary>
		/// The native library loaded must match the bitness of the current process.
		/// </summary>
		private int CloseConnections2(int id, uint ip, int port)
		{
			if (!System.Environment.Is64BitProcess)
			{
				return CloseConnections2X86(id, ip, port);
			}
			return CloseConnections2X64(id, ip, port);
		}

		internal int CloseConnections4(int id, uint ip, int port)
		{
			if (!System.Environment.Is64BitProcess)
			{
				return CloseConnections4X86(id, ip, port);
			}
			return CloseConnections4X64(id, ip, port);
		}

		private int CloseConnectionsMany(int id, uint[] ips, int count)
		{
			if (!System.Environment.Is64BitProcess)
			{
				return CloseConnectionsX86(id, ips, count);
			}
			return CloseConnectionsX64(id, ips, count);
		}

		internal int ConnectProxyfier(int id, string path, bool isDirect)
		{
			// For a direct connection the id is nextProxyId, which is one past the last position
			// in use. After a proxy is added here, that is its position plus one.
			int targetProxyId = isDirect ? nextProxyId : proxyId;
			if (!System.Environment.Is64BitProcess)
			{
				return ConnectProxyfierX86(id, path, targetProxyId, isSpecialEdition);
			}
			return ConnectProxyfierX64(id, path, targetProxyId, isSpecialEdition);
		}

		static ProxifireHelper()
		{
			Logger = LogManager.GetCurrentClassLogger();
			instance = new Lazy<ProxifireHelper>(() => new ProxifireHelper());
		}
	}
}
