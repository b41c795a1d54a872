// Stand-in for System.Management (WMI), which works only on Windows. It answers the three WMI
// classes that TelmerioHardwareId queries from this Linux machine's files, read under the folder
// that the environment variable WMI_ROOT names (default /). An unreadable file is the WMI failure.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementScope
    {
        public ManagementScope(string path, object options)
        {
        }

        /// <summary>
        /// This is empty here, whereas the WMI class connects and throws when it cannot.
        /// </summary>
        public void Connect()
        {
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; }
    }

    /// <summary>
    /// Here a missing property throws KeyNotFoundException, where WMI's ManagementObject throws a
    /// ManagementException.
    /// </summary>
    public class ManagementObject : Dictionary<string, object>
    {
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private static readonly string[] ProcessorKeys = { "vendor_id", "cpu family", "model", "stepping",
            "CPU implementer", "CPU variant", "CPU part", "CPU revision" };

        private readonly string m_query;

        public ManagementObjectSearcher(string query)
        {
            m_query = query;
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) : this(query.QueryString)
        {
        }

        /// <summary>
        /// Only how the query ends picks the answer, and any other ending gets the processor,
        /// whereas WMI evaluates the whole WQL query.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            string root = Environment.GetEnvironmentVariable("WMI_ROOT") ?? "/";
            if (m_query.EndsWith("Win32_ComputerSystemProduct"))
            {
                return [new ManagementObject { ["UUID"] = ReadTrimmed(root, "sys/class/dmi/id/product_uuid") }];
            }
            if (m_query.EndsWith("Win32_DiskDrive"))
            {
                return [.. Directory.GetDirectories(Path.Combine(root, "sys/block")).Order(StringComparer.Ordinal)
                    .Where(disk => Path.Exists(Path.Combine(disk, "device")))
                    .Select(disk => new ManagementObject
                    {
                        ["SerialNumber"] = ReadTrimmed(disk, "serial") ?? ReadTrimmed(disk, "device/serial"),
                        ["Capabilities"] = ReadTrimmed(disk, "removable") == "1" ? new ushort[] { 3, 4, 7 } : new ushort[] { 3, 4 }
                    })];
            }
            // Win32_Processor: the first processor's identifying keys.
            string processorId = string.Concat(File.ReadAllText(Path.Combine(root, "proc/cpuinfo")).Split("\n\n")[0].Split('\n')
                .Select(line => line.Split(':', 2)).Where(pair => ProcessorKeys.Contains(pair[0].Trim())).Select(pair => pair[1].Trim()));
            return [new ManagementObject { ["ProcessorID"] = processorId }];
        }

        public void Dispose()
        {
        }

        private static string ReadTrimmed(string folder, string file)
        {
            string path = Path.Combine(folder, file);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }
    }
}
