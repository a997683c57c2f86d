/*
 * Reads every *.xml file in one folder into UiAppsInfo entries, keeps those marked Display whose
 * target can be found on this machine, and sorts them by Priority. Each file describes one
 * launcher: an executable path, a URI scheme or a packaged app, plus parameters, an image, titles
 * per language and an administrator flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Windows.ApplicationModel;
using Windows.System;

namespace Ui0034
{
	// xml 파일에서 ui에 표시할 데이터를 정리하기 위한 클래스
	public partial class XmlUtilData 
	{
		[XmlRoot("UiAppsInfo")]
		public class UiAppsInfo
		{
			[XmlElement("ExecuteFile")]
			public string ExecuteFile { get; set; }
			[XmlElement("ExecuteScheme")]
			public string ExecuteScheme { get; set; }
			[XmlElement("ExecutePackage")]
			public ExecutePackage Package { get; set; }
			[XmlElement("ExecuteParams")]
			public string ExecuteParams { get; set; }
			[XmlElement("Image")]
			public string Image { get; set; }
			[XmlElement("Title")]
			public List<TitleData> Titles { get; set; }
			[XmlElement("Priority")]
			public int Priority { get; set; }
			[XmlElement("Display")]
			public bool Display { get; set; }
			[XmlElement("Administrator")]
			public bool Administrator { get; set; }

			public string GetTitle(string lang)
			{
				// Lookup order is an exact language match, then a title with no or empty lang,
				// then a new TitleData whose Title is null. Example: with titles for "en" and ""
				// and lang "ko", the "" title is returned.
				TitleData title = Titles.Find(item => item.Lang == lang);
				if (title == null)
				{
					title = Titles.Find(item => item.Lang == null || item.Lang == "");
					if (title == null)
					{
						title = new TitleData();
					}
				}
				return title.Title;
			}
			public class ExecutePackage
			{
				[XmlElement("FamilyName")]
				public string FamilyName { get; set; }
				[XmlElement("Alias")]
				public string Alias { get; set; }
			}
        }

        public class TitleData : IComparable
        {
            [XmlAttribute("lang")]
            public string Lang { get; set; }
            [XmlText]
            public string Title { get; set; }

			public int CompareTo(object obj)
			{
				return Title.CompareTo(obj is TitleData other ? other.Title : obj);
			}
        }

		public class ImageData : IComparable
		{
			[XmlAttribute("type")]
			public string Type { get; set; }
			[XmlText]
			public string File { get; set; }

			public int CompareTo(object obj)
			{
				return Type.CompareTo(obj is ImageData other ? other.Type : obj);
			}
		}
	}

	public partial class XmlUtilData
	{
		#region data
		public List<UiAppsInfo> _appsInfo = new List<UiAppsInfo>();
		#endregion data

		public async System.Threading.Tasks.Task LoadData(string rootPath)
		{
			// The list is cleared first, so repeated calls do not accumulate entries.
			if (_appsInfo != null)
			{
				_appsInfo.Clear();
			}
			else
			{
				_appsInfo = new List<UiAppsInfo>();
			}

			// rootPath names a file, and only its directory is scanned, without subfolders.
			IEnumerable<string> enumFile = Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(rootPath), "*.xml",SearchOption.TopDirectoryOnly);
			foreach (string strfile in enumFile)
			{
				try
				{
					using (FileStream fStream = new FileStream(strfile, FileMode.Open, FileAccess.Read))
					{
						XmlSerializer serializer = new XmlSerializer(typeof(UiAppsInfo));
						UiAppsInfo readApp = (UiAppsInfo)serializer.Deserialize(fStream);

						Boolean validity = false;
						if (readApp?.ExecuteFile != null)
						{
							// A file entry counts only if that path exists; a relative path
							// resolves against the current directory.
							if (File.Exists(readApp.ExecuteFile) == true)
							{
								validity = true;
							}
						}
						else if (readApp?.ExecuteScheme != null)
						{
							Uri uriScheme = new Uri(readApp?.ExecuteScheme ?? "");
							// The entry is kept when the first registered handler for the scheme
							// has a package family name. If parsing or the lookup throws, the
							// per-file catch drops the file.
							var appInfo = await Launcher.FindUriSchemeHandlersAsync(uriScheme.Scheme);
							if (appInfo[0].PackageFamilyName != null)
							{
								validity = true;
							}
						}
						else if (readApp?.Package != null)
						{
							if (readApp?.Package.FamilyName != null)
							{
								Windows.ApplicationModel.Package package;
								PackageManagerWrapper packageManager = new PackageManagerWrapper();
								package = packageManager.GetPackage(readApp?.Package.FamilyName ?? "");
								if (package != null)
								{
									if (readApp?.Package.Alias != null)
									{
										validity = true;
									}
									else if (readApp?.Administrator == false)
									{
										validity = true;
									}
								}
							}
						}

						if (validity == true && readApp.Display)
							_appsInfo.Add(readApp);
					}
				}
				catch
				{
				}
			}

			// Sorts in ascending priority: 3, 1, 2 become 1, 2, 3. Equal priorities keep no
			// guaranteed order, since List.Sort is unstable.
			_appsInfo.Sort((a, b) =>
			{
				return a.Priority - b.Priority;
			});
		}
	}
}
