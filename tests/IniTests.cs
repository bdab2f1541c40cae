/*
 * Tests cIni against an .ini file in the temp folder whose name is a GUID, new for each test. The
 * checks cover reading back written values, defaults for missing keys and sections, truncation by
 * BufferLen, removing keys and sections, and listing key and section names in the order they
 * appear in the file.
 */
using System;
using System.IO;
using Ini;
using Xunit;

public class IniTests
{
    readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");

    [Fact]
    public void WrittenValueIsReadBackByAnotherInstance_MissingKeyGivesDefault()
    {
        // The value is written through one instance and read through another, so it must reach the
        // file.
        new cIni(file).WriteValue("Main", "Color", "Blue");
        cIni ini = new cIni(file);
        Assert.Equal("Blue", ini.ReadValue("Main", "Color"));
        Assert.Equal("Red", ini.ReadValue("Main", "Missing", "Red"));
        // A missing section with no default given reads as an empty string.
        Assert.Equal("", ini.ReadValue("Other", "Color"));
        // With BufferLen 3, only two characters of "Blue" come back.
        ini.BufferLen = 3;
        Assert.Equal("Bl", ini.ReadValue("Main", "Color"));
    }

    [Fact]
    public void RemoveValueAndRemoveSection()
    {
        cIni ini = new cIni(file);
        ini.WriteValue("A", "Keep", "1");
        ini.WriteValue("A", "Drop", "2");
        ini.WriteValue("B", "Key", "3");
        ini.RemoveValue("A", "Drop");
        ini.RemoveSection("B");
        Assert.Equal("", ini.ReadValue("A", "Drop"));
        Assert.Equal("1", ini.ReadValue("A", "Keep"));
        Assert.Equal("", ini.ReadValue("B", "Key"));
    }

    [Fact]
    public void ListsHoldEveryNameInFileOrder()
    {
        cIni ini = new cIni(file);
        foreach (string key in new[] { "ConfirmFileOp", "NoSharing", "IconFile", "IconIndex" })
            ini.WriteValue(".ShellClassInfo", key, "x");
        ini.WriteValue("Second", "Key", "y");
        // The array is passed by ref and replaced by each call, so one variable serves both lists.
        Array names = null;
        ini.ReadValues(".ShellClassInfo", ref names);
        Assert.Equal(new[] { "ConfirmFileOp", "NoSharing", "IconFile", "IconIndex" }, (string[])names);
        ini.ReadSections(ref names);
        // Sections come back in the order they were first written.
        Assert.Equal(new[] { ".ShellClassInfo", "Second" }, (string[])names);
    }
}
