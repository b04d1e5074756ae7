// Stand-in for WMI (System.Management), a Windows host service that Mono lacks: Mono's own
// System.Management throws from new ManagementClass(...). Built as System.Management.dll and
// copied beside a program, it answers Win32_Processor and Win32_NetworkAdapterConfiguration
// from this machine, with only the types and members that Tool.dll calls, each declared on the
// same type as in the net48 reference assembly.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class PropertyData
    {
        private readonly object value;

        internal PropertyData(object value)
        {
            this.value = value;
        }

        public object Value
        {
            get { return value; }
        }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, object> values;

        internal PropertyDataCollection(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public virtual PropertyData this[string propertyName]
        {
            get { return new PropertyData(values[propertyName]); }
        }
    }

    public class ManagementBaseObject
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public virtual PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(values); }
        }

        public object this[string propertyName]
        {
            get { return values[propertyName]; }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        public void Dispose()
        {
        }
    }

    public class ManagementClass : ManagementObject
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            switch (className)
            {
                case "Win32_Processor":
                    return new ManagementObjectCollection(new[] { Processor() });
                case "Win32_NetworkAdapterConfiguration":
                    return new ManagementObjectCollection(NetworkInterface.GetAllNetworkInterfaces()
                        .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback).Select(Adapter));
                default:
                    throw new InvalidOperationException("Not found: " + className);
            }
        }

        // cpuid leaf 1 EDX feature bits, in the order /proc/cpuinfo names them (null: reserved).
        private static readonly string[] EdxFlags = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce",
            "cx8", "apic", null, "sep", "mtrr", "pge", "mca", "cmov", "pat", "pse36", "pn", "clflush", null,
            "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

        // ProcessorId is cpuid leaf 1 EDX then EAX on x86, the MIDR register on Arm.
        private static ManagementObject Processor()
        {
            Dictionary<string, string> cpu = File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim().Length > 0)
                .Where(l => l.Contains(":")).GroupBy(l => l.Split(':')[0].Trim())
                .ToDictionary(g => g.Key, g => g.First().Split(new[] { ':' }, 2)[1].Trim());
            uint high = 0, low;
            if (cpu.ContainsKey("cpu family"))
            {
                uint family = uint.Parse(cpu["cpu family"]), model = uint.Parse(cpu["model"]);
                low = uint.Parse(cpu["stepping"]) | (model & 0xF) << 4 | (model >> 4) << 16
                    | Math.Min(family, 15) << 8 | (family > 15 ? family - 15 : 0) << 20;
                string[] flags = cpu.ContainsKey("flags") ? cpu["flags"].Split(' ') : new string[0];
                for (int bit = 0; bit < 32; bit++)
                {
                    if (EdxFlags[bit] != null && flags.Contains(EdxFlags[bit])) high |= 1u << bit;
                }
            }
            else
            {
                Func<string, uint> hex = k => Convert.ToUInt32(Regex.Replace(cpu[k], "^0x", ""), 16);
                low = hex("CPU implementer") << 24 | hex("CPU variant") << 20 | 0xFu << 16
                    | hex("CPU part") << 4 | hex("CPU revision");
            }
            ManagementObject mo = new ManagementObject();
            mo.values["ProcessorId"] = string.Format("{0:X8}{1:X8}", high, low);
            return mo;
        }

        private static ManagementObject Adapter(NetworkInterface nic)
        {
            byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
            ManagementObject mo = new ManagementObject();
            mo.values["IPEnabled"] = nic.OperationalStatus == OperationalStatus.Up
                && nic.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            mo.values["MacAddress"] = mac.Length == 0 ? null : string.Join(":", mac.Select(b => b.ToString("X2")));
            return mo;
        }
    }

    public class ManagementObjectCollection
    {
        private readonly List<ManagementBaseObject> items;

        internal ManagementObjectCollection(IEnumerable<ManagementBaseObject> items)
        {
            this.items = items.ToList();
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(items.GetEnumerator());
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private List<ManagementBaseObject>.Enumerator inner;

            internal ManagementObjectEnumerator(List<ManagementBaseObject>.Enumerator inner)
            {
                this.inner = inner;
            }

            public ManagementBaseObject Current
            {
                get { return inner.Current; }
            }

            object IEnumerator.Current
            {
                get { return inner.Current; }
            }

            public bool MoveNext()
            {
                return inner.MoveNext();
            }

            public void Reset()
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
