/*
 * Runs the built Example.exe under mono for a temporary folder, types the given text on its
 * standard input and returns what it printed. The test expects empty input to act as a cancel, and
 * a "file,index" line to act as a pick that is written into the folder's desktop.ini.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ExampleTests
{
    static string Run(string folder, string typed)
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", "Example.exe \"" + folder + "\"");
        start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
        start.UseShellExecute = false;
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        using (Process example = Process.Start(start))
        {
            example.StandardInput.Write(typed);
            // Closing input marks its end, so the child does not wait for more typed text.
            example.StandardInput.Close();
            // Output is read to the end before WaitForExit, so a full output pipe cannot block the
            // child.
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void TypedPickSetsTheFolderIcon_CancelChangesNothing()
    {
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        Assert.Contains("Cancelled", Run(folder, ""));
        // A cancel must not create desktop.ini.
        Assert.False(File.Exists(Path.Combine(folder, "desktop.ini")));

        Assert.Contains("ChangeFolderIcon: True", Run(folder, "icons.dll,4\n"));
        string ini = File.ReadAllText(Path.Combine(folder, "desktop.ini"));
        Assert.Contains("IconFile=icons.dll\nIconIndex=4\n", ini);
    }
}
