/*
 * Builds a machine identifier by concatenating WMI values in a fixed order: the system product
 * UUID, serial numbers of disks not flagged removable, then processor IDs. A separate method turns
 * an input plus salt into an uppercase hex SHA-512 digest.
 */
using System;
using System.Management;
using System.Text;
using System.Security.Cryptography;

namespace IxriRa
{
    public class TelmerioHardwareId
    {
        public string GetHardwareID()
        {
            try
            {
                // Only the UUID query uses this explicitly connected localhost scope; the disk and
                // CPU searchers use the default scope.
                ManagementScope mScope = new ManagementScope(string.Format(@"\\{0}\root\CIMV2", "localhost"), null);
                mScope.Connect();
                ObjectQuery uuidQuery = new ObjectQuery("SELECT UUID FROM Win32_ComputerSystemProduct");
                using ManagementObjectSearcher uuidSearcher = new ManagementObjectSearcher(mScope, uuidQuery);
                using var uuidResults = uuidSearcher.Get();
                // Values are appended with no separator, so query order shapes the result, e.g.
                // UUID "A", serial "B", CPU "C" give "ABC".
                string hw_id = "";
                foreach (ManagementObject hwInfo in uuidResults)
                {
                    if (hwInfo["UUID"] != null)
                    {
                        hw_id += hwInfo["UUID"];
                    }
                }

                using ManagementObjectSearcher diskSearcher = new ManagementObjectSearcher("SELECT Capabilities, SerialNumber, DeviceID FROM Win32_DiskDrive");
                using var diskResults = diskSearcher.Get();
                foreach (ManagementObject diskInfo in diskResults)
                {
                    bool isRemovable = false;
                    if (diskInfo["Capabilities"] != null)
                    {
                        // The cast expects a ushort array; any other type throws and the method
                        // returns null.
                        foreach (ushort capability in (ushort[])diskInfo["Capabilities"])
                        {
                            // A disk reporting capability 7 marks itself removable and its serial
                            // is skipped.
                            if (capability == 7)
                            {
                                isRemovable = true;
                            }
                        }
                    }
                    if (!isRemovable && diskInfo["SerialNumber"] != null)
                    {
                        hw_id += diskInfo["SerialNumber"];
                    }
                }

                using ManagementObjectSearcher cpuSearcher = new ManagementObjectSearcher("SELECT ProcessorID FROM Win32_Processor");
                using var cpuResults = cpuSearcher.Get();
                foreach (ManagementObject cpuInfo in cpuResults)
                {
                    if (cpuInfo["ProcessorID"] != null)
                    {
                        hw_id += cpuInfo["ProcessorID"];
                    }
                }

                return hw_id;
            }
            catch (Exception)
            {
                // Any failure yields null rather than a partial ID, so callers must handle null.
                return null;
            }
        }
        public string getSHA512Hash(string input, string salt)
        {
            // The salt is appended directly to the input; the 64-byte digest becomes 128 hex
            // characters.
            var bytes = SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes(input + salt));
            var builder = new StringBuilder();
            foreach (var b in bytes)
            {
                // X2 keeps leading zeros, e.g. 0x0A becomes "0A".
                builder.Append(b.ToString("X2"));
            }
            return builder.ToString();
        }
    }
}
