/*
 * Reads machine identifiers through WMI: the ProcessorId of the first Win32_Processor instance and
 * the MAC address of the first IP-enabled network adapter. When called inside an ASP.NET request,
 * the CPU value is also stored once in application state. The MAC lookup returns an empty string
 * when nothing matches or the query fails.
 */
using System;
using System.Windows;
using System.Web.SessionState;
using System.Web;
using System.Management;

namespace Tool
{
    public class Hardware
    {

        public static String getCpuId()
        {
            string cpuInfo = null;
            ManagementClass mc = new ManagementClass("Win32_Processor");
            try
            {
                ManagementObjectCollection cpus = mc.GetInstances();
                foreach (ManagementObject mo in cpus)
                {
                    cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                    break;
                }
            }
            catch (Exception ex)
            {
                // On failure the exception text becomes the returned value, so a caller gets a
                // string either way and cannot tell an ID from an error by a null check.
                cpuInfo = ex.ToString();
            }

            // Writes only when a request context exists and no CPUID is stored yet; outside a web
            // request the value is just returned.
            if (HttpContext.Current != null && HttpContext.Current.Application["CPUID"] == null)
            {
                HttpContext.Current.Application.Lock();
                HttpContext.Current.Application["CPUID"] = cpuInfo;
                HttpContext.Current.Application.UnLock();
            }
            return cpuInfo;
        }

        public static string getMAC()
        {
            string macAddress = "";
            try
            {
                ManagementClass mc;
                mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc2 = mc.GetInstances();
                foreach (ManagementObject mo in moc2)
                {
                    // Adapters without IP enabled are skipped; if none qualifies, the initial
                    // empty string is returned.
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        macAddress = mo["MacAddress"].ToString();
                        mo.Dispose();
                        break;
                    }
                }
            }
            catch
            {
                macAddress = "";
            }
            return macAddress;
        }
    }

}
