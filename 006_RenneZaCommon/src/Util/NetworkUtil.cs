/*
 * Reports the local machine's network identity. Host name and IPv4 addresses come from DNS lookups
 * of the host's own name. Adapter MAC addresses come from WMI Win32_NetworkAdapterConfiguration,
 * filtered to adapters with IP enabled. ReadMac runs arp.exe and parses its table to map an
 * address to a physical address, and LocalIpMacAddress joins it with the DNS address list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;

namespace RenneZa.Common.Util
{
    public class NetworkUtil
    {

        /// <summary>
        /// 获取本机的计算机名
        /// </summary>
        /// <returns>本机的计算机名</returns>
        public static string LocalPcName()
        {
            return Dns.GetHostEntry(Dns.GetHostName()).HostName;
        }

        /// <summary>
        /// 获取本机的IP地址和Mac地址
        /// </summary>
        /// <returns>T1->IP,T2->Mac</returns>
        public static List<Dictionary<string, string>> LocalIpMacAddress(string ipStart = "")
        {
            List<Dictionary<string, string>> res = new List<Dictionary<string, string>>();

            foreach (IPAddress item in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                // "InterNetwork" is the name of AddressFamily.InterNetwork, so only IPv4 addresses
                // are kept.
                if (item.AddressFamily.ToString() == "InterNetwork")
                {
                    string ip = "";
                    if (string.IsNullOrEmpty(ipStart))
                    {
                        ip = item.ToString();
                    }
                    else
                    {
                        if (item.ToString().StartsWith(ipStart))
                        {
                            ip = item.ToString();
                        }
                    }

                    if (!string.IsNullOrEmpty(ip))
                    {
                        // The MAC is an empty string when the arp table has no row for that
                        // address.
                        var macAdress = ReadMac(ip);
                        res.Add(new Dictionary<string, string>() { { ip, macAdress } });
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// 获取本机的IP地址
        /// </summary>
        /// <param name="ipStart">IP地址以ipStart开头时， 将被加入到结果</param>
        /// <returns>本机的IP地址</returns>
        public static List<string> LocalIPAddress(string ipStart = "")
        {
            List<string> res = new List<string>();

            foreach (IPAddress item in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (item.AddressFamily.ToString() == "InterNetwork")
                {
                    if (string.IsNullOrEmpty(ipStart))
                    {
                        res.Add(item.ToString());
                    }
                    else
                    {
                        if (item.ToString().StartsWith(ipStart))
                        {
                            res.Add(item.ToString());
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// 获取本机的MAC地址
        /// </summary>
        /// <returns>本机的MAC地址</returns>
        public static string LocalMACAddress()
        {
            ManagementObjectCollection mc = LocalMac();
            string LocalMacAddress = "";
            // Each enabled adapter overwrites the previous one, so the MAC of the last one
            // enumerated is returned, or "" when there is none.
            foreach (ManagementObject mo in mc)
            {
                if ((bool)mo["IPEnabled"] == true)
                {
                    LocalMacAddress = mo["MacAddress"].ToString();
                }
            }
            return LocalMacAddress;
        }

        /// <summary>
        /// 获取本机响应IP的对象
        /// </summary>
        /// <returns></returns>
        static ManagementObjectCollection LocalMac()
        {
            ManagementObjectSearcher moSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration");
            return moSearcher.Get();
        }

        /// <summary>
        /// 获取本机的mac地址
        /// </summary>
        /// <returns></returns>
        public static List<string> LocalMACAddressAll()
        {
            List<string> resLst = new List<string>();

            var mc = LocalMac();
            foreach (ManagementObject mo in mc)
            {
                if ((bool)mo["IPEnabled"] == true)
                {
                    resLst.Add(mo["MacAddress"].ToString());
                }
            }
            return resLst;
        }

        /// <summary>
        /// Returns "" for text that is not an IP address, before any process is started.
        /// </summary>
        public static string ReadMac(string ip)
        {
            string str = "";
            IPAddress parsedIp;
            if (!IPAddress.TryParse(ip, out parsedIp))
            {
                return str;
            }
            var p = new Process
            {
                StartInfo =
                {
                    FileName = "arp.exe",
                    Arguments = "-a " + parsedIp.ToString(),
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true
                }
            };
            p.Start();
            // Output is read to the end before WaitForExit, which avoids blocking when the
            // redirected pipe buffer fills.
            var outStr = p.StandardOutput.ReadToEnd();

            int beginIndex = outStr.IndexOf("---");
            // The dashes of arp's header row show that a table was printed; without them the
            // result stays "".
            if (beginIndex > 0)
            {
                // The MAC is read from the table row whose first column is the requested address.
                foreach (var line in outStr.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length >= 2 && parts[0] == parsedIp.ToString())
                    {
                        // In a table row the first column is the Internet address and the second
                        // the physical address.
                        str = parts[1];
                        break;
                    }
                }
            }
            p.WaitForExit();
            return str;
        }

    }
}
