using System;
using System.IO;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Win32;
using Ini;

namespace System.IO
{
    public class ColorFolder
    {
        #region DLLs

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern int SendMessage(int hWnd, int wMsg, int wParam, int lParam);

        #endregion

        #region Constructor

        private ColorFolder() { }

        #endregion

        #region Folder

        public static bool ChangeFolderIcon(string path, string iconFileName, int iconIndex)
        {
            if (!Directory.Exists(path))
                return false;
            string desktopIni = path + "\\desktop.ini";
            FileStream tempInit;
            if (!File.Exists(desktopIni))
            {
                tempInit = File.Create(desktopIni);
                tempInit.Close();
            }
            cIni ini = new cIni(desktopIni);

            string iconFile = ini.ReadValue(".ShellClassInfo", "IconFile");
            string tempIconIndex = ini.ReadValue(".ShellClassInfo", "IconIndex");
            // The existing icon is only saved as the original when its index is negative or empty,
            // and only then can RemoveFolderIcon bring it back.
            if (iconFile != "" && (tempIconIndex == "" || Int32.Parse(tempIconIndex) < 0))
            {
                ini.WriteValue(".ShellClassInfo", "OriginalIconFile", iconFile);
                if (tempIconIndex != "")
                    ini.WriteValue(".ShellClassInfo", "OriginalIconIndex", tempIconIndex);
            }

            ini.WriteValue(".ShellClassInfo", "ConfirmFileOp", "0");
            ini.WriteValue(".ShellClassInfo", "NoSharing", "1");
            ini.WriteValue(".ShellClassInfo", "IconFile", iconFileName);
            ini.WriteValue(".ShellClassInfo", "IconIndex", iconIndex.ToString());

            // Explorer reads desktop.ini only for folders marked System, so the icon appears only
            // with this attribute set. The folder's other attributes are kept.
            File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.System);
            File.SetAttributes(desktopIni, FileAttributes.System | FileAttributes.Hidden);

            return true;
        }

        public static bool RemoveFolderIcon(string path)
        {
            if (!Directory.Exists(path))
                return false;
            string desktopIni = path + "\\desktop.ini";
            FileStream tempInit;
            if (!File.Exists(desktopIni))
            {
                tempInit = File.Create(desktopIni);
                tempInit.Close();
            }
            cIni ini = new cIni(desktopIni);

            //if icon has been changed
            string iconFile = ini.ReadValue(".ShellClassInfo", "IconFile");
            string iconIndex = ini.ReadValue(".ShellClassInfo", "IconIndex");
            string originalIconFile = ini.ReadValue(".ShellClassInfo", "OriginalIconFile");
            string originalIconIndex = ini.ReadValue(".ShellClassInfo", "OriginalIconIndex");
            if (originalIconFile != "")
            {
                ini.WriteValue(".ShellClassInfo", "IconFile", originalIconFile);
                if (originalIconIndex != "")
                    ini.WriteValue(".ShellClassInfo", "IconIndex", originalIconIndex);
                else
                    ini.WriteValue(".ShellClassInfo", "IconIndex", null);
            }
            else
            {
                // With no saved original and a negative or empty index, the current icon counts as
                // the folder's own, so it is left alone and the method returns early.
                if (iconFile != "" && (iconIndex == "" || Int32.Parse(iconIndex) < 0))
                    return true;
                ini.WriteValue(".ShellClassInfo", "IconFile", null);
                ini.WriteValue(".ShellClassInfo", "IconIndex", null);
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.System);
            }
            ini.WriteValue(".ShellClassInfo", "OriginalIconFile", null);
            ini.WriteValue(".ShellClassInfo", "OriginalIconIndex", null);
            File.SetAttributes(desktopIni, FileAttributes.System | FileAttributes.Hidden);

            return true;
        }

        #endregion

        #region File

        public static bool ChangeFileIcon(string extension, string iconFileName, int iconIndex)
        {
            // The extension's default value names its file type. When it is missing, a type named
            // "<extension>file" is created so that DefaultIcon has a key to hang from.
            string type = RegistryAccess.ReadStr(Registry.ClassesRoot, "." + extension, null);
            if (type == null)
            {
                type = extension + "file";
                if (!RegistryAccess.WriteStr(Registry.ClassesRoot, "." + extension, null, type))
                    return false;
            }

            // The DefaultIcon value has the form "file,index", for example "icons.dll,3".
            if (!RegistryAccess.WriteStr(Registry.ClassesRoot, type + "\\DefaultIcon", null, iconFileName + "," + iconIndex))
                return false;
            RefreshIconCache();
            return true;
        }

        #endregion

        #region Refresh

        public static void RefreshIconCache()
        {
            // Briefly sets the shell icon size to a different value and then back, forcing the
            // icon cache to rebuild. If the current size is 32, 38 is used instead, because
            // writing back the same size would change nothing. With no value the shell uses its
            // default size, taken as 32, and the value is removed again afterwards.
            string iconSize = RegistryAccess.ReadStr(Registry.CurrentUser, "Control Panel\\Desktop\\WindowMetrics", "Shell Icon Size");
            int iconSizeCurrent = iconSize == null ? 32 : Int32.Parse(iconSize);
            int iconSizeTemp = 32;
            if (iconSizeCurrent == iconSizeTemp)
                iconSizeTemp = 38;

            RegistryAccess.WriteStr(Registry.CurrentUser, "Control Panel\\Desktop\\WindowMetrics", "Shell Icon Size", iconSizeTemp.ToString());
            // Broadcasts WM_SETTINGCHANGE to every top-level window, so the shell rereads the
            // changed icon size and rebuilds its icon cache.
            SendMessage(0xffff, 0x001A, 0x002A, 0);
            // Restores the user's own icon size. The second broadcast makes the shell take the
            // size back up.
            if (iconSize == null)
                using (RegistryKey metrics = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop\\WindowMetrics", true))
                    metrics.DeleteValue("Shell Icon Size");
            else
                RegistryAccess.WriteStr(Registry.CurrentUser, "Control Panel\\Desktop\\WindowMetrics", "Shell Icon Size", iconSizeCurrent.ToString());
            SendMessage(0xffff, 0x001A, 0x002A, 0);
        }

        #endregion
    }
}
