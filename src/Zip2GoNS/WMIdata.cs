/*
 * Gathers hardware and operating-system facts through WMI and turns them into localized, readable
 * lines for a report. Each call to GetFilteredTopicData names a WMI class. GetTopic keeps one
 * shared ManagementObjectSearcher and records the name it was built for, and a switch on that name
 * picks which properties are read. Sizes pass through FormatBytes to the Shlwapi call, WMI
 * timestamps through ConvertDateTimeCode, and padded names through CompressWhiteSpace. Errors are
 * caught per query or per object, so a failure yields a shorter or empty list rather than an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Management;
using System.Diagnostics;
using System.Windows.Forms;

using GetRegistryNS;
using Zip2Go.Common.Resources;

namespace Zip2GoNS {
	internal class WMIdata {
		/// <summary>
		/// Shell API that writes a byte count as a short text such as "8.00 GB" into the caller's
		/// buffer; it is wrapped by the one-argument overload below.
		/// </summary>
		[DllImport("Shlwapi.dll", CharSet = CharSet.Auto)]
		public static extern long StrFormatByteSize(
			long value,
			[MarshalAs(UnmanagedType.LPTStr)]
			StringBuilder buffer, 
			int bufferSize);

		#region Private Data

		/// <summary>
		/// Name of the WMI class the searcher was last built for. It is null until GetTopic runs,
		/// and the switch in GetFilteredTopicData keys on it.
		/// </summary>
		private string								currentTopic;
		/// <summary>
		/// One searcher shared by every query. GetTopic and GetDriveInfo each dispose the old one
		/// before replacing it.
		/// </summary>
		private ManagementObjectSearcher objectSearcher;

		#endregion
		#region Constructors

		/// <summary>
		/// Leaves no topic set, so the first GetFilteredTopicData call builds the searcher.
		/// </summary>
		public WMIdata() {
		}

		/// <summary>
		/// Builds the searcher for the given class up front, so a later request for the same name
		/// reuses it.
		/// </summary>
		public WMIdata(string topic) {
			GetTopic(topic);
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Returns report lines for one WMI class name such as Win32_Processor. A name the switch
		/// does not handle returns an empty list, as does a failed searcher build.
		/// </summary>
		public List<string> GetFilteredTopicData(string topicQuery) {
			List<string> filteredString = new List<string>();

			if (this.currentTopic == string.Empty && topicQuery == string.Empty)
				return filteredString;

			// Only a change of name rebuilds the searcher. Asking twice for the same class reuses
			// it, and its query runs again on each Get().
			if (topicQuery != this.currentTopic) {
				if (!GetTopic(topicQuery))
					return filteredString;
			}

			switch (this.currentTopic) {
				case "Win32_OperatingSystem":
					try {
						// The WMI query runs on Get(). A failure there lands in the outer catch,
						// and the lines gathered so far are returned.
						foreach (ManagementObject mo in this.objectSearcher.Get()) {
							if (mo != null) {
								// An exception while reading one object, such as an unexpected
								// type in the ProductType cast, skips the rest of that object's
								// lines but keeps the ones already added.
								try {
									#region Caption, version

									// The caption alone is ambiguous. Use registry if available
									// Version					- Returns 10.0.x for Windows 10 and later
									// ProductType      - 1 = Workstation

									bool bGetCaption = true;

									if ((UInt32)mo["ProductType"] == 1) {
										string version = mo["Version"].ToString();
										// The major version is the text before the first dot. For
										// Version 6.1.7601, nFind is 1 and major is "6". A version
										// with no dot, or one that starts with a dot, falls
										// through to the plain caption.
										int nFind = version.IndexOf('.');

										if (nFind > 0) {
											string major = version.Substring(0, nFind);
											int iMajor = 0;

											if (int.TryParse(major, out iMajor)) {
												GetRegistry reg = new GetRegistry();

												if (iMajor == 10) {
													string _regSubkey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\";

													string releaseId		 	  = reg.GetRegistryDataValueHKLM(_regSubkey, "ReleaseId");			// Numbering method. Ex. 1607, 1809, etc.
													string currentBuild 		= reg.GetRegistryDataValueHKLM(_regSubkey, "CurrentBuild");
													string ubr							= reg.GetRegistryDataValueHKLM(_regSubkey, "UBR");					// Update Build Revision

													string cap = CompressWhiteSpace(mo["Caption"].ToString());

													// Gives "<caption> Version <ReleaseId> (Build
													// <CurrentBuild>.<UBR>)". If a registry lookup
													// returns null, C# concatenation leaves that spot
													// empty.
													cap =	cap + " Version " + releaseId + " (Build " + currentBuild + "." + ubr + ")";
													filteredString.Add(cap);
													bGetCaption = false;
												}
												else if (iMajor == 6) {
													string _regSubkey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\";
													string curver = reg.GetRegistryDataValueHKLM(_regSubkey, "CurrentVersion");
													string currentBuild = reg.GetRegistryDataValueHKLM(_regSubkey, "CurrentBuild");

													string cap = CompressWhiteSpace(mo["Caption"].ToString());

													// Major 6 reads CurrentVersion from the registry and
													// adds no UBR, giving "<caption> Version
													// <CurrentVersion> (Build <CurrentBuild>)".
													cap = cap + " Version " + curver + " (Build " + currentBuild + ")";
													filteredString.Add(cap);
													bGetCaption = false;
												}
											}
										}
									}

									// Used for non-workstation product types, unparsable versions
									// and majors other than 6 or 10. The null-conditional reads
									// let a missing caption or version leave that text empty.
									if (bGetCaption) {
										filteredString.Add(CompressWhiteSpace(mo["Caption"]?.ToString() + " (" + mo["Version"]?.ToString() + ")"));
									}
									#endregion

									if (mo["CSDVersion"] != null) {
										filteredString.Add(mo["CSDVersion"].ToString());
									}

									if (mo["OSArchitecture"] != null) {
										filteredString.Add(mo["OSArchitecture"].ToString());
									}

									if (mo["OSLanguage"] != null) {
										string text = Resources.Load(ResID.IDS_TXT_OS_LANGUAGE);

										filteredString.Add(text + ": " + mo["OSLanguage"]?.ToString());
									}

									// Memory lines come from the same operating-system object, so
									// they sit between the language line and the boot-time line.
									List<string> tempList = GetMemoryInfo(mo);

									if (tempList.Count > 0) {
										filteredString.AddRange(tempList);
									}

									if (mo["LastBootUpTime"] != null) {
										string text = Resources.Load(ResID.IDS_TXT_LAST_BOOT_TIME);

										filteredString.Add(text + ": " + ConvertDateTimeCode(mo["LastBootUpTime"].ToString()));
									}
								}
								catch {
								}
							}
						}
					}
					catch (Exception) {
					}
					break;
				case "Win32_VideoController":
					try {
						// Each video controller adds its own block of lines, so two adapters are
						// listed one after the other.
						foreach (ManagementObject mo in this.objectSearcher.Get()) {
							if (mo != null) {
								if (mo["Description"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_VIDEO_CARD);

									filteredString.Add(text + ": " + mo["Description"]?.ToString());
								}

								if (mo["AdapterRam"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_VIDEO_MEMORY);

									// AdapterRam is treated as a byte count; text that does not
									// parse as Int64 prints "0 Bytes".
									filteredString.Add(string.Format(text + ": {0}", FormatBytes(mo["AdapterRam"].ToString())));
								}

								if (mo["CurrentHorizontalResolution"] != null && mo["CurrentVerticalResolution"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_VIDEO_RESOLUTION);

									// For example, 1920 and 1080 give "<label>: 1920 x 1080".
									filteredString.Add(string.Format(text + ": {0} x {1}", mo["CurrentHorizontalResolution"], mo["CurrentVerticalResolution"]));
								}

								if (mo["InstalledDisplayDrivers"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_VIDEO_DRIVER);

									filteredString.Add(text + ": " + mo["InstalledDisplayDrivers"]?.ToString());
								}

								if (mo["DriverVersion"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_VIDEO_DRIVER_VERSION);

									filteredString.Add(text + ": " + mo["DriverVersion"]?.ToString());
								}

								if (mo["DriverDate"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_VIDEO_DRIVER_DATE);

									filteredString.Add(text + ": " + ConvertDateTimeCode(mo["DriverDate"].ToString()));
								}
							}
						}
					}
					catch {
					}
					break;
				case "Win32_ComputerSystem":
						try {
						foreach (ManagementObject mo in this.objectSearcher.Get()) {
							if (mo != null) {
								if (mo["Manufacturer"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_SYSTEM_MFG);

									filteredString.Add(text + ": " + mo["Manufacturer"]?.ToString());
								}

								if (mo["Model"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_SYSTEM_MODEL);

									filteredString.Add(text + ": " + mo["Model"]?.ToString());
								}
							}
						}
					}
					catch {
					}
					break;
				case "Win32_Processor":
					try {
						foreach (ManagementObject mo in this.objectSearcher.Get()) {
							if (mo != null) {
								if (mo["Name"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_PROCESSOR);

									// Processor names can hold runs of padding spaces, which are
									// collapsed to single spaces here.
									filteredString.Add(text + ": " + CompressWhiteSpace(mo["Name"].ToString()));
								}

								if (mo["Description"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_PROCESSOR_DESCRIPTION);

									filteredString.Add(text + ": " + mo["Description"]?.ToString());
								}

								if (mo["L2CacheSize"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_PROCESSOR_L2CACHESIZE);

									// Cache sizes print the raw WMI number with a KB suffix and do
									// not go through FormatBytes.
									filteredString.Add(string.Format(text + ": {0} KB", mo["L2CacheSize"]));
								}

								if (mo["L3CacheSize"] != null) {
									string text = Resources.Load(ResID.IDS_TXT_PROCESSOR_L3CACHESIZE);

									filteredString.Add(string.Format(text + ": {0} KB", mo["L3CacheSize"]));
								}
							}
						}
					}
					catch {
					}
					break;
				// This case ignores the searcher GetTopic built and instead queries each drive
				// through GetDriveInfo, which replaces that searcher.
				case "Win32_LogicalDisk":
					//Be resilient. Either path may be null or garbage.
					string mainPath = Mastercam.IO.SettingsManager.MainDirectory;
					// The drive is the first character of the path root plus a colon, e.g. C: from
					// C:\welrivik\. A relative path has no drive.
					string mainDrive = (string.IsNullOrWhiteSpace(mainPath) || !System.IO.Path.IsPathRooted(mainPath)) ? string.Empty : System.IO.Path.GetPathRoot(mainPath).Substring(0, 1) + ":";

					string tempPath = Mastercam.IO.SettingsManager.TempDirectory;
					// The temp drive follows the same rule: a temp path of D:\tmp gives "D:", and
					// a relative or blank path gives empty.
					string tempDrive = (!string.IsNullOrWhiteSpace(tempPath) && System.IO.Path.IsPathRooted(tempPath)) ? System.IO.Path.GetPathRoot(tempPath).Substring(0, 1) + ":" : string.Empty;

					List<string> fsMain = new List<string>();
					List<string> fsTemp = new List<string>();

					if (!string.IsNullOrWhiteSpace(mainDrive)) {
						fsMain = GetDriveInfo(mainDrive);
					}

					// The temp drive is queried only when it differs from the main drive ignoring
					// case, so "c:" and "C:" count as one drive.
					if (!string.IsNullOrWhiteSpace(tempDrive) && string.Compare(tempDrive, mainDrive, StringComparison.OrdinalIgnoreCase) != 0) {
						fsTemp = GetDriveInfo(tempDrive);
					}

					// An empty temp list, whether the drives match or the temp query found
					// nothing, gives one combined heading over the main drive's lines.
					if (fsTemp.Count == 0) {
						string text = Resources.Load(ResID.IDS_TXT_DISK_MAIN_AND_TEMP_DRIVE);

						filteredString.Add(text + ": ");
						filteredString.AddRange(fsMain);
					}
					else {
						string text = Resources.Load(ResID.IDS_TXT_DISK_MAIN_DRIVE);

						filteredString.Add(text + ": ");
						filteredString.AddRange(fsMain);
						// A single-space line separates the main-drive and temp-drive groups.
						filteredString.Add(" ");

						text = Resources.Load(ResID.IDS_TXT_DISK_TEMP_DRIVE);
						filteredString.Add(text + ": ");
						filteredString.AddRange(fsTemp);
					}
					break;
			}

			return filteredString;
		}

		#endregion
		#region Support Methods

		// Requires a property list that specifies property names, as well as a UI string id
		private List<string> GetMemoryInfo(ManagementObject mo) {

			// Each entry pairs a memory property of the operating-system object with the resource
			// id of its label.
			Dictionary<string, int> qProps = new Dictionary<string, int>() {
				{ "TotalVisibleMemorySize", ResID.IDS_TXT_MEMORY_TOTAL},
				{ "FreePhysicalMemory", ResID.IDS_TXT_MEMORY_TOTAL_FREE},
				{ "TotalVirtualMemorySize", ResID.IDS_TXT_MEMORY_VIRTUAL},
				{ "FreeSpaceInPagingFiles", ResID.IDS_TXT_MEMORY_PAGING_FILES_FREE},
			};

			List<string> retV = new List<string>();

			if (mo == null)
				return retV;

			// An exception on one property ends the loop, but the lines gathered before it are
			// still returned.
			try {
				foreach (KeyValuePair<string, int> tMem in qProps) {
					if (mo[tMem.Key] != null) {
						string text =  Resources.Load(tMem.Value);
						// These values are treated as kilobytes, so multiplying by 1024 gives
						// bytes: 8388608 becomes 8589934592.
						Int64 bytes = Convert.ToInt64(mo[tMem.Key]) * 1024;

						retV.Add(string.Format(text + ": {0}", FormatBytes(bytes.ToString())));
					}
				}
			}
			catch { }

			return retV;
		}

		/// <summary>
		/// Returns the drive id plus capacity and free-space lines for the drive holding path. It
		/// swaps the shared searcher for a drive-specific query while currentTopic keeps its old
		/// name.
		/// </summary>
		private List<string> GetDriveInfo(string path) {
			List<string> retV = new List<string>();

			if (string.IsNullOrWhiteSpace(path))
				return retV;

			// Reduces the argument to the DeviceID form, so "D:" and "D:\data" both give "D:".
			string drive = System.IO.Path.GetPathRoot(path).Substring(0, 1) + ":";

			try {
				try {
					//Curly quotes caused exceptions.
					string query = "Select * FROM Win32_LogicalDisk " +
						" Where DeviceID = \"" + drive + "\"";

					// A failure here is ignored. The Get() below then runs on whatever the field
					// still holds, and any exception it raises goes to the outer catch.
					this.objectSearcher?.Dispose();
					this.objectSearcher = new ManagementObjectSearcher(query);
				}
				catch {

				}

				// A matching disk adds its drive id first, then capacity and free space when
				// present; no match leaves the list empty.
				foreach (ManagementObject mo in this.objectSearcher.Get()) {
					if (mo != null) {
						retV.Add(drive);
						string text = string.Empty;

						if (mo["Size"] != null) {
							text = Resources.Load(ResID.IDS_TXT_DISK_CAPACITY);
							
							retV.Add(string.Format(text + ": {0}"	, FormatBytes(mo["Size"].ToString())));
						}

						if (mo["FreeSpace"] != null) {
							text = Resources.Load(ResID.IDS_TXT_DISK_FREE);

							retV.Add(string.Format(text + ": {0}"	, FormatBytes(mo["FreeSpace"].ToString())));
						}
					}
				}
			}
			catch {
			}

			return retV;
		}

		/// <summary>
		/// Rebuilds the shared searcher as SELECT * FROM the given name and records that name. It
		/// returns false only when constructing the searcher throws. The test passes whenever a
		/// topic is already set or the name differs.
		/// </summary>
		private bool GetTopic(string topicQuery) {
			bool retV = true;

			if (!string.IsNullOrWhiteSpace(this.currentTopic) || topicQuery != this.currentTopic) {
				try {
					this.objectSearcher?.Dispose();
					this.objectSearcher = new ManagementObjectSearcher("SELECT * FROM " + topicQuery);
				}
				catch {
					retV = false;
				}

				// The name is recorded even when the build failed.
				this.currentTopic = topicQuery;
			}

			return retV;
		}

		private string StrFormatByteSize(long value) {
			// The StringBuilder's capacity, 11, is passed as the buffer size the API may fill.
			var sb = new StringBuilder(11);

			StrFormatByteSize(value, sb, sb.Capacity);

			return sb.ToString();
		}

		/// <summary>
		/// Parses the decimal text WMI returns. Anything unparsable, including empty text, prints
		/// "0 Bytes" instead of throwing.
		/// </summary>
		private string FormatBytes(string text) {
			Int64 bytes;

			if (Int64.TryParse(text, out bytes))
				return this.StrFormatByteSize(bytes);

			return "0 Bytes";
		}

		/// <summary>
		/// Parses WMI's DMTF timestamp text and prints the short date, two spaces, then the long
		/// time in the current culture. Malformed text throws, and each caller's catch absorbs it.
		/// </summary>
		private string ConvertDateTimeCode(string dateTimeCode) {
			DateTime dateTime = ManagementDateTimeConverter.ToDateTime(dateTimeCode);

			return dateTime.ToShortDateString() + "  " + dateTime.ToLongTimeString();
		}

		/// <summary>
		/// Splits only on the space character, so tabs are kept: "Intel(R)  Core(TM)   CPU "
		/// becomes "Intel(R) Core(TM) CPU". Null or blank text returns empty.
		/// </summary>
		private string CompressWhiteSpace(string text) {
			if (string.IsNullOrWhiteSpace(text))
				return string.Empty;

			return string.Join(" ", text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>
		/// Calls to this method are removed unless DEBUG is defined.
		/// </summary>
		[Conditional("DEBUG")]
		private void DumpManagementObject(ManagementObject mo) {
			foreach (PropertyData pd in mo.Properties) {
			}
		}

		/// <summary>
		/// Calls to this method are removed unless DEBUG is defined, so release builds never show
		/// this box.
		/// </summary>
		[Conditional("DEBUG")]
		private void ShowGetTopicError(string msg, string caption) {
			MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		#endregion
	}
}
