using System;
using Microsoft.Win32;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Ini
{
	public class cIni
	{
		private string lsIniFilename;

		//	Note: This class only works if your ini file follows the rule:
		//	[Section Header]
		//	Key=Value

		[DllImport("kernel32", EntryPoint="WritePrivateProfileString", SetLastError=true)]
		private static extern int WritePrivateProfileString(string psSection, string psKey, string psValue, string psFile);

		[DllImport("kernel32", EntryPoint="GetPrivateProfileString", SetLastError=true)]
		private static extern int GetPrivateProfileString(string psSection, string psKey, string psDefault, [Out] byte[] psrReturn, int piBufferLen, string psFile);

		private int liBufferLen = 255;

		public cIni(string psIniFilename)
		{
			lsIniFilename = psIniFilename;
		}

		public string IniFile
		{
			get { return lsIniFilename; }
			set { lsIniFilename = value; }
		}

		public int BufferLen
		{
			get { return liBufferLen; }
			set
			{
				//  maximum buffer size is 32767
				if (value > 32767) {
					liBufferLen = 32767;
				} else {
					liBufferLen = value;
				}
			}
		}

		public string ReadValue(string psSection, string psKey, string psDefault)
		{
			return z_GetString(psSection, psKey, psDefault);
		}

		public string ReadValue(string psSection, string psKey)
		{
			//  Pass an empty string as the default value
			return z_GetString(psSection, psKey, "");
		}

		public void WriteValue(string psSection, string psKey, string psValue)
		{
			WritePrivateProfileString(psSection, psKey, psValue, lsIniFilename);
		}

		public void RemoveValue(string psSection, string psKey)
		{
			// Passing null as the value deletes the key from the section.
			WritePrivateProfileString(psSection, psKey, null, lsIniFilename);
		}

		public void ReadValues(string psSection, ref System.Array poValues)
		{
			// With a null key the call returns every key name in the section, each ending in '\0';
			// the split drops the empty entries that these endings leave.
			poValues = z_GetString(psSection, null, null).Split(new char[] {'\0'}, StringSplitOptions.RemoveEmptyEntries);
		}

		public void ReadSections(ref System.Array poSections)
		{
			// With a null section the call returns every section name, '\0'-separated, and the
			// split drops the empty entries as for keys.
			poSections = z_GetString(null, null, null).Split(new char[] {'\0'}, StringSplitOptions.RemoveEmptyEntries);
		}

		public void RemoveSection(string psSection)
		{
			// Passing a null key deletes the whole section and all its keys.
			WritePrivateProfileString(psSection, null, null, lsIniFilename);
		}

		private string z_GetString(string psSection, string psKey, string psDefault)
		{
			// The buffer holds liBufferLen bytes, what the native call is told it may fill. It is
			// read back by the count that the call returns, so names after a '\0' are kept.
			byte[] lsrTemp = new byte[liBufferLen];

			// GetPrivateProfileString copies at most liBufferLen characters, so a longer value
			// comes back cut short with no error reported here.
			int liLen = GetPrivateProfileString(psSection, psKey, psDefault, lsrTemp, liBufferLen, lsIniFilename);
			return Encoding.Default.GetString(lsrTemp, 0, liLen);
		}

	}
}

namespace System.Windows.Forms
{
	public class cPickIconDlg
	{
		public string FileName;
		public int IconIndex;
		private IntPtr Handle;

		private System.Text.StringBuilder sbFileName;

        [DllImport("shell32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool PickIconDlg(
                                        //HWND
                                        int hWnd,
                                        //TCHAR*
                                        System.Text.StringBuilder pszIconPath,
                                        //DWORD
                                        int cchIconPath,
                                        //INT*
                                        out int piIconIndex
        );

		public DialogResult ShowDialog(IWin32Window Sender)
		{
			Handle = Sender.Handle;
			return ShowDialog();
		}

		public DialogResult ShowDialog()
		{
			//  Create a new String Builder object
			sbFileName = new System.Text.StringBuilder(FileName);
			//  Set the size of the internal buffer
			sbFileName.Capacity = 2048;
			// Handle is zero until ShowDialog(IWin32Window) sets it, so the dialog then opens with
			// no owner window.
			if (PickIconDlg(Handle.ToInt32(), sbFileName, sbFileName.Capacity, out IconIndex)) {
				FileName = sbFileName.ToString();
				return DialogResult.OK;
			} else {
				// On cancel the fields are reset, so the caller's previous FileName and IconIndex
				// are not kept.
				FileName = string.Empty;
				IconIndex = 0;
				return DialogResult.Cancel;
			}
		}
	}
}

namespace Microsoft.Win32
{
	public class RegistryAccess
	{
		private RegistryAccess()
		{
		}

		public static string ReadStr(RegistryKey rk, string subKey, string keyName)
		{ // Opens a subKey as read-only
			// A missing subkey or value throws inside the try, so every failure returns null.
			try {
				// Open Subkey
				rk = rk.OpenSubKey(subKey);
				// If keyName not found opens and returns Nothing
				object oKeyValue = rk.GetValue(keyName);
				// Close Registry before a missing value throws
				rk.Close();
				return oKeyValue.ToString();
			} catch {
				return null;
			}
		}

		public static bool WriteStr(RegistryKey rk, string subKey, string keyName, string keyValue)
		{ // Save a Key to the Registry
			// CreateSubKey's handle is closed at once, and the key is opened a second time to get a
			// writable handle.
			try {
				// Open Subkey as writable
				RegistryKey skReg = rk.OpenSubKey(subKey, true);
				// Check if key subkey exists
				if (skReg == null) {
					// Create Subkey
					rk.CreateSubKey(subKey).Close();
					// Open Subkey as writable
					skReg = rk.OpenSubKey(subKey, true);
				}
				// Return True if successfully created
				skReg.SetValue(keyName, keyValue);
				skReg.Close();
				return true;
				//Return False if any error
			} catch {
				return false;
			}
		}
	}
}
