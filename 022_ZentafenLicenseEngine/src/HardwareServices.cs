/*
 * Derives a machine key from network adapter MAC addresses. GetComputerHWKey takes the single MAC
 * chosen by GetMacAddressForKey, which combines two sources: a WMI query lists adapters on a PCI
 * or VMBUS bus, and NetworkInterface supplies the type and speed used to pick the fastest of those
 * adapters. GetAllComputerHWKeys returns every well-formed MAC without that filtering. Failures in
 * either source are logged and swallowed, so callers get an empty result instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Management;
using Zentafen.SystemUtils;

namespace Zentafen.LicenseEngine
{
    /// <summary>
    /// Tries to create a unique key for the computer.
    /// </summary>
    public class HardwareServices
    {
        /// <summary>
        /// GetMacAddressForKey returns an empty string when no adapter qualifies, and this method
        /// turns that into null, so callers must handle a null key.
        /// </summary>
        public string GetComputerHWKey()
        {
            string macAddress = GetMacAddressForKey();

            if (string.IsNullOrEmpty(macAddress)) {
                return null;
            }
            Kernel32.DebugLog("Using MAC: " + macAddress);
            return macAddress;
        }

        public List<string> GetAllComputerHWKeys()
        {
            return GetAllMacAddresses();
        }

        /// <summary>
        /// The two passes must run in this order, because the second pass rejects any interface
        /// whose MAC the first pass did not collect. If the WMI query fails or finds nothing, the
        /// result is the empty string.
        /// </summary>
        private static string GetMacAddressForKey()
        {
            Kernel32.DebugLog("Listing available MAC:s to use as key");

            string bestMAC = string.Empty;
            long bestSpeed = -1;
            List<string> macsWithPCI = new List<string>();

            try {
                //The example in "How to Query Network Adapters (C#)" presented below returns the physical address of the device in the property MACAddress.
                //https://msdn.microsoft.com/en-us/library/jj657755.aspx
                //(https://msdn.microsoft.com/en-us/library/jj657755(v=vs.110).aspx)

                //Win32_NetworkAdapter Class
                //https://msdn.microsoft.com/en-us/library/aa394216.aspx

                string queryString = "Select MACAddress,PNPDeviceID " +
                    "FROM Win32_NetworkAdapter " +
                    "WHERE MACAddress IS NOT NULL " +
                    "AND PNPDeviceID IS NOT NULL";

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(queryString);
                foreach (ManagementObject managementObject in searcher.Get().OfType<ManagementObject>()) {
                    // Only adapters whose Plug and Play ID names a PCI or VMBUS bus are kept;
                    // adapters on any other bus are dropped.
                    string pnpDeviceId = managementObject["PNPDeviceID"].ToString().ToUpper(); //"PCI\VEN_10EC&DEV_8168&SUBSYS_032817AA&REV_07\4&35CA23A6&0&00E0"
                    if (pnpDeviceId.Contains("PCI\\") || pnpDeviceId.Contains("VMBUS\\")) {
                        string mac = managementObject["MACAddress"].ToString(); // "01:E0:AA:89:19:A0"
                        // Colons are removed so the WMI form matches PhysicalAddress.ToString,
                        // which gives twelve hex digits with no separators. Without this, the
                        // Contains check in the second pass would never match.
                        mac = mac.Replace(":", string.Empty);
                        macsWithPCI.Add(mac);
                    }
                }
            }
            catch (Exception e) {
                Kernel32.DebugLog("Error retrieving MACs from ManagementObjectSearcher: " + e.Message);
            }

            try {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces()) {
                    string macAddress = nic.GetPhysicalAddress().ToString();

                    Kernel32.DebugLog("Detected MAC: {0}\n" +
                                     "              {1}\n" +
                                     "              {2} ({3} - {4})",
                                    macAddress, nic.Name, nic.Speed, nic.OperationalStatus, nic.NetworkInterfaceType);

                    // Twelve hex digits make six bytes, so anything shorter is not a usable
                    // address.
                    if (string.IsNullOrEmpty(macAddress) || macAddress.Length < 12) {
                        Kernel32.DebugLog("              - Invalid MAC format");
                        continue;
                    }

                    //Filter out interfaces that are not candidates
                    switch (nic.NetworkInterfaceType) {
                        case NetworkInterfaceType.Unknown:
                        case NetworkInterfaceType.Loopback:
                        case NetworkInterfaceType.Tunnel:
                            //I only trust hardware
                            Kernel32.DebugLog("              - Invalid interface type ({0})", nic.NetworkInterfaceType);
                            continue;

                        default:
                            break;
                    }
                    if (!macsWithPCI.Contains(macAddress)) {
                        Kernel32.DebugLog("              - No PCI connection");
                        continue;
                    }

                    // Speed is in bits per second. An unknown speed of -1 becomes a small rank:
                    // wired adapters get 12, an adapter named "Wi-Fi" gets 11, and other wireless
                    // adapters get 10, so any real reported speed outranks them all. Other types
                    // keep -1, which never beats the starting bestSpeed of -1, so they are never
                    // chosen.
                    long speed = nic.Speed; //Some interfaces report speed -1
                    if (speed == -1) {
                        switch (nic.NetworkInterfaceType) {
                            case NetworkInterfaceType.Wireless80211:
                                // After hyphens are removed and the text is uppercased, "Wi-Fi"
                                // becomes "WIFI".
                                if (nic.Name.Replace("-", "").ToUpper() == "WIFI")
                                    speed = 11; //Wifi 802.11 b
                                else
                                    speed = 10; //Bad quality wifi
                                break;

                            case NetworkInterfaceType.Ethernet:
                            case NetworkInterfaceType.FastEthernetT:
                            case NetworkInterfaceType.FastEthernetFx:
                            case NetworkInterfaceType.GigabitEthernet:
                                speed = 12; //Wired
                                break;

                            default:
                                break;
                        }
                    }

                    //Mark the fastest interface
                    if (speed > bestSpeed) {
                        bestSpeed = speed;
                        bestMAC = macAddress;
                    }
                }
            }
            catch (Exception e) {
                Kernel32.DebugLog("Error retrieving MACs from NetworkInterface: " + e.Message);
            }

            Kernel32.DebugLog("GetMacAddressForKey() returning: \"{0}\"", bestMAC);
            return bestMAC;
        }

        /// <summary>
        /// Applies only the empty and length check, with no bus, type or speed filter. An address
        /// shared by several interfaces is added once for each of them.
        /// </summary>
        private static List<string> GetAllMacAddresses()
        {
            Kernel32.DebugLog("Listing all available MAC:s");

            List<string> macs = new List<string>();
            try {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces()) {
                    string macAddress = nic.GetPhysicalAddress().ToString();

                    Kernel32.DebugLog("Detected MAC: {0}\n" +
                                     "              {1}\n" +
                                     "              {2} ({3} - {4})",
                                    macAddress, nic.Name, nic.Speed, nic.OperationalStatus, nic.NetworkInterfaceType);

                    if (string.IsNullOrEmpty(macAddress) || macAddress.Length < 12) {
                        continue;
                    }
                    macs.Add(macAddress);
                }
            }
            catch (Exception e) {
                Kernel32.DebugLog("Error retrieving MACs from NetworkInterface: " + e.Message);
            }

            return macs;
        }
    }
}
