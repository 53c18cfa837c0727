/*
 * Reads this machine's identifiers over WMI. Both public getters pass a WMI class and property to
 * Read, which queries them and gives back the first non-null value, trimmed.
 */
using System;
using System.Management;

namespace Utilities
{
    /// <summary>
    /// Reads this machine's identifiers through WMI. Where the system gives none (or has no WMI),
    /// the code is "".
    /// </summary>
    public static class MachineCodeHelper
    {
        public static string GetCpuCode()
        {
            return Read("Win32_Processor", "ProcessorId");
        }

        public static string GetHardiskCode()
        {
            return Read("Win32_DiskDrive", "SerialNumber");
        }

        private static string Read(string wmiClass, string property)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
                {
                    foreach (ManagementBaseObject o in searcher.Get())
                    {
                        var value = o[property];
                        // Only the first instance that has a value counts, so with several disks
                        // the first one returned with a serial wins.
                        if (value != null) return value.ToString().Trim();
                    }
                }
            }
            catch (Exception) { }
            return string.Empty;
        }
    }
}
