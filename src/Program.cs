/*
 * Entry point: sets up visual styles, puts a desktop shortcut to the running executable on first
 * start, then runs the main form's message loop until it closes.
 */
using GetLocalIP;
using IWshRuntimeLibrary;
using Microsoft.Win32;
using TELVANO;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data.SQLite;
using System.Management;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Timers;
using System.Windows.Forms;
using File = System.IO.File;
using Path = System.IO.Path;

namespace TELVANO
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            //创建桌面快捷方式
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            string shortcutLocation = Path.Combine(desktopPath, "SYVOLIA.lnk");

            // The shortcut is only written when missing, so a moved or edited shortcut at that
            // path is left alone.
            if (!File.Exists(shortcutLocation))
            {
                // 指定快捷方式的属性
                string targetPath = Application.ExecutablePath, // 目标文件路径
                    workingDirectory = Application.StartupPath, // 工作目录
                    description = "TELVANO"; // 快捷方式的描述
                string iconPath = Application.ExecutablePath; // 如果使用单独的图标文件

                // The shortcut is made through the Windows Script Host COM object, which is why
                // Main is marked STAThread.
                WshShell shell = new WshShell();
                IWshShortcut shortcut =
                    shell.CreateShortcut(shortcutLocation) as IWshShortcut;

                shortcut.TargetPath = targetPath;
                shortcut.WorkingDirectory = workingDirectory;
                shortcut.Description = description;
                // The icon is taken from the executable itself.
                shortcut.IconLocation = iconPath; // 可选

                shortcut.Save();
            }
            // Blocks until Form1 closes; all later work runs from that form.
            Application.Run(new Form1());
        }
    }
}
