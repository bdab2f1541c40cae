/*
 * Tests the registry string helpers and the folder and file-type icon changes. Each test uses a
 * fresh temporary folder, or a registry key or extension named with a GUID. The DesktopIni
 * property lets a test seed a folder's desktop.ini before calling ColorFolder and read back its
 * exact text afterwards. The checks cover the text after setting and removing an icon, that an
 * earlier icon is kept under Original keys and brought back, and that RefreshIconCache leaves
 * "Shell Icon Size" as it found it.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

// One class, so that the tests that change the shell icon size never run side by side.
public class ColorFolderTests
{
    const string Metrics = "Control Panel\\Desktop\\WindowMetrics";
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own empty folder.
    /// </summary>
    readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

    string DesktopIni
    {
        get { return File.ReadAllText(Path.Combine(folder, "desktop.ini")); }
        // The setter adds the section header, so the value must end each line with its own "\n".
        set { File.WriteAllText(Path.Combine(folder, "desktop.ini"), "[.ShellClassInfo]\n" + value); }
    }

    [Fact]
    public void RegistryStringIsWrittenAndRead_MissingGivesNull()
    {
        string key = "Software\\ShellHelpersTests" + Guid.NewGuid();
        Assert.True(RegistryAccess.WriteStr(Registry.CurrentUser, key, "Name", "Value"));
        Assert.Equal("Value", RegistryAccess.ReadStr(Registry.CurrentUser, key, "Name"));
        Assert.Null(RegistryAccess.ReadStr(Registry.CurrentUser, key, "Missing"));
        // After the whole key is deleted, ReadStr still gives null, so a missing key is handled
        // like a missing value.
        Registry.CurrentUser.DeleteSubKeyTree(key);
        Assert.Null(RegistryAccess.ReadStr(Registry.CurrentUser, key, "Name"));
    }

    [Fact]
    public void IconIsSetAndRemoved()
    {
        Assert.True(ColorFolder.ChangeFolderIcon(folder, "icons.dll", 3));
        // With no desktop.ini yet, ConfirmFileOp=0 and NoSharing=1 come first, and removing the
        // icon takes out only IconFile and IconIndex.
        Assert.Equal("[.ShellClassInfo]\nConfirmFileOp=0\nNoSharing=1\nIconFile=icons.dll\nIconIndex=3\n", DesktopIni);
        Assert.True(ColorFolder.RemoveFolderIcon(folder));
        Assert.Equal("[.ShellClassInfo]\nConfirmFileOp=0\nNoSharing=1\n", DesktopIni);
    }

    [Fact]
    public void OriginalWithNegativeIndexIsKeptAndBroughtBack()
    {
        // A negative index checks that the sign survives the move into the Original keys.
        DesktopIni = "IconFile=own.dll\nIconIndex=-5\n";
        Assert.True(ColorFolder.ChangeFolderIcon(folder, "icons.dll", 3));
        Assert.Contains("OriginalIconFile=own.dll\nOriginalIconIndex=-5\n", DesktopIni);
        Assert.True(ColorFolder.RemoveFolderIcon(folder));
        // The restored entries keep their place at the top, ahead of ConfirmFileOp and NoSharing,
        // and no Original keys are left.
        Assert.Equal("[.ShellClassInfo]\nIconFile=own.dll\nIconIndex=-5\nConfirmFileOp=0\nNoSharing=1\n", DesktopIni);
    }

    [Fact]
    public void IconWithNoIndexIsTheFoldersOwn()
    {
        DesktopIni = "IconFile=own.ico\n";
        // Without Original keys there is nothing to restore, so the folder's own icon stays and
        // the file is unchanged.
        Assert.True(ColorFolder.RemoveFolderIcon(folder));
        Assert.Equal("[.ShellClassInfo]\nIconFile=own.ico\n", DesktopIni);
        Assert.True(ColorFolder.ChangeFolderIcon(folder, "icons.dll", 3));
        Assert.Contains("OriginalIconFile=own.ico\n", DesktopIni);
        // No IconIndex in the file means no OriginalIconIndex is saved.
        Assert.DoesNotContain("OriginalIconIndex", DesktopIni);
        Assert.True(ColorFolder.RemoveFolderIcon(folder));
        Assert.Equal("[.ShellClassInfo]\nIconFile=own.ico\nConfirmFileOp=0\nNoSharing=1\n", DesktopIni);
    }

    [Fact]
    public void MissingFolderGivesFalse()
    {
        // A path that does not exist gives false from both calls rather than throwing.
        Assert.False(ColorFolder.ChangeFolderIcon(folder + "missing", "icons.dll", 3));
        Assert.False(ColorFolder.RemoveFolderIcon(folder + "missing"));
    }

    [Fact]
    public void FileTypeGetsDefaultIcon()
    {
        string ext = "sht" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The extension names a file type, so ChangeFileIcon writes "icons.dll,2" under that
        // type's DefaultIcon.
        Registry.ClassesRoot.CreateSubKey("." + ext).SetValue(null, ext + "type");
        Assert.True(ColorFolder.ChangeFileIcon(ext, "icons.dll", 2));
        Assert.Equal("icons.dll,2", RegistryAccess.ReadStr(Registry.ClassesRoot, ext + "type\\DefaultIcon", null));
        Registry.ClassesRoot.DeleteSubKeyTree("." + ext);
        Registry.ClassesRoot.DeleteSubKeyTree(ext + "type");

        // With no extension key, the call creates ".ext" pointing at ext plus "file", for example
        // "shtab12cd34file", and puts DefaultIcon there.
        Assert.True(ColorFolder.ChangeFileIcon(ext, "icons.dll", 4));
        Assert.Equal(ext + "file", RegistryAccess.ReadStr(Registry.ClassesRoot, "." + ext, null));
        Assert.Equal("icons.dll,4", RegistryAccess.ReadStr(Registry.ClassesRoot, ext + "file\\DefaultIcon", null));
        Registry.ClassesRoot.DeleteSubKeyTree("." + ext);
        Registry.ClassesRoot.DeleteSubKeyTree(ext + "file");

        // A name longer than the registry takes: the write fails, and so does the call.
        Assert.False(ColorFolder.ChangeFileIcon(ext + new string('x', 300), "icons.dll", 4));
    }

    [Fact]
    public void RefreshKeepsTheIconSize_AbsentStaysAbsent()
    {
        string before = RegistryAccess.ReadStr(Registry.CurrentUser, Metrics, "Shell Icon Size");
        ColorFolder.RefreshIconCache();
        Assert.Equal(before, RegistryAccess.ReadStr(Registry.CurrentUser, Metrics, "Shell Icon Size"));

        // Deleting the value tests the case where the icon size was never set.
        Registry.CurrentUser.OpenSubKey(Metrics, true).DeleteValue("Shell Icon Size");
        try
        {
            ColorFolder.RefreshIconCache();
            Assert.Null(RegistryAccess.ReadStr(Registry.CurrentUser, Metrics, "Shell Icon Size"));
        }
        finally
        {
            // The value is written back in finally, so a failed assertion still leaves the desktop
            // settings as they were.
            RegistryAccess.WriteStr(Registry.CurrentUser, Metrics, "Shell Icon Size", before);
        }
    }
}
