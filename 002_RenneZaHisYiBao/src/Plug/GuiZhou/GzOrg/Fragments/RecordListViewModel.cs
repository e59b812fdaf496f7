/*
 * Lists patient insurance cases for the current hospital by date range, keyword and upload status,
 * and uploads the rows of the selected case through the GzOrgYbPlug plugin. Searching and paging
 * both go through LoadData, which queries ZyRegisterInfoApi with the current filter properties and
 * then writes PageIndex, PageTotal and RecList back. Upload reads the selected record's
 * his_case_number, fetches its rows from GzOrgYbApi.ListYiZhu, remaps each row into a keyed
 * dictionary and passes the whole list to the plugin in one call. Each command shows the Loading
 * indicator while it runs and turns any exception into an error message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;
using HisContext = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// Properties keep their values through the base class's GetValue/SetValue instead of backing
    /// fields.
    /// </summary>
    public class RecordListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 父界面
        /// </summary>
        public GzOrgMgrPanelVM MgrPanelVm { get; set; }

        public RecordListViewModel()
        {
            // The default range runs from midnight one month before today up to the current
            // moment: at 14:00 on 15 March, Begin is 15 February 00:00 and End is 15 March 14:00.
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now;
            // Keys are the codes that LoadData sends as yb_status, and values are the labels shown
            // to the user; the empty-string key is the entry labelled 全部.
            UploadStatusMap = new Dictionary<string, string>
            {
                {"","全部" },
                {"UNUPLOAD","待上传" },
                {"UPLOADED","已上传" },
            };
        }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        public DateTime? End
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        public string Key
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public Dictionary<string, string> UploadStatusMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }
        public string UploadStatus
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public List<object> RecList
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Typed as dynamic so the upload can read his_case_number from whatever object the list
        /// rows are.
        /// </summary>
        public dynamic SelectedRec
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedRec)); }
        }

        /// <summary>
        /// Always reloads from page 0, so a search with new filters restarts paging. Each read of
        /// the property builds a new ActionCommand.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(async (param) =>
        {
            try
            {
                Loading?.Show();
                await LoadData(0);
            }
            catch (Exception e)
            {
                ShowErrorMsg($"加载异常{e.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }, 500, null);


        public ICommand UploadCommand => new ActionCommand(async (param) =>
        {
            try
            {
                // Checked before Loading is shown, and the exception goes to the catch below; the
                // finally block still calls Hide.
                if (SelectedRec == null)
                {
                    throw new Exception("请先选择需要上传的病人");
                }
                Loading?.Show();
                // Concatenating with an empty string turns the dynamic case number into a string
                // before the call.
                List<dynamic> list = await GzOrgYbApi.ListYiZhu(HisContext.his.HospitalCode, SelectedRec.his_case_number + "");
                // Only a null result is rejected; an empty list passes through, and an empty
                // selinfos list is then uploaded.
                if (list == null)
                {
                    throw new Exception("未查询到该病人记录");
                }
                var selinfos = new List<IDictionary<string, object>>();
                list.ForEach(item =>
                {
                    var otherInfo = new Dictionary<string, object>();
                    otherInfo["key_01"] = item.value_01;
                    otherInfo["key_02"] = item.value_02;
                    otherInfo["key_03"] = item.value_03;
                    otherInfo["key_04"] = item.value_04;
                    otherInfo["key_05"] = item.value_05;
                    // Convert.ToString sends value_06 as a string whatever its runtime type is.
                    otherInfo["key_06"] = Convert.ToString(item.value_06);
                    // Date fields, here and for keys 32, 33 and 36, are parsed by DateTimeUtil and
                    // re-emitted as DateFormatLong strings.
                    otherInfo["key_07"] = DateTimeUtil.GetDateTime(item.value_07).ToString(DateTimeUtil.DateFormatLong);
                    otherInfo["key_08"] = item.value_08;
                    otherInfo["key_09"] = item.value_09;
                    otherInfo["key_10"] = item.value_10;
                    otherInfo["key_11"] = item.value_11;
                    otherInfo["key_12"] = item.value_12;
                    dynamic uploadFlag = item.value_13;
                    // The status is remapped: "UPLOADED" becomes "STATE_A", "STATE_A" becomes
                    // "UPLOADED", and any other value, including null, becomes "STATE_B".
                    if (string.Equals(uploadFlag, "UPLOADED"))
                    {
                        uploadFlag = "STATE_A";
                    }
                    else if (string.Equals(uploadFlag, "STATE_A"))
                    {
                        uploadFlag = "UPLOADED";
                    }
                    else
                    {
                        uploadFlag = "STATE_B";
                    }
                    otherInfo["key_13"] = uploadFlag;
                    otherInfo["key_14"] = item.value_14;
                    otherInfo["key_15"] = item.value_15;
                    otherInfo["key_16"] = item.value_16;
                    otherInfo["key_17"] = item.value_17;
                    otherInfo["key_18"] = item.value_18;
                    otherInfo["key_19"] = item.value_19;
                    otherInfo["key_20"] = item.value_20;
                    otherInfo["key_21"] = item.value_21;
                    otherInfo["key_22"] = item.value_22;
                    otherInfo["key_23"] = item.value_23;
                    otherInfo["key_24"] = item.value_24;
                    otherInfo["key_25"] = item.value_25;
                    otherInfo["key_26"] = item.value_26;
                    otherInfo["key_27"] = item.value_27;
                    otherInfo["key_28"] = item.value_28;
                    otherInfo["key_29"] = item.value_29;
                    otherInfo["key_30"] = item.value_30;
                    otherInfo["key_31"] = item.value_31;
                    otherInfo["key_32"] = DateTimeUtil.GetDateTime(item.value_32).ToString(DateTimeUtil.DateFormatLong);
                    otherInfo["key_33"] = DateTimeUtil.GetDateTime(item.value_33).ToString(DateTimeUtil.DateFormatLong);
                    otherInfo["key_34"] = item.value_34;
                    otherInfo["key_35"] = item.value_35;
                    otherInfo["key_36"] = DateTimeUtil.GetDateTime(item.value_36).ToString(DateTimeUtil.DateFormatLong);
                    otherInfo["key_37"] = item.value_37;
                    // Taken from the HIS context rather than the row, so every uploaded row
                    // carries the same value.
                    otherInfo["key_38"] = HisContext.his.PointOrgCode;
                    otherInfo["key_39"] = item.value_39;
                    otherInfo["key_40"] = item.value_40;
                    otherInfo["key_41"] = item.value_41;
                    otherInfo["key_42"] = item.value_42;
                    otherInfo["key_43"] = item.value_43;
                    otherInfo["key_44"] = item.value_44;
                    selinfos.Add(otherInfo);
                });

                ((GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface).UploadYiZhuInfo(selinfos);

                // Reached only if the plugin call returns without throwing. Upload failures are
                // also reported with the 加载异常 prefix.
                ShowInfoMsg("上传成功");
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载异常" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }, 500, null);


        /// <summary>
        /// Paging requests are routed to ShowPage, which takes the page index as its parameter.
        /// </summary>
        public ICommand OnCommandPage => new ActionCommand(ShowPage, 500, null);

        /// <summary>
        /// Sends the filters as one dictionary along with PageSize and the page index. The paging
        /// state is updated only after the query returns, so a failed load leaves the previous
        /// page, total and list in place.
        /// </summary>
        private async Task LoadData(int index)
        {
            var data = await ZyRegisterInfoApi.ListPatientYbCase(new Dictionary<string, object>
            {
                {"org_code",  HisContext.his.HospitalCode},
                {"yb_status",  UploadStatus},
                {"key",  Key},
                {"begin",  Begin},
                {"end" , End }
            }, PageSize, index);
            PageIndex = index;
            PageTotal = data.Total;
            RecList = data.DataList;
        }
        /// <summary>
        /// Declared async void, so every exception must be caught here. A boxed int such as 3 loads
        /// page index 3, and any other parameter, including null, falls back to page 0.
        /// </summary>
        private async void ShowPage(object param)
        {
            try
            {
                Loading?.Show();
                if (param is int)
                {
                    await LoadData((int)param);
                }
                else
                {
                    await LoadData(0);
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载异常" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
