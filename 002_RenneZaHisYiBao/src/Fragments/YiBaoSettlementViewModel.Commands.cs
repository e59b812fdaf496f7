using System;
using System.Linq;
using System.Windows;
using RenneZa.His.YiBao.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2;
using RenneZa.Common.Controls;
using RenneZa.Controls.Excel;
using RenneZa.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments {
    using His = RenneZa.His.Common.His;
    public partial class YiBaoSettlementViewModel : ModalViewModel {

        public decimal FundPaymentTotal {
            get => GetDecimal(); set => SetValue(value);
        }
        public decimal BigPay {
            get => GetDecimal(); set => SetValue(value);
        }
        public decimal CivilServantPaymentTotal {
            get => GetDecimal(); set => SetValue(value);
        }
        public decimal AccountPaymentTotal {
            get => GetDecimal(); set => SetValue(value);
        }
        public int Count {
            get => GetInt(); set => SetValue(value);
        }
        public string JingBanJiGou {
            get => GetString(); set => SetValue(value);
        }
        public string DuiZhangJieGuo {
            get => GetString(); set => SetValue(value);
        }
        public string JieGuoShuoMing {
            get => GetString(); set => SetValue(value);
        }
        public int MainTabIndex {
            get => GetInt(); set => SetValue(value);
        }
        public bool QingSuanEnabled {
            get => GetBool(); set => SetValue(value);
        }
        /// <summary>
        /// Holds the keys of clearing types whose names contain 总额预算, 总额结算 or 人工服务, each followed
        /// by ";". For example, keys 05 and 07 give "05;07;". Init appends to this value without
        /// clearing it first.
        /// </summary>
        public string tjStr {
            get => GetString(); set => SetValue(value);
        }

#if false // repeat: Init0 is built from YiBaoSettlementViewModel.Init.cs
        /// <summary>
        /// Sets up the choice lists in order: the area list from the configured insurance type,
        /// then the insurance types for classification "1", then the clearing types. Only after
        /// that does it run the first search.
        /// </summary>
        public async void Init() {

            YBTypeChange(((YiBaoSettingModel)His.his.Setting).YBType.ToString());

            YBClassifyTypeChange("1");

            Dictionary<string, string> QingSuanTypeList = YBService.NewStatic(1).GetDictByCode("VALID_YLLBDM=1");

            Dictionary<object, object> QingSuanTypeListTemp = new Dictionary<object, object>();
            // Each entry is added and then removed again if its name matches. The map keeps every
            // type except 误工补偿 and the three kinds that are recorded in tjStr.
            foreach (var item in QingSuanTypeList) {
                QingSuanTypeListTemp[item.Key] = item.Value;
                if (item.Value.Contains("误工补偿")) {
                    QingSuanTypeListTemp.Remove(item.Key);
                } else if (item.Value.Contains("总额预算") || item.Value.Contains("总额结算") || item.Value.Contains("人工服务")  ) {
                    QingSuanTypeListTemp.Remove(item.Key);
                    tjStr += item.Key + ";";
                }
            }

            QingSuanTypeMap = QingSuanTypeListTemp;

            this.QingSuanType = QingSuanTypeList.FirstOrDefault().Key.ToString();

            // This map labels the clearing type in export titles. It is looked up by a record's
            // ClrType.
            QingSuanTypeMapDvg = YBService.NewStatic(int.Parse(YBType)).GetDictByCode("QingSuanType").ToDictionary(kv => (object)kv.Key, kv => (object)kv.Value);

            SelQingSanRecItem = null;

            this.MainTabIndex = 0;


            // MainTabIndex was just set to 0, so this first search loads settlement data, which
            // does not read ClrNumber.
            this.OnSearchCommand(null);

            this.Fragment.ViewModel.ClrNumber = "";

        }
#endif

        private async void OnSearchCommand(object obj) {

            // Tab 0 fetches settlement data from the insurance interface. Any other tab reads
            // stored clearing records through the API server.
            if (this.MainTabIndex == 0) {
                await this.Search();
            } else {
                this.GetList();
            }

        }

#if false // another version: lists records through an entity-query helper and an interface call (GetYbQingSuanRecord) that stand nowhere; the program lists them through GetList (.9) and searches settlements through Search
        private async void LoadQingSuanData() {
            
            try {

                IList<YbQingSuanRecord> datas = null;
                await Task.Run(() => {
                    // With no clearing number, only the current user's unconfirmed records
                    // (ClrState false) are listed. With a number, records in any state that match
                    // it are listed, still limited to the current user.
                    if (string.IsNullOrEmpty(ClrNumber)) {
                        datas = Fragment.YbQingSuanRecordQuery.Execute(x => x.Conditions.Clear().Add(YbQingSuanRecord._.IsDel == false)
                                                                                   .Combine(YbQingSuanRecord._.ClrState == false)
                                                                                   .Combine(YbQingSuanRecord._.ClrBackPersonNumber == His.his.Current.PersonNumber)
                                                                                   .OrderByDescending(YbQingSuanRecord._.Id)
                                                                                   );

                    } else {

                        datas = Fragment.YbQingSuanRecordQuery.Execute(x => x.Conditions.Clear().Add(YbQingSuanRecord._.IsDel == false)
                                                                                   .Combine(YbQingSuanRecord._.ClrBackPersonNumber == His.his.Current.PersonNumber)
                                                                                   .Combine(YbQingSuanRecord._.ClrNumber == ClrNumber)
                                                                                   .OrderByDescending(YbQingSuanRecord._.Id)
                                                                                   );

                    }

                });

                // After the await, execution continues on the WPF UI thread, so setting bound
                // properties here is allowed.
                base.Source = datas;

                Count = datas.Count;

                // An empty result leaves the previous SelQingSanRecItem and detail list unchanged.
                if (Count > 0) {

                    SelQingSanRecItem = datas.First();

                    LoadQingSuanDetail(SelQingSanRecItem);

                }

            } catch (Exception e) {
                WdWinUtils.Alert(e.Message, "错误提示");
            }
        }
        private async void LoadJieSuanData() {


            try {

                dynamic ds = null;

                await Task.Run(() => {
                    ds = YBService.New(int.Parse(YBType)).Interface.GetYbQingSuanRecord();

                });

                var datas = CommonUtils.StrConvertToModelL<YbQingSuanModel>(ds.data);


                base.Source = datas;

                Count = datas.Count;

                if (Count > 0) {

                    SelQingSanRecItem = datas.First();

                    LoadQingSuanDetail(SelQingSanRecItem);

                }

            } catch (Exception e) {
                WdWinUtils.Alert(e.Message, "错误提示");
            }


        }
#endif

#if false // another version: confirms through insurer plug-ins 2 and 31, a settings model with an event bus, Growl and an entity-save command that stand nowhere; the program clears through BtSave
        private async void OnQingSuanCommand( object obj ) {

            try {

                YBService YBInterface;
                YbQingSuanRecord insertRecord;

                Log4Neter.Info( "  我要进行清算了  " );

                // Blocks clearing for a 残 case of type 01 or 03 that has no archive number. If
                // nothing is selected, the access throws and the outer catch shows the message.
                if (string.IsNullOrEmpty(SelQingSanRecItem.ClrDicomNo) 
                   && SelQingSanRecItem.ClrCase == "残"    
                   && (SelQingSanRecItem.ClrType == "01" 
                   || SelQingSanRecItem.ClrType == "03")) {
                    WdWinUtils.Alert("伤残军警人员没有上传档案号无法进行住院结算", "提示!");
                    return ;
                }

                YiBaoSettingModel YbSetting = (YiBaoSettingModel)His.his.Setting;
                // Writes the chosen type back into the shared setting. The change persists after
                // this dialog closes.
                YbSetting.YBType = int.Parse(YBType);

          

                YBInterface = YBService.New(YbSetting.YBType);

                // Type 31 first needs a confirmation for the current mdtrtId. A non-zero code
                // stops here. Otherwise type 31 continues through the general confirmation below.
                if(  YbSetting.YBType == 31 ) {
                    string resultTmp = ((TianQueYBInterface)YBInterface.Interface).GNYbtlQueRenClr(((YiBaoSettingModel)His.his.Setting).mdtrtId);
                    dynamic objTmp = CommonUtils.RenneZa_Dyn(resultTmp);
                    if (objTmp.code != 0) {
                        WdWinUtils.Alert( objTmp.message, "提示!");
                        return;
                    }
                }

                if (YbSetting.YBType == 2) {

                    // The work runs in the callback after this method has already returned, so the
                    // outer catch cannot see its exceptions. That is why the callback has its own
                    // try.
                    Growl.AskGlobal("提示确认清算类型", (confirmed) => {

                        if (confirmed) {

                            try {

                                dynamic result = ((ZhuJiangBXYBInterface)YBInterface.Interface).YbtlQueRenClr();

                                if (!(result is null)) {
                                    // "0" in Item1 means the agency accepted. Any other code shows
                                    // Item2 as the reason.
                                    if (result.Item1 == "0") {

                                        // The new row copies the selected record's amounts and
                                        // uses its clearing number as ClrCheckCode.
                                        insertRecord = new YbQingSuanRecord {
                                            HosSetId = YbSetting.HosSetId,
                                            ClrState = false,
                                            IsDel = false,
                                            ClrPersonNumber = His.his.UserInfo.PersonnelNumber,
                                            ClrPerson = His.his.UserInfo.PersonnelName,
                                            ClrDate = DateTime.Now,
                                            ClrAmount = SelQingSanRecItem.Sum,
                                            ClrSumPersonal = SelQingSanRecItem.ClrSumPersonal,
                                            ClrInsureAmount = SelQingSanRecItem.ClrInsureAmount,
                                            State = "已清算",
                                            ClrDetailNum = SelQingSanRecItem.ClrDetailNum,
                                            ClrCheckCode = SelQingSanRecItem.ClrNumber,
                                            QingSuanType = QingSuanType
                                        };

                                        SelQingSanRecItem.ClrCheckCode = SelQingSanRecItem.ClrNumber;
                                        SelQingSanRecItem.State = "已清算";
                                        SelQingSanRecItem.ClrState = true;

                                        // For classification "1" with a clearing type other than
                                        // "01", the bound InsureType itself is remapped: 310
                                        // becomes 3300, and 340 or 390 becomes 3999. Any other
                                        // value is kept.
                                        if (YBClassifyType == "1" && QingSuanType != "01") {
                                            if (InsureType == "310")
                                                InsureType = "3300";
                                            else if (InsureType == "340" || InsureType == "390")
                                                InsureType = "3999";

                                            SelQingSanRecItem.ClrInsureType = InsureType;
                                        }

                                        // The selected record is saved first and the new row
                                        // second. Both run only after the agency has confirmed.
                                        Fragment.YbQingSuanRecordSave.Execute(SelQingSanRecItem);

                                        Fragment.YbQingSuanRecordSave.Execut2(insertRecord);

                                        // The event carries the record's clearing number, the view
                                        // model's ClrNumber and the agency code.
                                        QingSuanClrEvent clr = new QingSuanClrEvent(SelQingSanRecItem.ClrNumber, ClrNumber, result.Item1);
                                        YbSetting.Events.Publish(clr);

                                        Messager?.Success("清算成功!");

                                        // DialogResult is set before CloseCommand so it is already
                                        // in place when the dialog closes.
                                        base.DialogResult = new Tuple<YbQingSuanRecord, string, string, dynamic>(null, null, null, null);

                                        CloseCommand.Execute(null);

                                    } else {
                                        WdWinUtils.Alert("清算失败!" + result.Item2, "错误提示");
                                    }
                                } else {
                                    WdWinUtils.Alert("未知原因,清算失败！", "错误提示");
                                    return;
                                }

                            } catch (Exception e) {
                                WdWinUtils.Alert(e.Message + e.StackTrace, "错误提示");
                                return;
                            }

                        }

                    }, "清算", "重空", "取消");




                } else {

                    // Every type except 2 confirms without a prompt, and this call runs on the UI
                    // thread.
                    dynamic result = YBInterface.Interface.YbtlQueRenClr();

                    if (!(result is null)) {
                        if (result.Item1 == "0") {
                            // In this branch HosSetId comes from CurrentYb, not from the setting
                            // as in the type 2 branch.
                            insertRecord = new YbQingSuanRecord {
                                HosSetId = this.CurrentYb.HosSetId,
                                ClrState = false,
                                IsDel = false,
                                ClrPersonNumber = His.his.UserInfo.PersonnelNumber,
                                ClrPerson = His.his.UserInfo.PersonnelName,
                                ClrDate = DateTime.Now,
                                ClrAmount = SelQingSanRecItem.Sum,
                                ClrSumPersonal = SelQingSanRecItem.ClrSumPersonal,
                                ClrInsureAmount = SelQingSanRecItem.ClrInsureAmount,
                                State = "已清算",
                                ClrDetailNum = SelQingSanRecItem.ClrDetailNum,
                                ClrCheckCode = SelQingSanRecItem.ClrNumber,
                                QingSuanType = this.QingSuanType
                            };

                            SelQingSanRecItem.ClrCheckCode= SelQingSanRecItem.ClrNumber;
                            SelQingSanRecItem.State = "已清算";
                            SelQingSanRecItem.ClrState = true;

                            if (YBClassifyType == "1" && QingSuanType != "01") {
                                if (InsureType == "310")
                                    InsureType = "3300";
                                else if (InsureType == "340" || InsureType == "390")
                                    InsureType = "3999";

                                SelQingSanRecItem.ClrInsureType = InsureType;
                            }

                            Fragment.YbQingSuanRecordSave.Execute(SelQingSanRecItem);
                            Fragment.YbQingSuanRecordSave.Execut2(insertRecord);

                            QingSuanClrEvent clr = new QingSuanClrEvent(SelQingSanRecItem.ClrNumber, ClrNumber, result.Item1);
                            YbSetting.Events.Publish(clr);

                            Messager?.Success("清算成功!");

                            base.DialogResult = new Tuple<YbQingSuanRecord, string, string, dynamic>(null, null, null, null);
                            CloseCommand.Execute(null);

                        } else {
                            WdWinUtils.Alert( "清算失败!" + result.Item2, "错误提示");
                            return;
                        }
                    } else {
                        WdWinUtils.Alert("未知原因,清算失败！", "错误提示");
                        return;
                    }
                }

            } catch (Exception e) {
                WdWinUtils.Alert(e.Message, "错误提示");
            }

        }
#endif

        // The clearing button submits the searched settlements to the insurance centre and stores the record (BtSave).
        private void OnQingSuanCommand(object obj) {
            BtSave();
        }


#if false // another version: cancels through a confirmation bus (Growl), a settings model with an event bus and an entity-save command that stand nowhere; the program cancels through QingSuanSingleUndo (.10)
        private async void OnQingSuanUndoCommand(object obj) {

            try {

                YBService YBInterface;

                YiBaoSettingModel YbSetting = (YiBaoSettingModel)His.his.Setting;
                YbSetting.YBType = int.Parse(YBType);

                YBInterface = YBService.New(YbSetting.YBType);

                Growl.AskGlobal("提示确撤销清算", (confirmed) => {

                    if (confirmed) {
                      try {


                        // When the cancellation succeeds, it writes the same record updates and
                        // event as a confirmation does.
                        dynamic result = YBInterface.Interface.CancelTlClr();

                        if (!(result is null)) {
                            if (result.Item1 == "0") {
                                YbQingSuanRecord insertRecord;

                                insertRecord = new YbQingSuanRecord {
                                    HosSetId = this.CurrentYb.HosSetId,
                                    ClrState = false,
                                    IsDel = false,
                                    ClrPersonNumber = His.his.UserInfo.PersonnelNumber,
                                    ClrPerson = His.his.UserInfo.PersonnelName,
                                    ClrDate = DateTime.Now,
                                    ClrAmount = SelQingSanRecItem.Sum,
                                    ClrSumPersonal = SelQingSanRecItem.ClrSumPersonal,
                                    ClrInsureAmount = SelQingSanRecItem.ClrInsureAmount,
                                    State = "已清算",
                                    ClrDetailNum = SelQingSanRecItem.ClrDetailNum,
                                    ClrCheckCode = SelQingSanRecItem.ClrNumber,
                                    QingSuanType = QingSuanType
                                };

                                SelQingSanRecItem.ClrCheckCode = SelQingSanRecItem.ClrNumber;
                                SelQingSanRecItem.State = "已清算";
                                SelQingSanRecItem.ClrState = true;

                                if (YBClassifyType == "1" && QingSuanType != "01") {
                                    if (InsureType == "310")
                                        InsureType = "3300";
                                    else if (InsureType == "340" || InsureType == "390")
                                        InsureType = "3999";

                                    SelQingSanRecItem.ClrInsureType = InsureType;
                                }

                                Fragment.YbQingSuanRecordSave.Execute(SelQingSanRecItem);
                                Fragment.YbQingSuanRecordSave.Execut2(insertRecord);

                                QingSuanClrEvent clr = new QingSuanClrEvent(SelQingSanRecItem.ClrNumber, ClrNumber, result.Item1);
                                YbSetting.Events.Publish(clr);

                                Messager?.Success("清算成功!");

                                base.DialogResult = new Tuple<YbQingSuanRecord, string, string, dynamic>(null, null, null, null);
                                CloseCommand.Execute(null);

                            } else {
                                WdWinUtils.Alert("清算失败!" + result.Item2, "错误提示");
                            }
                        } else {
                            WdWinUtils.Alert("未知原因,清算失败！", "错误提示");
                            return;
                        }

                      } catch (Exception e) {
                          WdWinUtils.Alert(e.Message, "错误提示");
                          return;
                      }

                    }

                });




            } catch (Exception e) {
                WdWinUtils.Alert(e.Message, "错误提示");
            }

        }
#endif

        // The undo button cancels the selected clearing with the insurance centre and then in the program (.10).
        private void OnQingSuanUndoCommand(object obj) {
            QingSuanSingleUndo();
        }

        private void OnQingSuanPrintCommand(object obj) {

            // Printing needs a selected record. Its fields are copied into the print request.
            if (this.SelQingSanRecItem is null) {
                this.ShowErrorMsg("请选择数据!", IconType.Error);
                return;
            }

            try {

                YBQingSuanResult Result = new YBQingSuanResult();
                Result.ClrNumber = this.SelQingSanRecItem.ClrNumber;
                Result.ClrYbSerialNumber = this.SelQingSanRecItem.ClrYbSerialNumber;
                Result.YBHospitalCode = His.his.YBHospitalCode;
                Result.ClrApplyUserName = this.SelQingSanRecItem.ClrApplyUserName;
                Result.ClrApplyDate = this.SelQingSanRecItem.ClrApplyDate;
                Result.InsureType = this.SelQingSanRecItem.ClrInsureType;
                Result.AreaClassify = this.SelQingSanRecItem.AreaClassify.ToString();
                Result.QingSuanType = this.SelQingSanRecItem.ClrType;

                YBService YBInterface = YBService.New(int.Parse(this.YBType), true);
                YBInterface.Interface.YBQingSuanPrint(Result);

            }catch( Exception e) {
                WdWinUtils.Alert( e.Message ,"错误提示");
            }
        }
    

        private void OnQingSuanExportCommand(object obj) {

            try {
                if (this.SelQingSanRecItem is null) {
                    Messager?.Error("请选择要导出的清算记录!");
                    return;
                }

                // Export needs detail rows for the selection, which LoadQingSuanDetail fills.
                if (QingSuanDetailList is null || QingSuanDetailList.Count == 0) {
                    Messager?.Error("请选择要导出的数据!");
                    return;
                }

                base.Loading.Show("正在导出 ... ");

                if (this.Fragment != null) {
                    // The title is the clearing number in brackets followed by the type name. For
                    // example, number A1 and name X give "[A1]X". A null ClrType is looked up as
                    // "". A key missing from the map throws KeyNotFoundException, which the catch
                    // reports.
                    ExcelExport.ExportExcel(this.Fragment, this.Fragment?.dgvQingSuanDetai, "[" + SelQingSanRecItem.ClrNumber + "]" + QingSuanTypeMapDvg[SelQingSanRecItem.ClrType ?? ""],false);
                }
            }catch( Exception e) {
                WdWinUtils.Alert(e.Message, "错误提示");
            } finally {
                // Hide also runs after the early returns above, which happen before Show.
                this.Loading.Hide();
            }

        }
        /// <summary>
        /// The argument must parse as an int. An empty area list makes First throw.
        /// </summary>
        private void YBTypeChange(string yllb) {

            Dictionary<string, string> YbClassifyMapList = YBService.NewStatic(int.Parse(yllb)).GetDictByCode("VALID_AREA_ATTR");

            Dictionary<dynamic, dynamic> YbClassifyMapListTemp = new Dictionary<dynamic, dynamic>();
            foreach (var item in YbClassifyMapList) {
                YbClassifyMapListTemp[item.Key] = item.Value;
            }

            YBClassifyMap = YbClassifyMapListTemp;
            YBClassifyType = YbClassifyMapList.First().Key.ToString();
        }

        private void YBClassifyTypeChange(string classifyCcode) {

            // The dictionary code is built from the classification. For example, "1" reads
            // "VALID_INSURETYPE_1".
            Dictionary<string, string> InsureTypeList = YBService.NewStatic(int.Parse(YBType)).GetDictByCode("VALID_INSURETYPE_" + classifyCcode);


            Dictionary<dynamic, dynamic> InsureTypeListTemp = new Dictionary<dynamic, dynamic>();
            foreach (var item in InsureTypeList) {
                InsureTypeListTemp[item.Key] = item.Value;
            }

            InsureTypeMap = InsureTypeListTemp;
            // Replacing the list also resets the selection to its first key. An empty list throws.
            this.InsureType = InsureTypeList.First().Key.ToString();

        }

        private void ChangeInsureType(bool value) {

            // true selects the INSURE_TYPE_CMPT_011 list, and false selects the plain INSURE_TYPE
            // list.
            Dictionary<string, string> InsureTypeList = YBService.NewStatic(int.Parse(YBType)).GetDictByCode(value ? "INSURE_TYPE_CMPT_011" : "INSURE_TYPE");

            Dictionary<dynamic, dynamic> InsureTypeListTemp = new Dictionary<dynamic, dynamic>();
            foreach (var item in InsureTypeList) {
                InsureTypeListTemp[item.Key] = item.Value;
            }

            InsureTypeMap = InsureTypeListTemp;
            this.InsureType = InsureTypeList.First().Key.ToString();

        }

        private void InsureTypeChange(string insureType) {


            // Hospitals whose code starts with 362228 get clearing types per insurance type. For
            // example, "310" reads "VALID_YLLBDM=310". All others get the fixed INSURE_TYPE_CLR_3
            // list whatever the insurance type is.
            if (His.his.HospitalCode.StartsWith("362228")) {
                Dictionary<dynamic, dynamic> NewQingSuanTypeMap = new Dictionary<dynamic, dynamic>();
                Dictionary<string, string> QingSuanTypeList = YBService.NewStatic(int.Parse(YBType)).GetDictByCode("VALID_YLLBDM=" + insureType);

                foreach (var item in QingSuanTypeList) {
                    NewQingSuanTypeMap[item.Key] = item.Value;
                }

                QingSuanTypeMap = NewQingSuanTypeMap;

                // Changing the insurance type resets the clearing type to the first entry of the
                // new list.
                this.QingSuanType = QingSuanTypeList.First().Key.ToString();

            } else {

                Dictionary<dynamic, dynamic> NewQingSuanTypeMap = new Dictionary<dynamic, dynamic>();
                {
                    Dictionary<string, string> QingSuanTypeList = YBService.NewStatic(int.Parse(YBType)).GetDictByCode("INSURE_TYPE_CLR_3");

                    foreach (var item in QingSuanTypeList) {
                        NewQingSuanTypeMap[item.Key] = item.Value;
                    }

                    QingSuanTypeMap = NewQingSuanTypeMap;
                    this.QingSuanType = QingSuanTypeList.First().Key.ToString();

                }
            }

        }


#if false // another version: details through a query helper (GetQingSuanDetail) and a detail page model (YiBaoQingSuanDetailFgm) that stand nowhere; the selection loads its details through GetDetails (.9)
        private async void LoadQingSuanDetail(YbQingSuanRecord value) {

            try {

                dynamic ds = null;

                // The detail query runs off the UI thread. The list is assigned only after the
                // await returns to the UI thread.
                await Task.Run(() => {

                    ds = GetQingSuanDetail(value);

                });

              var data = CommonUtils.StrConvertToModelL<YiBaoQingSuanDetailFgm.yibaoQingSuanDetail>(ds.data);

                this.QingSuanDetailList = data;

            } catch (Exception e) {
                WdWinUtils.Alert(e.Message ,"错误提示");
            }
        }
#endif
    }
}
