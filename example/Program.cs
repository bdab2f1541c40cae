// Picks an icon with cPickIconDlg and sets it on a folder or a file type, or takes a folder's icon off.
//   Example <folder> | Example .<ext> | Example -remove <folder>
using System;
using System.IO;
using System.Windows.Forms;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "-remove")
        {
            Console.WriteLine("RemoveFolderIcon: " + ColorFolder.RemoveFolderIcon(args[1]));
            return 0;
        }
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Example <folder> | .<ext> | -remove <folder>");
            return 2;
        }
        cPickIconDlg dialog = new cPickIconDlg();
        dialog.FileName = "shell32.dll";
        if (dialog.ShowDialog() != DialogResult.OK)
        {
            Console.WriteLine("Cancelled: nothing changed");
            return 0;
        }
        Console.WriteLine("Picked: " + dialog.FileName + "," + dialog.IconIndex);
        if (args[0].StartsWith("."))
            Console.WriteLine("ChangeFileIcon: " + ColorFolder.ChangeFileIcon(args[0].Substring(1), dialog.FileName, dialog.IconIndex));
        else
            Console.WriteLine("ChangeFolderIcon: " + ColorFolder.ChangeFolderIcon(args[0], dialog.FileName, dialog.IconIndex));
        return 0;
    }
}
