/*
 * Runs two sets of operations against a remote service, each chosen by an op string: registering,
 * listing and updating one kind of record, and registering, listing and reprocessing an
 * application that carries file attachments. Every branch builds a Dictionary of fields, nests it
 * under a "data" key and sends it through CallService with the shared Owner.context. Any
 * YBException that CallService returns is rethrown. Register branches first collect input through
 * a modal fragment dialog and attach files as Base64. List branches parse the JSON reply into a
 * JArray on the view model, and update/reprocess branches act on a row the view model holds as
 * selected. Failures that are not already YBException are stored on Owner.context.Exception and
 * rethrown wrapped, so callers only ever see YBException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// OrgYbPlug插件说明
    /// 贵州省医保数据集中版本
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class CardReadSubmitter
        {
            /// <summary>
            /// 登记、查询、撤销
            /// </summary>
            /// <param name="vm"></param>
            /// <param name="op"></param>
            /// <exception cref="YBException"></exception>
            internal void ProcessCxzjOperation(GzOrgReadCardFgmVM vm, String op)
            {
                try
                {
                    // op is compared against three LocalOrgWorkInfo values in turn; an op matching
                    // none of them falls through, and the method returns without doing anything.
                    if (LocalOrgWorkInfo.QueryPatientInfoSearch.Equals(op))
                    {
                        // Registration needs a patient already chosen on the view model; without
                        // one a warning is shown and no dialog opens.
                        if (vm.SelectedPatient == null)
                        {
                            CardReadFragment.Model.ShowErrorMsg(StringTable.StringLookup.Lookup(427320), IconType.Warning);
                            return;
                        }
                        var ff = new EditGzOrgCXZJRegisterFgm(vm.SelectedPatient);
                        FragmentDialogWindow ffd = new FragmentDialogWindow(ff);
                        // ShowDialog returns a nullable bool, so a dialog closed without
                        // confirming (false or null) ends the method with no request sent.
                        bool? result = ffd.ShowDialog();
                        if (result != true)
                        {
                            return;

                        }
                        #region 证件照
                        // The check runs only after the dialog closes; the plain Exception thrown
                        // here is caught below, saved on Owner.context and rethrown as YBException
                        // with this message.
                        if (ff.Model.ImagePaths.Count == 0)
                        {
                            throw new Exception("请先上传用户证件照资料");
                        }

                        #endregion
                        // Fields come from three sources: the selected patient, the dialog's model
                        // ff.Model, and the logged-in user and organisation on His.his.
                        var map = new Dictionary<string, Object>();
                        map["aab001"] = "";//拟定人员编号
                        map["aac002"] = vm.SelectedPatient.Id;//人员证件号
                        map["aac058"] = vm.SelectedPatient.IDType;//人员证件类型
                        map[StringTable.StringLookup.Lookup(191304)] = vm.SelectedPatient.IDNo;//人员证件编号
                        map["aac003"] = vm.SelectedPatient.Name;//人员姓名
                        map["aac004"] = vm.SelectedPatient.Sex;//性别
                        map["aac006"] = vm.SelectedPatient.Age;//年龄
                        map["tel"] = ff.Model.tel;//电话变更
                        map["aac008"] = ff.Model.address;//联系地址
                        map["aac009"] = ff.Model.familyName;//家庭联系人姓名
                        map["aac010"] = ff.Model.familyContact;//家庭联系人电话
                        map["aae017"] = vm.SelectedPatient.CenterCode;           //经办人统筹区号
                        // The ?. means an unset begin or end date puts null in the map instead of
                        // an eight-character yyyyMMdd string.
                        map["aae030"] = ff.Model.begndate?.ToString("yyyyMMdd");          //业务开始日期
                        map["aae031"] = ff.Model.enddate?.ToString("yyyyMMdd");            //业务结束日期
                        map["ccd200"] = ff.Model.diagCode;            //ccd200
                        map["opsp_flag"] = ff.Model.opspFlag;        //普通/慢病
                        map["mdtrtarea_admvs_cty_empsvrleadrid"] = HisUtils.FindDoctorCardNoById(RenneZa.His.Common.His.his.DoctorIdString);     //医师编码
                        map["mdtrtarea_admvs_cty_reglead_name"] = RenneZa.His.Common.His.his.UserName;     //医师姓名
                        // This key and several below are placed in the map with empty strings
                        // rather than left out.
                        map["crteempsvrlead_certno"] = "";     //发放队伍负责人社会保障号
                        map["crteempsvrlead_name"] = "";     //发放队伍负责人
                        map["mdtrtarea_admvs_cty_label"] = RenneZa.His.Common.His.his.PointOrgCode;     //医疗机构代码
                        map["mdtrtarea_admvs_cty_name"] = RenneZa.His.Common.His.his.PointOrgName;     //医疗机构名称
                        map["mdtrtarea_guange"] = "";
                        map["mdtrtarea_admvs_idpe"] = "";     //医师执业身份
                        map["mdtrtarea_admvs_xian_empsvrleadrid"] = "";     //医师编码
                        map["mdtrtarea_admvs_xian_reglead_name"] = "";     //医师姓名
                        map["memo"] = ff.Model.memo;                                //备注
                        // The crter_* and opter_* keys carry the same user, both through the
                        // job-number lookup, whereas the mdtrtarea doctor key above uses the
                        // card-number lookup on the same doctor id.
                        map["crter_id"] = HisUtils.FindJobNumberById(RenneZa.His.Common.His.his.DoctorIdString);                  //医师编码
                        map["crter_name"] = RenneZa.His.Common.His.his.UserName;                  //医师姓名
                        map["crte_optins_no"] = RenneZa.His.Common.His.his.PointOrgCode;                  //医疗机构代码
                        map["opter_id"] = HisUtils.FindJobNumberById(RenneZa.His.Common.His.his.DoctorIdString);                  //医师编码
                        map["opter_name"] = RenneZa.His.Common.His.his.UserName;                  //医师姓名
                        map["optins_no"] = RenneZa.His.Common.His.his.PointOrgCode;                  //医疗机构代码
                        // Each image file is read whole and Base64-encoded in ImagePaths order; a
                        // path that cannot be read throws, the outer catch wraps it, and nothing
                        // is sent.
                        var images = new List<String>();
                        foreach (var img in ff.Model.ImagePaths)
                        {
                            String base64 = Convert.ToBase64String(File.ReadAllBytes(img.ImagePath));
                            images.Add(base64);
                        }
                        map["base64_jksgcbl"] = images;
                        // The field map is nested under a single data key, the request shape every
                        // call in this class uses.
                        var requestMap = new Dictionary<String, Object>();
                        requestMap["data"] = map;
                        YBException ex = null;
                        String responseString = null;
                        String url = LocalOrgWorkInfo.CommunityHdr310Url;
                        // Unlike the other calls here, this one passes the patient's CenterCode;
                        // CallService reports failure by returning a YBException and fills
                        // responseString by ref.
                        ex = CallService(Owner.context, url, GuiZhouHelper.ORG_XZDJ, requestMap, ref responseString, vm.SelectedPatient.CenterCode, false, "", false);


                        if (ex != null)
                        {
                            throw ex;
                        }
                        // The registration reply is not parsed; reaching this alert only means
                        // CallService returned no exception.
                        WdWinUtils.Alert(StringTable.StringLookup.Lookup(427774), StringTable.StringLookup.Lookup(121846));
                    }
                    else if (LocalOrgWorkInfo.QuerySearch.Equals(op))
                    {
                        // The query is two calls in order: this first request sends the
                        // organisation and AreaCode. Only its failure matters, since its response
                        // is not read before responseString is reset for the second call.
                        var orgMap = new Dictionary<String, Object>();
                        orgMap[StringTable.StringLookup.Lookup(214654)] = RenneZa.His.Common.His.his.PointOrgCode;//医疗机构代码
                        orgMap[StringTable.StringLookup.Lookup(398990)] = RenneZa.His.Common.His.his.PointOrgName;//医疗机构名称
                        orgMap[StringTable.StringLookup.Lookup(428882)] = AreaCode;
                        orgMap[StringTable.StringLookup.Lookup(428906)] = "";
                        var orgRequestMap = new Dictionary<String, Object>();
                        orgRequestMap["data"] = orgMap;
                        YBException ex = null;
                        String responseString = null;
                        String url = StringTable.StringLookup.Lookup(428922);

                        ex = CallService(Owner.context, url, StringTable.StringLookup.Lookup(428938), orgRequestMap, ref responseString, "", false, "", false);

                        if (ex != null)
                        {
                            throw ex;
                        }

                        // The second request sends the page number and page size as strings taken
                        // from string table entries.
                        var map = new Dictionary<String, Object>();
                        map["page_num"] = StringTable.StringLookup.Lookup(804);//查询页数
                        map["page_size"] = StringTable.StringLookup.Lookup(128124);//每页数量
                        var requestMap = new Dictionary<String, Object>();
                        requestMap["data"] = map;
                        ex = null;
                        responseString = null;
                        url = LocalOrgWorkInfo.OrgQueryOrgListUrl;

                        ex = CallService(Owner.context, url, StringTable.StringLookup.Lookup(428978), requestMap, ref responseString, "", false, "", false);

                        if (ex != null)
                        {
                            throw ex;
                        }

                        // 解析返回数据
                        var root = (JObject)JsonConvert.DeserializeObject(responseString);
                        // The reply is expected to be a JSON object whose data object holds a data
                        // array and a redealworkno string; a missing data object leaves output
                        // null, so the next line throws and the outer catch wraps the error.
                        var output = (JObject)root["data"];
                        // The array replaces vm.CXZJ_data wholesale; the update branch later reads
                        // aab001 and aac002 from vm.SelectedCXZJ, so the rows it uses must carry
                        // those keys.
                        vm.CXZJ_data = output.Value<JArray>("data");
                        ((FragmentViewModel)CardReadFragment.Model).ShowSuccessMsg(StringTable.StringLookup.Lookup(428442) + output.Value<String>("redealworkno") + StringTable.StringLookup.Lookup(428458));
                    }
                    else if (LocalOrgWorkInfo.UpdateUser.Equals(op))
                    {
                        // Update acts on one selected row; with none selected a warning is shown
                        // and no request is sent.
                        if (vm.SelectedCXZJ == null)
                        {
                            CardReadFragment.Model.ShowErrorMsg($"请选择已经认证的数据进行数据编辑！", IconType.Warning);
                            return;
                        }
                        var map = new Dictionary<String, Object>();
                        map["aab001"] = vm.SelectedCXZJ.Value<String>("aab001");
                        map["aac002"] = vm.SelectedCXZJ.Value<String>("aac002");
                        // AreaCode goes under the same looked-up key that carried the organisation
                        // code in the query's first request.
                        map[StringTable.StringLookup.Lookup(214654)] = AreaCode;
                        map["opter_id"] = HisUtils.FindJobNumberById(RenneZa.His.Common.His.his.DoctorIdString, RenneZa.His.Common.His.his.DoctorIdString);//医师编码
                        map["opter_name"] = RenneZa.His.Common.His.his.UserName;//医师姓名
                        var requestMap = new Dictionary<String, Object>();
                        requestMap["data"] = map;
                        YBException ex = null;
                        String responseString = null;
                        String url = StringTable.StringLookup.Lookup(429008);

                        // Success is shown only by the absence of an exception; no alert or
                        // message follows this call.
                        ex = CallService(Owner.context, url, StringTable.StringLookup.Lookup(429024), requestMap, ref responseString, "", false, "", false);

                        if (ex != null)
                        {
                            throw ex;
                        }
                    }
                }
                catch (YBException)
                {
                    // A YBException, including those returned by CallService and rethrown above,
                    // passes up unchanged so its own context is kept.
                    throw;
                }
                catch (Exception e)
                {
                    //保存异常
                    Owner.context.Exception = e;
                    // Any other failure (file read, JSON parse, missing photo) is recorded on the
                    // shared Owner.context before being wrapped, so callers need to catch only
                    // YBException.
                    throw new YBException(e.Message, Owner.context);
                }
            }

            /// <summary>
            /// 医疗救助对象认定登记、查询、撤销失败重处理
            /// </summary>
            /// <param name="vm"></param>
            /// <param name="op"></param>
            /// <exception cref="YBException"></exception>
            internal void ProcessGz7205Operation(GzOrgReadCardFgmVM vm, String op)
            {
                try
                {
                    // 医疗救助对象认定登记
                    #region 医疗救助对象认定登记
                    if (LocalOrgWorkInfo.QueryPatientInfoSearch.Equals(op))
                    {
                        // The dialog is created without a patient; every registration field below
                        // comes from its model rather than from the view model.
                        var ff = new EditGzOrgGZ7205();
                        FragmentDialogWindow ffd = new FragmentDialogWindow(ff);
                        bool? result = ffd.ShowDialog();
                        if (result != true)
                        {
                            return;

                        }
                        #region 证件照
                        // The first three attachments are required and must exist on disk when the
                        // dialog closes; the fourth is optional.
                        if (string.IsNullOrEmpty(ff.Model.file1) || !File.Exists(ff.Model.file1))
                        {
                            throw new Exception("请先上传【委托证】");
                        }

                        if (string.IsNullOrEmpty(ff.Model.file2) || !File.Exists(ff.Model.file2))
                        {
                            throw new Exception("请先上传【住院证】");
                        }
                        if (string.IsNullOrEmpty(ff.Model.file3) || !File.Exists(ff.Model.file3))
                        {
                            throw new Exception("请先上传【住院证】");
                        }

                        #endregion
                        // Dates use the same nullable yyyyMMdd formatting as the other
                        // registration, so an empty date is sent as null.
                        var map = new Dictionary<String, Object>();
                        map["appr_begntime"] = ff.Model.begnDate?.ToString("yyyyMMdd");//开始日期
                        map["appr_endtime"] = ff.Model.endDate?.ToString("yyyyMMdd");//结束日期
                        map["memo"] = ff.Model.memo;//备注
                        map["entrusted_name"] = ff.Model.entrustedName;
                        map["entrusted_certno"] = ff.Model.entrustedCertno;
                        map["entrusted_cert_type"] = ff.Model.entrustedCertType;
                        map["crter_id"] = ff.Model.crterId;
                        map["crter_name"] = ff.Model.crterName;
                        map["bind_rlts"] = ff.Model.bindRlts;
                        map["entrust_name"] = ff.Model.entrustName;
                        map["entrust_certno"] = ff.Model.entrustCertno;
                        map["entrust_cert_type"] = ff.Model.entrustCertType;
                        map["crte_optins_no"] = ff.Model.crteOptinsNo;
                        map["opter_id"] = ff.Model.opterId;
                        map["opter_name"] = ff.Model.opterName;
                        map["optins_no"] = ff.Model.optinsNo;

                        map["tel"] = ff.Model.tel;
                        // 图片类表信息
                        var files = new String[] { ff.Model.file1, ff.Model.file2 ,ff.Model.file3, ff.Model.file4 };
                        // dataSheetNames is matched to attachments by position through sheetIndex,
                        // not by the index of the path in files.
                        var dataSheetNames = new String[] { "HZSPBGGFYZMS", StringTable.StringLookup.Lookup(429150), StringTable.StringLookup.Lookup(429172), "BAOGAOSHENPI" };
                        var fileList = new List<Dictionary<String,Object>>();
                        // sheetIndex counts only files that pass the check below and picks both
                        // the sheet name and the 1-based group. The first three files were already
                        // required to exist, so they get groups 1, 2 and 3, and file4, when
                        // present, gets index 3 and group 4.
                        Int32 sheetIndex = 0;
                        foreach (var img in files)
                        {
                            // Blank or missing paths are skipped without error; given the checks
                            // above, only file4 can be skipped here.
                            if (!String.IsNullOrWhiteSpace(img) && File.Exists(img))
                            {

                                String base64 = Convert.ToBase64String(File.ReadAllBytes(img));
                                var fileMap = new Dictionary<String, Object>();

                                fileMap["dataSheetName"] = dataSheetNames[sheetIndex];
                                fileMap["pdfFile"] = base64;
                                fileMap["group"] = sheetIndex + 1;
                                sheetIndex = sheetIndex + 1;
                                fileList.Add(fileMap);
                            }

                        }

                        // datasheetList holds one map per attached file, each with its sheet name,
                        // Base64 content and group number.
                        map["datasheetList"] = fileList;

                        var requestMap = new Dictionary<String, Object>();
                        requestMap["data"] = map;
                        YBException ex = null;
                        String responseString = null;
                        String url = StringTable.StringLookup.Lookup(429238);

                        // This call passes an empty center code, as do the query and reprocess
                        // calls below.
                        ex = CallService(Owner.context, url, GuiZhouHelper.ORG_GZ7205, requestMap, ref responseString, "", false, "", false);


                        if (ex != null)
                        {
                            throw ex;
                        }
                        WdWinUtils.Alert(StringTable.StringLookup.Lookup(427774), StringTable.StringLookup.Lookup(121846));
                    }
                    else if (LocalOrgWorkInfo.QuerySearch.Equals(op))
                    {
                        // The request always asks for page 1 with a size of 10, sent as integers,
                        // unlike the string paging values of the other query.
                        var map = new Dictionary<String, Object>();
                        map["page_num"] = 1;//查询页数
                        map["page_size"] = 10;//每页数量
                        // Search filters come straight from the view model; an unset end date is
                        // sent as null.
                        map["entrust_cert_type"] = vm.EntrustCertType;
                        map["entrust_certno"] = vm.EntrustCertno;
                        map["entrust_name"] = vm.entrustName;
                        map["appr_endtime"] = vm.endDate?.ToString("yyyyMMdd");//结束日期
                        var requestMap = new Dictionary<String, Object>();
                        requestMap["data"] = map;
                        YBException ex = null;
                        String responseString = null;
                        String url = StringTable.StringLookup.Lookup(429274);

                        ex = CallService(Owner.context, url, GuiZhouHelper.ORG_GZ7204, requestMap, ref responseString, "", false, "", false);

                        if (ex != null)
                        {
                            throw ex;
                        }

                        // 解析返回数据
                        var root = (JObject)JsonConvert.DeserializeObject(responseString);
                        // Parsing follows the same data.data and data.redealworkno shape as the
                        // other query, and the array replaces vm.GZ7204Data.
                        var output = (JObject)root["data"];
                        vm.GZ7204Data = output.Value<JArray>("data");
                        ((FragmentViewModel)CardReadFragment.Model).ShowSuccessMsg(StringTable.StringLookup.Lookup(428442) + output.Value<String>("redealworkno") + StringTable.StringLookup.Lookup(428458));
                    }
                    else if (LocalOrgWorkInfo.UpdateUser.Equals(op))
                    {
                        // Reprocessing needs a row selected from the query results; without one a
                        // warning appears and nothing is sent.
                        if (vm.SelectedGZ7204 == null)
                        {
                            CardReadFragment.Model.ShowErrorMsg($"请选择已经认证的数据进行数据编辑！", IconType.Warning);
                            return;
                        }
                        // 取过来的数据保存待送注册信息接口中
                        var map = new Dictionary<String, Object>();
                        // Only the row's registration serial number is sent, read as a string from
                        // the selected JSON row.
                        map["hzsp_appry_rgsno"] = vm.SelectedGZ7204.Value<String>("hzsp_appry_rgsno");//已保存的认证申请登记流水号

                        var requestMap = new Dictionary<String, Object>();
                        requestMap["data"] = map;
                        YBException ex = null;
                        String responseString = null;
                        String url = StringTable.StringLookup.Lookup(429310);

                        ex = CallService(Owner.context, url, GuiZhouHelper.ORG_GZ7204REDEAL, requestMap, ref responseString, "", false, "", false);

                        if (ex != null)
                        {
                            throw ex;
                        }
                        // Unlike the other success alerts, this message is a literal string rather
                        // than a string table lookup.
                        WdWinUtils.Alert("【撤销失败重处理】办理成功！", StringTable.StringLookup.Lookup(121846));
                    }
                    #endregion
                }
                catch (YBException)
                {
                    // Same handling as the first method: a YBException passes up as is.
                    throw;
                }
                catch (Exception e)
                {
                    //保存异常
                    Owner.context.Exception = e;
                    // Other errors, such as a missing attachment or unreadable file, are stored on
                    // Owner.context and wrapped with their message.
                    throw new YBException(e.Message, Owner.context);
                }
            }
        }

        private sealed partial class ReadCardClosure
        {
            /// <summary>
            /// Holds the card-read view model as a plain public field, so whatever sets it and
            /// whatever reads it share the same instance.
            /// </summary>
            public GzOrgReadCardFgmVM ViewModel;
        }
    }
}
