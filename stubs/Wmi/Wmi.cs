/*
 * Stand-in for WMI (System.Management): WMI is a Windows service, and Mono's System.Management throws
 * NotImplementedException. It answers only the queries that src/ makes,
 * "SELECT <property> FROM Win32_Process WHERE ProcessId = <n>", from /proc/<n>; no row once the
 * process is gone.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        public IEnumerable<ManagementObject> Get()
        {
            Match m = Regex.Match(query, @"^SELECT (\w+) FROM Win32_Process WHERE ProcessId = (\d+)$", RegexOptions.IgnoreCase);
            // System.Management runs any WQL query; this stub throws NotSupportedException for
            // every query outside this one pattern, and for any property but the two read below.
            if (!m.Success) throw new NotSupportedException(query);
            string property = m.Groups[1].Value, dir = "/proc/" + m.Groups[2].Value;
            object value;
            try
            {
                if (property == "ParentProcessId")
                {
                    // stat 的第二个字段（进程名）可能含空格，从最后一个 ')' 之后数：状态、父进程号
                    string stat = File.ReadAllText(dir + "/stat");
                    value = uint.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
                }
                else if (property == "CommandLine")
                {
                    value = File.ReadAllText(dir + "/cmdline").TrimEnd('\0').Replace('\0', ' ');
                }
                else throw new NotSupportedException(property);
            }
            catch (IOException)
            {
                yield break;
            }
            yield return new ManagementObject(property, value);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private readonly string property;
        private readonly object value;

        internal ManagementObject(string property, object value)
        {
            this.property = property;
            this.value = value;
        }

        public object this[string propertyName]
        {
            get
            {
                if (propertyName != property) throw new ArgumentException(propertyName);
                return value;
            }
        }
    }
}
