// Stand-in for the exam program FireFightingExam.exe (a Unity build that is not here).
// Like the installed program, it records where it runs (RunPath) and its version (Version, read from
// Version.txt packed beside it) under HKCU\SOFTWARE\WELSAREL\FireFightingExam, where the updater reads them, and ends.
namespace FireFightingExam;

using System.IO;
using Microsoft.Win32;

internal static class Program
{
    private static void Main()
    {
        string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        using RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\WELSAREL\\FireFightingExam");
        key.SetValue("RunPath", folder);
        key.SetValue("Version", File.ReadAllText(Path.Combine(folder, "Version.txt")).Trim());
    }
}
