/*
 * Opens a settings dialog to collect a secret key and then imports records under a loading mask.
 * UploadData turns one Base64-encoded JSON value into a field dictionary and appends it to one of
 * five lists chosen by the entry's key. The dialog's confirm command runs the work driver, then
 * closes the dialog with an OK result. A separate callback set on the dialog asks the user for
 * confirmation, checks the key, loads the records and imports them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Dynamic;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models;
using BribeFen.TDataDriver;
using System.Collections;
using log4net;
using System.Data;
using Renneza.Service.Client;
using System.Windows.Forms;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class UploadListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Compares by string form: value + "" turns a null value into an empty string, so null
        /// matches only an empty kv.Value.
        /// </summary>
        private bool MatchesValue(object value, KeyValuePair<string, string> kv)
        {
            return Equals(value + "", kv.Value);
        }

        private void UploadData(KeyValuePair<string, string> kv, object c, IList coursrinfo, IList oprninfo, IList rescinfo, IList dieinfo, IList dscginfo)
        {
            // Null or empty input adds nothing to any list.
            if (string.IsNullOrEmpty(Convert.ToString(c))) { return; }

            string inputValue = Convert.ToString(c);
            // The value must be Base64 text of UTF-8 JSON; Convert.FromBase64String throws
            // FormatException on invalid Base64, and this method does not catch it.
            string inputValue2 = Encoding.UTF8.GetString(Convert.FromBase64String(inputValue));
            dynamic objectValue = JsonConvert.DeserializeObject<Dictionary<string, object>>(inputValue2);
            // Each call gets a new dictionary, which ReadDataInfosJsonAdd fills from the field
            // list that matches the key; a key other than the five checked below leaves it unused
            // and adds nothing.
            Dictionary<string, object> d = new Dictionary<string, object>();
            if ("data".Equals(kv.Key))
            {
                this.ReadDataInfosJsonAdd(this.coursrinfo_fields, objectValue, d, "Key");
                coursrinfo.Add(d);
                return;
            }
            if ("optn".Equals(kv.Key))
            {
                this.ReadDataInfosJsonAdd(this.oprninfo_fields, objectValue, d, "Key");
                oprninfo.Add(d);
                return;
            }
            if ("rec".Equals(kv.Key))
            {
                this.ReadDataInfosJsonAdd(this.rescinfo_fields, objectValue, d, "Key");
                rescinfo.Add(d);
                return;
            }
            if ("out".Equals(kv.Key))
            {
                this.ReadDataInfosJsonAdd(this.dieinfo_fields, objectValue, d, "Key");
                dieinfo.Add(d);
                return;
            }
            if ("birth".Equals(kv.Key))
            {
                this.ReadDataInfosJsonAdd(this.dscginfo_fields, objectValue, d, "Key");
                dscginfo.Add(d);
            }
        }

        public void ImportAppointOrder()
        {
            var dd = new EditUploadSettingsFgm();
            var dialog = WindowHelper.ShowFragmentDialog(dd, "导入secret_key");
            string value = "YLJGBM";
            string configJson = value;
            // This driver is passed into LoadAppNode and is run later by the confirm command.
            WorkDriver work = new Workdir(o => new xmlwork(o, "2101-sfxzlb"));

            dd.Node = DataNode.LoadAppNode("SFXZLB", BribeFen.TFramework.Templates.normaltemplate.It,n =>
            {
                dd.Model.Title = n.Name;
                if (!string.IsNullOrEmpty(configJson))
                {
                    n.FillData(JsonConvert.DeserializeObject<ExpandoObject>(configJson));
                }
            }
                , work
                , StringTable.StringLookup.Lookup(254549)
                , OrderEntityName
                );
 
            // An async lambda assigned to an Action runs fire-and-forget, so errors raised after
            // an await surface only through this catch as a warning, never to the caller.
            Action<IDictionary<string, object>> callback =
                 async input =>
                 {
                     try
                     {
                         var ok = MessageBox.Show("确定要保存到医保端吗?", "", MessageBoxButtons.OKCancel);
                         if (ok == DialogResult.OK)
                         {
                             await ShowLoadingMask(async () =>
                             {
                                 string secret_key = Convert.ToString(dd.Model.GetViewValue("KEY"));
                                 // A null or empty key stops the import, and the loading mask
                                 // receives false.
                                 if ("".Equals(secret_key) || secret_key == null)
                                {
                                     RenneZa.His.Common.WdWinUtils.Alert("请输入secret_key！", "叮铃铃~~啦啦啦~~~~");
                                    return false;
                                }
                                // Records are read through the backup connection using the dialog
                                // input, then imported with the hospital, department and current
                                // user name.
                                var t = LoadDataInfos(ProPertyMgr.Backup_Conn_Manager, input);
                                
                                return await ImportData(ProPertyMgr.HospitalInfo, t, ProPertyMgr.His.DeptCode, ProPertyMgr.ODlStaffInfo.CurrentUserName);
                             });
                         }
                     }
                     catch (Exception ex)
                     {
                         WdWinUtils.WarnAlert(ex.Message);
                    }
                 };
            dialog.Callback = callback;
            // The work runs before ResultOk, so if it throws, an alert is shown and the dialog
            // stays open without an OK result.
            dd.Model.ConfirmCommand = new ActionCommand(n =>
            {
                try
                {
                    work.ExcuteWork(true);
                    dialog.ResultOk();
                }
                catch (Exception ex)
                {
                    RenneZa.His.Common.WdWinUtils.Alert(ex.Message, StringTable.StringLookup.Lookup(121846));
                }
            });

        }
    }
}
