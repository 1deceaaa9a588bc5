/*
 * Finds which 1C:Enterprise 8.x platforms are installed and launches the chosen one so it runs the
 * driver's automatic-setup processing file. Initialize probes 8.1, 8.2 and 8.3 through
 * LoadCurrentPlatform and puts each OneCInstance it finds into the matching button's Tag. A button
 * click passes that Tag to Execute. Execute resolves the executable and the driver's install
 * folder and, for 8.1 only, an infobase read from ibases.v8i. It then starts the process with
 * command-line arguments. The form closes only when Execute reports that it started the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Principal;
using System.Drawing;
using Cleverence.CheckUpdate;

namespace Welcome
{
	public partial class Setup1CForm : Form
	{
		/// <summary>
		/// Documentation file opened by both link labels; while it is empty or the file is missing,
		/// the links do nothing.
		/// </summary>
		public string DocPath = "";

		public Setup1CForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Reads the default value of HKCR\V{major}{minor}.Application\CLSID as a class id, then
		/// reads that class's LocalServer32 default value; the result counts only if it names an
		/// existing file, and any registry exception yields null.
		/// </summary>
		private OneCInstance LoadCurrentPlatform(int major, int minor)
		{
			string strRegPath = "";
			// Digits are joined with no separator, so (8, 2) looks up "V82.Application".
			string platform= string.Format("{0}{1}", major, minor);
			//Actually, used slow but reliable method to discover
			//otherwise it could be '...\\1C\\1CEStart\\1CEStart.cfg' file section:
			//[1C:Enterprise 8]
			//InstalledLocation=C:\Program Files (x86)\1cv8
			try
			{
				RegistryKey root = Registry.ClassesRoot;
				RegistryKey platformKey = root.OpenSubKey("V" + platform + ".Application\\CLSID");
				if (platformKey != null)
				{
					String uuidPlatformKey = platformKey.GetValue("").ToString();
					RegistryKey platformPath = root.OpenSubKey(string.Format("CLSID\\{0}\\LocalServer32", uuidPlatformKey));
					// Falls back to the Wow6432Node copy when the native CLSID entry has no
					// LocalServer32 key.
					if (platformPath == null)
						platformPath = root.OpenSubKey(string.Format("Wow6432Node\\CLSID\\{0}\\LocalServer32", uuidPlatformKey));
					if (platformPath != null)
					{
						strRegPath = platformPath.GetValue("").ToString();
						platformPath.Close();
					}
					platformKey.Close();
					if (string.IsNullOrEmpty(strRegPath) || !File.Exists(strRegPath))
						strRegPath = "";
				}
			}
			catch (Exception)
			{
				strRegPath = "";
			}
			// Also covers the case where the version key was absent and strRegPath stayed empty.
			if (string.IsNullOrEmpty(strRegPath) || !File.Exists(strRegPath))
				return null;
			OneCInstance oneC = new OneCInstance();
			oneC.Version = new Version(major, minor);
			oneC.Path = strRegPath;
			return oneC;
		}

		private void btn1C77_Click(object sender, EventArgs e)
		{
			OneCInstance selectedOneC = (OneCInstance)btn1C77.Tag;
			if (Execute(selectedOneC))
				Close();
		}

		/// <summary>
		/// Tag holds the instance stored by Initialize; the form stays open whenever Execute
		/// returns false.
		/// </summary>
		private void btn1C81_Click(object sender, EventArgs e)
		{
			OneCInstance selectedOneC = (OneCInstance)btn1C81.Tag;
			if (Execute(selectedOneC))
				Close();
		}

        private void btn1C82_Click(object sender, EventArgs e)
		{
			OneCInstance selectedOneC = (OneCInstance)btn1C82.Tag;
			if (Execute(selectedOneC))
				Close();
		}

		private void btn1C83_Click(object sender, EventArgs e)
		{
			OneCInstance selectedOneC = (OneCInstance)btn1C83.Tag;
			if (Execute(selectedOneC))
				Close();
		}

		/// <summary>
		/// Returns true only once Process.Start has been called; each failure returns false, most
		/// after showing an error box.
		/// </summary>
		bool Execute(OneCInstance oneC)
		{
			if (oneC == null)
				return false;
			string strBaseName = "Wi-Fi Проф";
			string strDriverVendor = "Driver1C WiFi Prof";
			string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			string strExe = null;
			string strEPF = null;
			OneCBase curBase = null;
			// Only Minor is checked. For 1, the registry path is used and a base is chosen. For 2
			// and 3, oneC.Path is ignored: 1cestart.exe is located through the shared
			// 1CEStart.cfg, and curBase stays null.
			switch (oneC.Version.Minor)
			{
				case 1:
					strExe = oneC.Path;
					strEPF = @"(8.1) Автоматическая настройка.epf";
					curBase = Select1Cv81Base();
					// Null means no registered bases or a cancelled selection dialog, so nothing
					// is launched.
					if (curBase == null)
						return false;
					break;
				case 2:
				case 3:
					string filePath = System.IO.Path.Combine(appDataPath, @"1C\1CEStart\1CEStart.cfg");
					strExe = FindExecutable(filePath);
					strEPF = @"(8.2, 8.3) Автоматическая настройка.epf";
					break;
				default:
					MessageBox.Show("Неизвестная версия 1С: " + oneC.Version, "Настройка 1С",
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
			}
			if (string.IsNullOrEmpty(strExe) || !File.Exists(strExe))
			{
				MessageBox.Show("Не найдет исполняемый файл 1С " + oneC.Version,
					"Настройка 1С", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			string driverBasePath = GetDriverBasePath(strDriverVendor);
			if (string.IsNullOrEmpty(driverBasePath))
			{
				MessageBox.Show("Не найден путь по которому установлен драйвер", "Настройка 1С",
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			string binPath = System.IO.Path.Combine(driverBasePath, "Обработки для 1С");
			strEPF = System.IO.Path.Combine(binPath, strEPF);
			string strBackupPath = System.IO.Path.Combine(appDataPath, @"Cleverence");
			strBackupPath = System.IO.Path.Combine(strBackupPath, @"Backups");
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.FileName = strExe;
			startInfo.Arguments = "enterprise ";
			// Without a base the arguments read: enterprise /execute"<install>\Обработки для
			// 1С\<epf>" /c"Wi-Fi Проф|<CommonAppData>\Cleverence\Backups".
			if (curBase == null)
			{
				startInfo.Arguments += "/execute\"" + strEPF + "\" /c\"" + strBaseName + "|" + strBackupPath + "\"";
			}
			else
			{
				// Server bases get /s with "server\ref" as Path; file bases get /f with the folder
				// path, for example enterprise /f"D:\base" /execute"..." /c"...".
				if (curBase.IsServer)
					startInfo.Arguments += @"/s""";
				else
					startInfo.Arguments += @"/f""";
				startInfo.Arguments += curBase.Path + "\" /execute\"" + strEPF + "\" /c\"" + strBaseName + "|" + strBackupPath + "\"";
			}
			Process.Start(startInfo);
			return true;
		}

		/// <summary>
		/// Uses the per-user roaming ibases.v8i. An empty list shows an error and returns null.
		/// Exactly one base is returned without asking. Otherwise the selection dialog is shown,
		/// and its choice is returned only on OK. The dialog is disposed on both paths.
		/// </summary>
		OneCBase Select1Cv81Base()
		{
			string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string basesFile = System.IO.Path.Combine(appDataPath, @"1C\1Cv81\ibases.v8i");
			List<OneCBase> baseList = GetBasesList(basesFile);
			if (baseList.Count == 0)
			{
				MessageBox.Show("Не найдено зарегистрированных баз в 1С 8.1", "Настройка 1С",
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return null;
			}
			if (baseList.Count == 1)
				return baseList[0];
			Select1CBaseForm frm = new Select1CBaseForm(baseList);
			if (frm.ShowDialog() != DialogResult.OK)
			{
				frm.Dispose();
				return null;
			}
			OneCBase base81 = frm.SelectedBase;
			frm.Dispose();
			return base81;
		}

		/// <summary>
		/// A "[Name]" line sets the section name used by following Connect= lines. File="..." gives
		/// a file base. Srvr="x";Ref="y" gives the server base "x\y" from the first two quoted
		/// values, so Connect=Srvr="srv1";Ref="acc"; yields "srv1\acc". A missing file gives an
		/// empty list.
		/// </summary>
		List<OneCBase> GetBasesList(string strBasesFile)
		{
			List<OneCBase> baseList = new List<OneCBase>();
			if (!File.Exists(strBasesFile))
				return baseList;
			string strBaseSection = null;
			string strServer = null;
			string strRef = null;
			int startPos = 0;
			int endPos = 0;
			using (TextReader reader = File.OpenText(strBasesFile))
			{
				string curLine = null;
				while ((curLine = reader.ReadLine()) != null)
				{
					if (curLine.StartsWith("["))
					{
						startPos = 1;
						endPos = curLine.IndexOf(']', startPos);
						// A header with no closing bracket leaves the previous section name in
						// effect.
						if (endPos > 0)
							strBaseSection = curLine.Substring(startPos, endPos - startPos);
					}
					else if (curLine.StartsWith("Connect="))
					{
						if (curLine.Contains("File="))
						{
							startPos = curLine.IndexOf('"');
							if (startPos >= 0)
							{
								++startPos;
								endPos = curLine.IndexOf('"', startPos);
								if (endPos >= 0)
								{
									strRef = curLine.Substring(startPos, endPos - startPos);
									OneCBase oCB = new OneCBase(strBaseSection, strRef, false);
									baseList.Add(oCB);
								}
							}
						}
						else if (curLine.Contains("Srvr="))
						{
							startPos = curLine.IndexOf('"');
							if (startPos >= 0)
							{
								++startPos;
								endPos = curLine.IndexOf('"', startPos);
								if (endPos >= 0)
								{
									strServer = curLine.Substring(startPos, endPos - startPos);
									// Steps past the closing quote of the server value so the next
									// search finds the opening quote of the Ref value.
									endPos++;
									startPos = curLine.IndexOf('"', endPos);
									if (startPos >= 0)
									{
										++startPos;
										endPos = curLine.IndexOf('"', startPos);
										if (endPos >= 0)
										{
											strRef = curLine.Substring(startPos, endPos - startPos);
											OneCBase oCB = new OneCBase(strBaseSection, strServer + @"\" + strRef, true);
											baseList.Add(oCB);
										}
									}
								}
							}
						}
					}
				}
			}
			return baseList;
		}

		/// <summary>
		/// Tries HKLM\SOFTWARE\Cleverence Soft\&lt;node&gt;, then the Wow6432Node view. Returns the
		/// "Install Path" value, or an empty string if that value is absent. Returns null if
		/// neither key exists or any exception occurs, including a non-string value failing the
		/// cast. The key is closed in finally on every path.
		/// </summary>
		string GetDriverBasePath(string strRegistryNode)
		{
			RegistryKey key = null;
			try
			{
				key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Cleverence Soft\" + strRegistryNode);
				if (key == null)
				{
					key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Cleverence Soft\" + strRegistryNode);
					if (key == null)
						return null;
				}
				return (string)key.GetValue("Install Path", string.Empty);
			}
			catch
			{
				return null;
			}
			finally
			{
				if (key != null)
					key.Close();
			}
		}

		/// <summary>
		/// Takes the first line containing "InstalledLocation" and appends common\1cestart.exe to
		/// everything after its first '=', so InstalledLocation=C:\1cv8 gives
		/// C:\1cv8\common\1cestart.exe. Returns null if the file, the line or the '=' is missing.
		/// </summary>
		string FindExecutable(string strCEConfig)
		{
			string strLine = null;
			int startPos = 0;
			if (!File.Exists(strCEConfig))
				return null;
			using (TextReader reader = File.OpenText(strCEConfig))
			{
				while ((strLine = reader.ReadLine()) != null)
				{
					if (!strLine.Contains("InstalledLocation"))
						continue;
					startPos = strLine.IndexOf('=', startPos);
					if (startPos < 0)
						return null;
					string strExePath = strLine.Substring(startPos + 1);
					return System.IO.Path.Combine(strExePath, @"common\1cestart.exe");
				}
			}
			return null;
		}

		/// <summary>
		/// Needs to run before the form is used, because every button starts disabled with no Tag.
		/// </summary>
		public bool Initialize()
		{
			int installed1CVersionCount = 0;
			OneCInstance v81 = LoadCurrentPlatform(8, 1);
			if (v81 != null)
			{
				btn1C81.Tag = v81;
				btn1C81.BackColor = Color.DodgerBlue;
				btn1C81.Enabled = true;
				// Hides the grey placeholder label that sits over the disabled button.
				label81.Visible = false;
				++installed1CVersionCount;
			}
			OneCInstance v82 = LoadCurrentPlatform(8, 2);
			if (v82 != null)
			{
				btn1C82.Tag = v82;
				btn1C82.BackColor = Color.DodgerBlue;
				btn1C82.Enabled = true;
				label82.Visible = false;
				++installed1CVersionCount;
			}
			OneCInstance v83 = LoadCurrentPlatform(8, 3);
			if (v83 != null)
			{
				btn1C83.Tag = v83;
				btn1C83.Enabled = true;
				btn1C83.BackColor = Color.DodgerBlue;
				label83.Visible = false;
                ++installed1CVersionCount;
			}
            // Returns true only when two or three platforms were found.
            switch (installed1CVersionCount)
            {
                case 0:
                    MessageBox.Show("Не найдено установленных версий «1С:Предприятия»!", "Настройка драйвера в 1С",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        			return false;
                case 1:
                    // The ?? chain picks the single non-null instance. Execute's result is
                    // ignored, and false is returned either way.
                    Execute(v83 ?? v82 ?? v81);
                    return false;
                default:
                    return true;
            }
		}

        /// <summary>
        /// Shared by both link labels; exceptions from Process.Start are swallowed.
        /// </summary>
        private void driverDocLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!String.IsNullOrEmpty(DocPath) && File.Exists(DocPath))
            {
                try
                {
                    Process.Start(DocPath);
                }
                catch { }
            }
        }
	}
}
