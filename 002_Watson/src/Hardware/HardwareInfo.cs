/*
 * Gathers machine identifiers into one text block. GetSN asks WMI for the BIOS and baseboard
 * serial numbers, adds the machine name and runtime description, and with disks set adds each disk
 * drive's model and serial. All WMI reads go through Query, which appends one "class property:
 * value" line per object and property.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;

namespace Watson.Hardware
{
    internal static class HardwareInfo
    {
        /// <summary>
        /// The text of SysInfo.txt, one "Name: value" line each; with disks, each disk drive's
        /// model and serial number follow.
        /// </summary>
        internal static string GetSN(bool disks)
        {
            StringBuilder text = new StringBuilder();
            Query(text, "Win32_BIOS", "SerialNumber");
            Query(text, "Win32_BaseBoard", "SerialNumber");
            text.AppendLine("MachineName: " + Environment.MachineName);
            text.AppendLine("Netversion: " + RuntimeInformation.FrameworkDescription);
            if (disks)
            {
                Query(text, "Win32_DiskDrive", "Model", "SerialNumber");
            }
            return text.ToString();
        }

        private static void Query(StringBuilder text, string wmiClass, params string[] properties)
        {
            // This builds a WQL query such as "SELECT Model, SerialNumber FROM Win32_DiskDrive". A
            // class with several instances yields lines for each instance in property order, and a
            // null value leaves nothing after the colon.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT " + string.Join(", ", properties) + " FROM " + wmiClass))
            {
                foreach (ManagementBaseObject item in searcher.Get())
                {
                    foreach (string property in properties)
                    {
                        text.AppendLine(wmiClass + " " + property + ": " + item[property]);
                    }
                }
            }
        }
    }
}
