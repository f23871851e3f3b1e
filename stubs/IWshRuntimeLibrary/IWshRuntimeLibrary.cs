/*
 * Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary): there is no COM here. It has
 * only what Program.cs calls; Save writes the shortcut's four values into a small text file.
 */
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new IWshShortcut { FullName = pathLink };
        }
    }

    public class IWshShortcut
    {
        public string FullName { get; internal set; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }

        public void Save()
        {
            // Windows 的桌面总是存在，这里可能没有，先建好目录
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FullName)));
            File.WriteAllLines(FullName, new[]
            {
                "TargetPath=" + TargetPath,
                "WorkingDirectory=" + WorkingDirectory,
                "Description=" + Description,
                "IconLocation=" + IconLocation
            });
        }
    }
}
