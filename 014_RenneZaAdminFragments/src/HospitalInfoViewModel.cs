/*
 * Backs a modal that lists hospitals from the service and edits each hospital's list of unused
 * URLs. LoadData caches the full list in DbHospitalList, and FilterDatas, rerun whenever FilterKey
 * changes, publishes either that list or a name-filtered subset as HospitalList. Selecting a
 * HospitalRow rebuilds NotUsedUrls from the row's unused_urls text, which is DES-decoded JSON. Add
 * and delete change NotUsedUrls first, then SaveNotUsedUrl re-encodes the whole collection, posts
 * it and writes it back onto the row; if that fails, the change to the collection is undone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Controls;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.Controls.Component;

namespace RenneZa.Admin.Fragments
{
    public class HospitalInfoViewModel : ModalViewModel
    {
        /// <summary>
        /// Unfiltered rows from the last successful load; FilterDatas reads only this, so changing
        /// the filter never triggers another request.
        /// </summary>
        private List<object> DbHospitalList;
        public HospitalInfoViewModel()
        {
            this.AddCommand = new ActionCommand(this.OnAddCommand);
            this.DeleteCommand = new ActionCommand(this.OnDeleteCommand);
        }
        public ICommand AddCommand
        {
            get { return (ICommand)this.GetValue("AddCommand"); }
            set { this.SetValue(value, "AddCommand"); }
        }
        public ICommand DeleteCommand
        {
            get { return (ICommand)this.GetValue("DeleteCommand"); }
            set { this.SetValue(value, "DeleteCommand"); }
        }
        public string FilterKey
        {
            get { return this.GetString("FilterKey"); }
            set
            {
                this.SetValue(value, "FilterKey");
                // Refiltering runs on every assignment, so each change to the key updates
                // HospitalList at once.
                this.FilterDatas();
            }
        }
        public List<object> HospitalList
        {
            get { return (List<object>)this.GetValue("HospitalList"); }
            set { this.SetValue(value, "HospitalList"); }
        }
        public dynamic HospitalRow
        {
            get { return this.GetValue("HospitalRow"); }
            set
            {
                this.SetValue(value, "HospitalRow");
                // Each new selection replaces NotUsedUrls with a fresh collection, so views bound
                // to it pick up the new list through the property change.
                this.FindHospitalUnuseUrls();
            }
        }
        public ObservableCollection<string> NotUsedUrls
        {
            get { return (ObservableCollection<string>)this.GetValue("NotUsedUrls"); }
            set { this.SetValue(value, "NotUsedUrls"); }
        }
        public string NotUsedUrlRow
        {
            get { return this.GetString("NotUsedUrlRow"); }
            set { this.SetValue(value, "NotUsedUrlRow"); }
        }
        Fragment fragment;
        public Fragment Fragment { get => fragment; set => fragment = value; }
        public void Init()
        {
            this.LoadData();
        }
        /// <summary>
        /// Being async void, callers such as Init cannot await it; any request failure is caught
        /// here and shown in an alert.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                this.DbHospitalList = await ServiceRequestV2.Get("/v2/hospital-info/list.do").RequestList();
                this.FilterDatas();
            }
            catch (Exception ee)
            {
                WdMessageBox.Alert(ee.Message);
            }
        }
        void FilterDatas()
        {
            var dbs = this.DbHospitalList;
            // Before the first load completes, or when it returned no rows, HospitalList is left
            // as it was.
            if (dbs == null || dbs.Count == 0)
            {
                return;
            }
            string key = this.FilterKey?.Trim() ?? "";
            if (string.IsNullOrWhiteSpace(key))
            {
                this.HospitalList = dbs;
                return;
            }
            // Case-sensitive substring match on each row's dynamic name field; for example, a key
            // of "  City " is trimmed to "City" and keeps only rows whose name contains "City".
            this.HospitalList = dbs.FindAll(a => ((dynamic)a).name.Contains(key));
        }
        void FindHospitalUnuseUrls()
        {
            // Reset first so that a null selection or a row with no stored URLs shows an empty
            // list rather than the previous hospital's.
            NotUsedUrls = new ObservableCollection<string>();
            dynamic row = HospitalRow;
            if (row == null || string.IsNullOrWhiteSpace(row.unused_urls))
            {
                return;
            }
            string str = DeEncryption.DecodeDES(row.unused_urls, "DES_KEY_PLACEHOLDER");
            if (string.IsNullOrWhiteSpace(str))
            {
                return;
            }
            // The decoded text must be a JSON array of strings.
            var osb = new ObservableCollection<string>(JsonConvert.DeserializeObject<List<string>>(str));
            NotUsedUrls = osb;
        }
        async void OnDeleteCommand(object obj)
        {
            string row = NotUsedUrlRow;
            if (row == null)
            {
                WdWinUtils.Alert("请选择数据行");
                return;
            }
            if (!WdWinUtils.WinConfirm("确定要删除该数据?"))
            {
                return;
            }
            var urls = NotUsedUrls;
            try
            {
                string hospitalCode = HospitalRow.code;
                // The URL is removed before saving because SaveNotUsedUrl serializes the current
                // NotUsedUrls; if the save throws, the catch re-adds it at the end of the list.
                urls.Remove(row);
                await this.SaveNotUsedUrl(hospitalCode);
            }
            catch (Exception er)
            {
                urls.Add(row);
                WdMessageBox.Alert(er.Message);
            }
        }
        async Task SaveNotUsedUrl(string code)
        {
            var osb = NotUsedUrls;
            // The entire current collection is serialized and encoded, so the post replaces the
            // stored list rather than sending a single change.
            string txt = DeEncryption.EncryptDes(JsonConvert.SerializeObject(osb), "DES_KEY_PLACEHOLDER");
            await ServiceRequestV2.Post("/v2/dict/unused_url.do").Add("code", code)
                .Add("unused_urls", txt).RequestAsync("");
            // The row is updated only after the post succeeds, so a later reselection decodes what
            // was actually saved.
            HospitalRow.unused_urls = txt;
        }
        void OnAddCommand(object obj)
        {
            dynamic row = HospitalRow;
            if (row == null)
            {
                return;
            }
            string title = "添加";
            string desc = "";
            var sertView = new TextInputPanel(title, desc, "");
            // The panel calls this with the entered URL; row is captured when Add is clicked, so
            // the URL goes to that hospital even if the selection changes before the panel
            // completes.
            sertView.Task = url => SaveValue(row.code, url);
            Fragment.FragmentStackPush(new FragmentHolder(sertView), -1);
        }
        async Task SaveValue(string hospitalCode, string url)
        {
            var osb = NotUsedUrls;
            try
            {
                // Added before saving so it is included in the serialized list; removed again if
                // the save throws.
                osb.Add(url);
                await this.SaveNotUsedUrl(hospitalCode);
            }
            catch (Exception er)
            {
                osb.Remove(url);
                WdMessageBox.Alert(er.Message);
            }
        }
    }
}
