/*
 * Runs the hardware ID over a fake machine tree that WMI_ROOT points to, and checks that the hash
 * input is the value and salt joined.
 */
using System;
using System.IO;
using IxriRa;
using Xunit;

namespace Tests
{
    // The tests that set WMI_ROOT stay in this class: it is one setting for the whole process.
    public class IxriRaTests
    {
        [Fact]
        public void HardwareIdJoinsUuidFixedDisksAndProcessorInOrder()
        {
            string root = Directory.CreateTempSubdirectory().FullName;
            foreach (string file in new[] { "sys/class/dmi/id/product_uuid= UUID-1\n", "sys/block/sda/device/serial=FIXED\n",
                "sys/block/sda/removable=0", "sys/block/sdb/device/serial=USB", "sys/block/sdb/removable=1",
                "proc/cpuinfo=processor\t: 0\nvendor_id\t: AMD\ncpu family\t: 25\nmodel\t\t: 33\n" +
                "model name\t: Ryzen\nstepping\t: 2\ncpu MHz\t\t: 3600.5\n\nprocessor\t: 1\nvendor_id\t: AMD\n" })
            {
                // Each entry is path=content, and splitting at '=' means neither part may contain
                // one.
                string path = Path.Combine(root, file.Split('=')[0]);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, file.Split('=')[1]);
            }
            Environment.SetEnvironmentVariable("WMI_ROOT", root);
            // The expected value is the trimmed UUID, then sda alone since sdb is removable, then
            // AMD, 25, 33 and 2 from the vendor_id, cpu family, model and stepping of the first
            // cpuinfo block, while model name and cpu MHz match no key.
            Assert.Equal("UUID-1" + "FIXED" + "AMD25332", new TelmerioHardwareId().GetHardwareID());

            // Under a missing folder the stub's disk and processor reads throw, and GetHardwareID
            // is expected to give null instead.
            Environment.SetEnvironmentVariable("WMI_ROOT", Path.Combine(root, "missing"));
            Assert.Null(new TelmerioHardwareId().GetHardwareID());
        }

        [Fact]
        public void HashAppendsTheSalt()
        {
            const string sha512OfAbc = "DDAF35A193617ABACC417349AE20413112E6FA4E89A97EA20A9EEEE64B55D39A2192992A274FC1A836BA3C23A3FEEBBD454D4423643CE80E2A9AC94FA54CA49F";
            Assert.Equal(sha512OfAbc, new TelmerioHardwareId().getSHA512Hash("ab", "c"));
            Assert.Equal(sha512OfAbc, new TelmerioHardwareId().getSHA512Hash("a", "bc"));
        }
    }
}
