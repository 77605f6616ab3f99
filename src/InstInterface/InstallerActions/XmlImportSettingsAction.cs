/*
 * Copies settings from source config files into matching target config files. Each `XmlImportConf`
 * in `ImportList` supplies a regex that must match exactly one name in `SourceFiles` and one in
 * `TargetFiles`. With an empty parameter list the source file overwrites the target whole.
 * Otherwise each `ParamSearch` XPath copies a node's text, or one of its attributes, from source
 * to target, and the target document is saved. `SourceFiles` and `TargetFiles` must be set before
 * `Do` runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace InstInterface.InstallerActions
{
	public class XmlImportSettingsAction : InstallerAction
	{
		#region Notation

		/// <summary>
		/// One setting to import: an XPath in `NodeSearch` and, optionally, an attribute name.
		/// </summary>
		public struct ParamSearch
		{
			public ParamSearch(string nodeSearch)
			{
				// Assigning a default instance first sets every field, so the struct is fully
				// assigned before its properties are written; `AttributeName` stays null here,
				// which selects text mode in `Do`.
				this = new ParamSearch();
				NodeSearch = nodeSearch;
			}

			public ParamSearch(string nodeSearch, string attributeName)
			{
				this = new ParamSearch();
				NodeSearch = nodeSearch;
				AttributeName = attributeName;
			}

			private string _nodeSearch;
			private string _attributeName;

			public string NodeSearch
			{
				get { return _nodeSearch; }
				set { _nodeSearch = value; }
			}

			public string AttributeName
			{
				get { return _attributeName; }
				set { _attributeName = value; }
			}
		}

		/// <summary>
		/// Pairs a file-name pattern with the settings to carry over; an empty `ParamsList` means
		/// copying the whole file.
		/// </summary>
		public class XmlImportConf
		{
			private string _configSearch;

			private readonly List<ParamSearch> _paramsList = new List<ParamSearch>();

			public string ConfigSearch
			{
				get { return _configSearch; }
				set { _configSearch = value; }
			}

			public List<ParamSearch> ParamsList
			{
				get { return _paramsList; }
			}
		}

		#endregion Region Notation

		private readonly List<XmlImportConf> _importList = new List<XmlImportConf>();

		private List<FileSystemInfo> _sourceFiles;
		private List<FileSystemInfo> _targetFiles;

		public XmlImportSettingsAction()
		{
		}

		public List<XmlImportConf> ImportList
		{
			get { return _importList; }
		}

		public List<FileSystemInfo> SourceFiles
		{
			get { return _sourceFiles; }
			set
			{
				_sourceFiles = value;
			}
		}

		public List<FileSystemInfo> TargetFiles
		{
			get { return _targetFiles; }
			set
			{
				_targetFiles = value;
			}
		}

		public override string Name
		{
			get { return "Импорт настроек из *.config"; }
		}

		public override bool Do()
		{
			foreach (XmlImportConf xmlImportConf in _importList)
			{
				// Doubles each backslash so it matches a literal backslash in the name. The
				// escaped pattern is also what the log messages show.
				string configSearch = xmlImportConf.ConfigSearch.Replace(@"\", @"\\");
				// `IsMatch` is unanchored and a dot matches any character, so "app.config" also
				// matches "myapp.config".
				List<FileSystemInfo> sourcefiles = SourceFiles.FindAll(p => Regex.IsMatch(p.Name, configSearch));
				//Ищем файл-источник для импорта настроек
				if (sourcefiles.Count == 0)
				{
					Logger.Write(string.Format("Не найден файл-источник для импорта настроек, отвечающий шаблону \"{0}\"", configSearch), Logger.MessageStatus.Warning);
				}
				else
				{
					// Two or more matches throw, which ends `Do` and skips all remaining import
					// entries; zero matches only log a warning and move on.
					if (sourcefiles.Count >= 2)
					{
						throw new ArgumentException(string.Format("Найдено несколько файлов-источников для импорта настроек, отвечающих шаблону \"{0}\"", configSearch));
					}
					FileSystemInfo sourcefile = sourcefiles[0];
					//Ищем файл-приемник, которому будет проведен импорт настроек.
					List<FileSystemInfo> targetfiles = TargetFiles.FindAll(p => Regex.IsMatch(p.Name, configSearch));
					if (targetfiles.Count == 0)
					{
						Logger.Write(string.Format("Не найден файл-приемник для импорта настроек, отвечающий шаблону \"{0}\"", configSearch), Logger.MessageStatus.Warning);
					}
					else
					{
						if (targetfiles.Count >= 2)
						{
							throw new ArgumentException(string.Format("Найдено несколько файлов-приемников для импорта настроек, отвечающих шаблону \"{0}\"", configSearch));
						}
						FileSystemInfo targetfile = targetfiles[0];
						//если список параметров на импорт "пуст"
						if (xmlImportConf.ParamsList == null || xmlImportConf.ParamsList.Count == 0)
						{
							//копируем файл-источник в файл-приемник с перезаписью.
							try
							{
								// The third argument allows overwriting an existing target. A
								// failed copy is logged, and the loop continues with the next
								// entry.
								File.Copy(sourcefile.FullName, targetfile.FullName, true);
								Logger.Write(string.Format("Настройки из файла \"{0}\" успешно перенесены в файл \"{1}\".", @sourcefile.FullName, @targetfile.FullName));
							}
							catch (Exception ex)
							{
								Logger.Write("Ошибки при копировании файла: " + ex.ToString(), ex);
							}
							continue;
						}
						//иначе переносим настройки по списку импорта
						XmlDocument xmlSource = new XmlDocument();
						XmlDocument xmlTarget = new XmlDocument();
						try
						{
							// Each file is read with the encoding chosen by
							// `Utils.DetectEncodingUtf8OrAnsi`. If either file fails to load, the
							// entry is skipped and the target is left untouched.
							using (var reader = new StreamReader(sourcefile.FullName, Utils.DetectEncodingUtf8OrAnsi(sourcefile.FullName)))
							{
								xmlSource.Load(reader);
							}
							using (var reader = new StreamReader(targetfile.FullName, Utils.DetectEncodingUtf8OrAnsi(targetfile.FullName)))
							{
								xmlTarget.Load(reader);
							}

						}
						catch (Exception ex)
						{
							Logger.Write("Ошибка при чтении *.config: " + ex.ToString(), ex);
							continue;
						}
						foreach (ParamSearch importSetting in xmlImportConf.ParamsList)
						{
							// Each parameter has its own try block, so one failure does not stop
							// the others. If an XPath finds nothing, `SelectSingleNode` returns
							// null; the property access on that null throws, and the error is
							// logged.
							try
							{
								XmlNode sourceNode = xmlSource.SelectSingleNode(importSetting.NodeSearch);
								XmlNode targetNode = xmlTarget.SelectSingleNode(importSetting.NodeSearch);

								// With no attribute name, the whole inner text is copied.
								// Assigning `InnerText` replaces any child elements of the target
								// node with plain text.
								if (string.IsNullOrEmpty(importSetting.AttributeName))
								{
									targetNode.InnerText = sourceNode.InnerText;
									Logger.Write(string.Format("Для файла-приемника \"{0}\" найден файл-источник для импорта \"{1}\" по поиску значения node: '{2}'. Перезаписана node на значение: '{3}'",
										sourcefile.FullName,
										targetfile.FullName,
										importSetting.NodeSearch,
										targetNode.InnerText));
								}
								else
								{
									targetNode.Attributes[importSetting.AttributeName].Value = sourceNode.Attributes[importSetting.AttributeName].Value;
									Logger.Write(string.Format("Для файла-приемника \"{0}\" найден файл-источник для импорта \"{1}\" по поиску значения attribute: '{2}' атрибута '{3}'. Перезаписан attribute на значение: '{4}'",
											sourcefile.FullName,
											targetfile.FullName,
											importSetting.NodeSearch,
											importSetting.AttributeName,
											targetNode.Attributes[importSetting.AttributeName].Value));
								}
							}
							catch (Exception ex)
							{
								Logger.Write("Ошибка импорта настроек в файл *.config: " + ex.ToString(), ex);
							}
						}
						// The save runs even when every parameter failed, and it lies outside any
						// try, so a write error propagates out of `Do`.
						xmlTarget.Save(targetfile.FullName);
					}
				}
			}

			// Reached only when no duplicate matches were found and the save did not throw.
			return true;
		}

		public override void Undo()
		{
		}
	}
}
