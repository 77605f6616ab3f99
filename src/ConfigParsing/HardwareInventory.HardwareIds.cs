/*
 * Reads hardware identifiers through WMI and combines them into cached strings. ReadMachineId,
 * ReadProcessorId, ReadSerialNumber and ReadUuid each walk the instances of a WMI class and keep
 * the first usable property value. They swallow per-object and overall failures, so a missing
 * value comes back as an empty string rather than an exception. The Get methods and
 * BuildFingerprint keep their results in static flag and text pairs. GetCompositeKey and
 * BuildFingerprint join cached parts with the string from ResolveInt(990) between them.
 */
using System;
using System.Management;
using System.Runtime.CompilerServices;

namespace ConfigParsing
{
	internal sealed partial class HardwareInventory
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadMachineId()
		{
			// The flag is set after the try/catch, so the lookup runs only once even if it throws;
			// later calls return whatever ScratchText9 already holds.
			if (!yfp632Ndut)
			{
				try
				{
					// A non-empty value from GetSecondaryCollection is used as is, and WMI is
					// never queried.
					string text = (string)GetSecondaryCollection();
					if (GetTextLength(text) == 0)
					{
						text = string.Empty;
						ManagementClass managementClass = new ManagementClass(ResourceLookup.StringResources.k87ixp2aD(1492));
						ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
						ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetManagementEnumerator(instances);
						try
						{
							while (enumerator.MoveNext())
							{
								ManagementObject managementObject = (ManagementObject)GetCurrentObject(enumerator);
								// This check comes after MoveNext, so after a match one more
								// instance is fetched before the loop stops; the first match is
								// kept.
								if (!(text == string.Empty))
								{
									break;
								}
								try
								{
									if (GetWmiProperty(managementObject, ResolveInt(1562)) != null)
									{
										// An object counts only if property 1562 is true and
										// property 1584 has non-empty text. A non-bool 1562 value
										// makes the cast throw, and the empty catch then skips
										// that object.
										if ((bool)GetWmiProperty(managementObject, ResourceLookup.StringResources.k87ixp2aD(1562))
											&& GetWmiProperty(managementObject, ResolveInt(1584)) != null
											&& GetTextLength(GetWmiProperty(managementObject, ResourceLookup.StringResources.k87ixp2aD(1584)).ToString()) > 0)
										{
											// Upper-casing happens before the removal, so the
											// removed 1608 string must match the upper-cased text.
											text = (string)ToUpperText(GetWmiProperty(managementObject, ResolveInt(1584)).ToString());
											text = (string)ReplaceText(text, ResourceLookup.StringResources.k87ixp2aD(1608), "");
										}
									}
								}
								catch
								{
								}
							}
						}
						finally
						{
							// Disposing in finally releases the enumerator when the loop ends by
							// break or when an exception escapes.
							if (enumerator != null)
							{
								((IDisposable)enumerator).Dispose();
							}
						}
					}
					// This is assigned inside the try, so an exception before this point leaves
					// ScratchText9 unchanged.
					ScratchText9 = text;
				}
				catch
				{
				}
				yfp632Ndut = true;
			}
			if (AreStringsEqual(ScratchText9, string.Empty))
			{
				ScratchText9 = "";
			}
			return ScratchText9;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetCompositeKey()
		{
			// If any of the three parts throws, ScratchText10 keeps its earlier value, and the
			// flag is still set, so there is no retry.
			if (!ScratchFlag10)
			{
				try
				{
					ScratchText10 = string.Concat(GetProcessorIdSegment(), (string)ResolveInt(990), (string)FetchKeyPart12());
				}
				catch
				{
				}
				ScratchFlag10 = true;
			}
			if (ScratchText10 == string.Empty)
			{
				ScratchText10 = "";
			}
			return ScratchText10;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string BuildFingerprint()
		{
			if (!ScratchFlag11)
			{
				try
				{
					// The five slots hold three parts with the ResolveInt(990) string between each
					// pair. FetchKeyPart12 is the middle part here and the last part of
					// GetCompositeKey.
					string[] array = new string[5];
					array[0] = (string)FetchKeyPart13();
					array[1] = (string)ResolveInt(990);
					array[2] = (string)FetchKeyPart12();
					array[3] = (string)ResolveInt(990);
					array[4] = (string)FetchKeyPart14();
					ScratchText11 = (string)ConcatArray(array);
				}
				catch
				{
				}
				ScratchFlag11 = true;
			}
			if (AreStringsEqual(ScratchText11, string.Empty))
			{
				ScratchText11 = "";
			}
			return ScratchText11;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetProcessorIdSegment()
		{
			// There is no try here. ReadProcessorId catches its own failures, so the first call
			// always caches a result.
			if (!ScratchFlag12)
			{
				ScratchText12 = ReadProcessorId();
				ScratchFlag12 = true;
			}
			return ScratchText12;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadProcessorId()
		{
			string result;
			try
			{
				string text = string.Empty;
				ManagementClass managementClass = new ManagementClass((string)ResolveInt(860));
				ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = instances.GetEnumerator();
				try
				{
					// Instances are scanned in order. An instance whose property 1614 is missing
					// or null is skipped. An instance whose value converts to empty text resets
					// text, and the scan goes on.
					while (AdvanceEnumerator(enumerator))
					{
						ManagementObject managementObject = (ManagementObject)GetCurrentObject(enumerator);
						try
						{
							if (GetPropertyByName(GetObjectProperties(managementObject), ResolveInt(1614)) != null)
							{
								if (((PropertyData)GetPropertyByName(GetObjectProperties(managementObject), ResolveInt(1614))).Value != null
									&& AreStringsEqual(text, string.Empty))
								{
									text = GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject), ResolveInt(1614))).ToString();
									if (GetTextLength(text) != 0)
									{
										break;
									}
									text = string.Empty;
								}
							}
						}
						catch
						{
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						((IDisposable)enumerator).Dispose();
					}
				}
				if (AreStringsEqual(text, string.Empty))
				{
					text = "";
				}
				result = text;
			}
			catch
			{
				// A failure creating the class or querying its instances yields "" instead of
				// propagating.
				result = "";
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetThirdSegment()
		{
			// There is no try here. If FetchKeyPart15 throws, the flag stays false and the next
			// call tries again.
			if (!ScratchFlag13)
			{
				ScratchText13 = (string)FetchKeyPart15();
				ScratchFlag13 = true;
			}
			return ScratchText13;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadSerialNumber()
		{
			string result;
			try
			{
				string text = string.Empty;
				// This uses the same class index 860 as ReadProcessorId but reads property 776.
				ManagementClass managementClass = new ManagementClass(ResourceLookup.StringResources.k87ixp2aD(860));
				ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetManagementEnumerator(instances);
				try
				{
					while (AdvanceEnumerator(enumerator))
					{
						ManagementObject managementObject = enumerator.Current;
						try
						{
							if (AreStringsEqual(text, string.Empty))
							{
								// Both the property and its value must be non-null; the value's
								// ToString then gives the candidate text.
								if (((PropertyDataCollection)GetObjectProperties(managementObject))[(string)ResolveInt(776)] != null
									&& GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject), ResourceLookup.StringResources.k87ixp2aD(776))) != null)
								{
									text = managementObject.Properties[ResourceLookup.StringResources.k87ixp2aD(776)].Value.ToString();
									if (GetTextLength(text) != 0)
									{
										break;
									}
									text = string.Empty;
								}
							}
						}
						catch
						{
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						((IDisposable)enumerator).Dispose();
					}
				}
				if (AreStringsEqual(text, string.Empty))
				{
					text = "";
				}
				result = text;
			}
			catch
			{
				// Any failure outside the per-object catch gives "".
				result = "";
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetFourthSegment()
		{
			// As with GetThirdSegment, an exception from FetchKeyPart16 leaves the flag unset, so
			// the next call retries.
			if (!ScratchFlag14)
			{
				ScratchText14 = (string)FetchKeyPart16();
				ScratchFlag14 = true;
			}
			return ScratchText14;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadUuid()
		{
			string result;
			try
			{
				string text = string.Empty;
				// This reads property 1308 of the class 860 instances. It calls GetInstances
				// directly and disposes through DisposeObject; otherwise the scan matches the
				// other readers.
				ManagementClass managementClass = new ManagementClass((string)ResolveInt(860));
				ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetManagementEnumerator(managementObjectCollection);
				try
				{
					while (AdvanceEnumerator(enumerator))
					{
						ManagementObject managementObject = (ManagementObject)GetCurrentObject(enumerator);
						try
						{
							if (AreStringsEqual(text, string.Empty))
							{
								if (GetPropertyByName(GetObjectProperties(managementObject), ResourceLookup.StringResources.k87ixp2aD(1308)) != null
									&& GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject), ResourceLookup.StringResources.k87ixp2aD(1308))) != null)
								{
									text = ((PropertyDataCollection)GetObjectProperties(managementObject))[(string)ResolveInt(1308)].Value.ToString();
									if (GetTextLength(text) != 0)
									{
										break;
									}
									text = string.Empty;
								}
							}
						}
						catch
						{
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeObject(enumerator);
					}
				}
				if (text == string.Empty)
				{
					text = "";
				}
				result = text;
			}
			catch
			{
				// Failures creating or enumerating the class give "" like the other readers.
				result = "";
			}
			return result;
		}
	}
}
