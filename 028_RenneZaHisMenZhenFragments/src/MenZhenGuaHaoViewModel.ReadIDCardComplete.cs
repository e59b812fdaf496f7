/*
 * Fills the outpatient registration form from an ID card read. ReadIDCard_Click clears the shown
 * data, builds a reader from the configured reader name, attaches ReadIDCardComplete and starts a
 * read on the configured port. The completion handler copies name, sex, birth date, ID number and
 * address into the bound properties, puts the ID number on the clipboard and stores the reported
 * port back into configuration. Several string properties check for a non-empty value only when
 * their name appears in requiredFeilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<Object>
    {
        public MenZhenGuaHaoViewModel()
        {
            param = new Dictionary<string, object>();
        }

        public List<dynamic> RegDeptList { get => (List<dynamic>)GetValue(); set => SetValue(value); }
        public List<dynamic> AddressList { get => (List<dynamic>)GetValue(); set => SetValue(value); }
        public Dictionary<dynamic, dynamic> ZhiYeDict { get => (Dictionary<dynamic, dynamic>)GetValue(); set => SetValue(value); }
        public int SelZhiYeIndex { get => GetInt(); set => SetValue(value); }
        public string SelZhiYeValue { get => GetString(); set => SetValue(value); }

        public Dictionary<string, string> NationDict { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        public string SelNation { get => GetString(); set => SetValue(value); }
        public Dictionary<string, string> CountryDict { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        public string SelCountry { get => GetString(); set => SetValue(value); }

        public Dictionary<string, string> MarryDict { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// The check runs only when "SelMarrry" is in requiredFeilds; a null or empty value then
        /// fails with an empty message.
        /// </summary>
        [Validate]
        public string SelMarrry { get => GetString(); set { SetValue(value); if (requiredFeilds.Contains("SelMarrry")) Validate(() => !string.IsNullOrEmpty(value), "", "SelMarrry"); } }

        [Validate]
        public string NativePlace { get => GetString(); set { SetValue(value); if (requiredFeilds.Contains("NativePlace")) Validate(() => !string.IsNullOrEmpty(value), "", "NativePlace"); } }

        [Validate]
        public string SelWorkUnit { get => GetString(); set { SetValue(value); if (requiredFeilds.Contains("SelWorkUnit")) Validate(() => !string.IsNullOrEmpty(value), "", "SelWorkUnit"); } }

        private void ReadIDCard_Click(object param)
        {
            clearShow();

            // A new reader is built and the handler attached on each click; any exception thrown
            // while starting the read is shown through Messager.Error.
            var c = ICCardUtil.New(HisConfiguration.GetConfig("IDCardReader", ""));
            c.ReadICCardComplete += ReadIDCardComplete;
            try
            {
                int port = HisConfiguration.GetIntConfig("IDCard.Port", 0);
                c.ReadICCard(port);
            }
            catch (Exception e)
            {
                Messager.Error(e.Message);
            }
        }

        private void ReadIDCardComplete(IdCardInfo cardInfo, int port)
        {
            Brxm = cardInfo.Name;
            // If no Sex entry's Id equals the card's sex code, the first entry is selected
            // instead.
            var s = Sex.FirstOrDefault(t => string.Equals(t.Id, cardInfo.SexCode));
            SelectedSex = s == null ? Sex?[0] : s;
            Csrq = cardInfo.Birth;
            Zjhm = cardInfo.IDC;
            Jtdz = cardInfo.Address;

            try
            {
                // Clipboard errors are ignored so the read still reports success.
                Clipboard.SetText(cardInfo.IDC);
            }
            catch
            {
            }

            Messager.Info("读卡成功");

            try
            {
                // Saving the port makes the next click read from it, since the click reads
                // "IDCard.Port" with a default of 0; a failed save is ignored.
                HisConfiguration.SetConfig("IDCard.Port", port);
            }
            catch
            {
            }
        }
    }
}
