// A plain stand-in for the outside visit SDK (its server routes, script bridge and panels) that the outpatient
// doctor workstation calls: only the members the project uses. It reaches no SDK: the script bridge encodes
// the given values as Base64 JSON instead of the SDK's cipher, and the panels show the visit data as text.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;

namespace JzSdk
{
    /// <summary>
    /// The SDK server's address (local setting JzSdkServerUrl, blank when none) and the routes the workstation posts to.
    /// </summary>
    public static class JzSdkServerPath
    {
        public static string ServerUrl = ConfigurationManager.AppSettings["JzSdkServerUrl"] ?? "";

        public const string WSGER_JZ_LOAD_JZ_PATIENT = "jz/loadJzPatient";
        public const string WSGET_JZ_JIE_SUO_BJZ = "jz/jieSuoBjz";
        public const string WSGET_HOC_YZ_TO_OPEN_DOCK = "hoc/yzToOpenDock";
    }

    /// <summary>
    /// The SDK's script bridge: the visit's order and diagnosis values as ciphertexts, and a check value of the last ones.
    /// </summary>
    public static class JwBridge
    {
        private static string lastScript = "";

        public static JObject EnScript(Dictionary<string, object> ps)
        {
            string text = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(ps)));
            lastScript = text;
            return new JObject { ["yz_ciphertext"] = text, ["di_ciphertext"] = text };
        }

        public static string CheckScript()
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(lastScript))).Replace("-", "").ToLowerInvariant();
            }
        }
    }

    /// <summary>
    /// The SDK's record panel: with no SDK panel open there is nothing to refresh.
    /// </summary>
    public static class JzSdkPanel
    {
        public static void UpdateRecordYWInfo()
        {
        }
    }

    public class JzSdkOpen
    {
        public dynamic JZInfo { get; set; }
    }

    /// <summary>
    /// The SDK's open-visit panel: shows the visit data it is given.
    /// </summary>
    public class JzSdkOpenPanel : Fragment
    {
        public JzSdkOpenPanel(JzSdkOpen arg)
        {
            Content = new TextBox
            {
                IsReadOnly = true,
                TextWrapping = System.Windows.TextWrapping.Wrap,
                Text = JsonConvert.SerializeObject((object)arg?.JZInfo, Formatting.Indented)
            };
        }
    }
}
