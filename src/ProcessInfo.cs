/*
 * Maps a PID to the full path of its program file; any failure of the lookup gives null rather
 * than an exception.
 */
using System;
using System.Diagnostics;

namespace TELVANO
{
    class ProcessInfo
    {
        /// <summary>
        /// 返回进程的程序完整路径；进程已退出时返回 null。
        /// </summary>
        public static string GetProcessPath(int pid)
        {
            try
            {
                return Process.GetProcessById(pid).MainModule.FileName;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
