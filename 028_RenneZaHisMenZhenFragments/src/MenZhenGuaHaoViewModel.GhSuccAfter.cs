/*
 * Outpatient registration view-model members that hold bound form state, validate a registration
 * before it is saved and run the follow-up work once the database save has succeeded. After a
 * save, GhSuccAfter pushes add/remove changes to the patient-list notifier, may save insurance
 * settlement data, and then either requests a registration signature through an open-API call or
 * writes an unsigned log record. Editing starts from a grid double-click, which stores the chosen
 * registration in LastMzRegisterInfo and loads it into the shared MenZhenLoadService on the UI
 * thread. GhSuccAfter reads that same field later to drop the old list entry. Validation throws on
 * the first failed rule, so callers get its message instead of a false result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Admin;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.MenZhen.Fragments {
    public partial class MenZhenGuaHaoViewModel : ListViewModel<Object> {

        /// <summary>
        /// Stored and read under the explicit key "CheckObject", unlike the other properties here,
        /// which call SetValue and GetValue without a key.
        /// </summary>
        public Object CheckObject {
            get { return GetValue("CheckObject"); }
            set { SetValue(value, "CheckObject"); }
        }

        public HashSet<string> requiredFeilds {
            set { SetValue(value); }
            get { return (HashSet<string>)GetValue(); }
        }

        public bool IsRvisit {
            set { SetValue(value); }
            get { return GetBool(  ); }
        }
        /// <summary>
        /// 预览状态
        /// </summary>
        public bool IsPreview {
            set { SetValue(value); }
            get { return GetBool( ); }
        }

       

        public DateTime StartTime {
            set { SetValue(value); }
            get { return GetDateTime(); }
        }

        public DateTime EndTime {
            set { SetValue(value); }
            get { return GetDateTime(); }
        }

        public DateTime Csrq {
            // The value is stored before it is checked, so a date that fails validation still
            // stays in the field. It is only checked while "Csrq" is in requiredFeilds. For
            // example, a birth date of tomorrow is not earlier than DateTime.Now and fails the
            // check.
            set {
                SetValue(value);
                if (requiredFeilds.Contains("Csrq")) {
                    Validate(() => value < DateTime.Now, "出生日期应该早于当前时间");
                }
            }
            get { return GetDateTime(); }
        }

        /// <summary>
        /// 操作员
        /// </summary>
        public List<Object> Czy {
            set { SetValue(value); }
            get { return (List<Object>)GetValue(); }
        }
        /// <summary>
        /// 选中操作员
        /// </summary>
        public Object SelectedCzy {
            set { SetValue(value); }
            get { return GetValue(); }
        }




        /// <summary>
        /// Diagnosis categories are tested first, so a category found in both the comma-separated
        /// diagnosis list and HIL_JC_CATEGORY maps to HIL_ZD. Any category matched by neither falls
        /// through to HIL_CF.
        /// </summary>
        private String GetHilistTypeByCategoryType(String categoryType) {
            if (RenneZa.His.YiBao.Constant.YB391Key.DIAG_CATEGORY.Split(',').Contains(categoryType)) {
                return Constant.HIL_ZD;
            } else if (Constant.HIL_JC_CATEGORY.Contains(categoryType)) {
                return Constant.HIL_JC;
            } else {
                return Constant.HIL_CF;
            }
        }



        /**
         * 挂号数据库保存后的处理
         */
        private async void GhSuccAfter(MzRegisterInfo regModel, MzSettlement settModel) {

            try {

                // LastMzRegisterInfo is set when a registration is opened for editing, so the
                // patient list gets the old entry removed and the new one added, in one
                // notification when the registration number changes, otherwise in two.
                if (LastMzRegisterInfo != null && LastMzRegisterInfo.Blh != null) {
                    //刷新缓存
                    if (LastMzRegisterInfo.Bah == regModel.Bah) {
                        // When the old and new registration numbers are equal, the REMOVE has to
                        // go out on its own. In the index-initializer dictionary below, the second
                        // assignment to the same key replaces the first, so only the ADD would
                        // survive.
                        patientInfoService.MzPatientListNotify.OnNext(new Dictionary<string, RegisterContainer>() {
                            {LastMzRegisterInfo.Bah,new RegisterContainer(){Action = ACTION.REMOVE ,Reg = LastMzRegisterInfo } }
                        });
                    }
                    patientInfoService.MzPatientListNotify.OnNext(new Dictionary<string, RegisterContainer>() {
                        [LastMzRegisterInfo .Bah] = new RegisterContainer(){Action = ACTION.REMOVE ,Reg = LastMzRegisterInfo },
                        [regModel.Bah] = new RegisterContainer(){Action = ACTION.ADD ,Reg = regModel }
                    });
                } else {
                    patientInfoService.MzPatientListNotify.OnNext(new Dictionary<string, RegisterContainer>() {
                        {regModel.Bah,new RegisterContainer(){Action = ACTION.ADD ,Reg = regModel } }
                    });
                }
                //保存医保预结算数据(因为挂号费添加有托底处理，医保预结算放后端类了)
                if (ybService != null && Emp.MzYySetting != null && Emp.MzYySetting.YJSZT == Constant.DICT_YBJSCLZT_YJ) {
                    // Local settlement data is saved only when pre-settlement at registration is
                    // switched off. The setting may hold either a bool false or text that reads
                    // "False".
                    if (Emp.MzYySetting == null || (Emp.MzYySetting.SFYJSGH is bool ? !(bool)Emp.MzYySetting.SFYJSGH : Emp.MzYySetting.SFYJSGH.ToString() == "False")) {
                        YBMenZhenJieSuan ybJieSuan = SaveYiBao(menZhenPatient, regModel);
                        MakeYBMenZhenJieSuanSynInfo(regModel.Bah);  // 生成同步数据
                    }
                }
                //如果开启挂号CA则进行签名
                if (Emp.MzYySetting!=null && Emp.MzYySetting.YyqyGhs != null && Emp.MzYySetting.YyqyGhs == "1") {
                    // When registration signing is enabled, the patient and registration
                    // identifiers plus one fee item are serialized into the "prescriptions_info"
                    // argument, and the call's method is "SignRegArg".
                    IOpenApi<YSQMBean> call = OpenApiProductCallFactory.CreateApi<IOpenApi<YSQMBean>>("get10510InterfaceCall", OpenApiProductCallFactory.GENERAL_CORE_TYPE);
                    call.SetArg("prescriptions_info", JsonUtils.Serialize(new MZFySQ {
                        BIZH = regModel.Hzh,
                        BAH = regModel.Bah,
                        BLH = regModel.Blh,
                        SFXMZXEDZ = new List<FyXmZ>() { FYSB(regModel.Czy) }
                    }));
                    call.SetArg("method", "SignRegArg");
                    YSQMBean result = call.Call();
                    // Status 0 is turned into an exception, which the catch below only logs. The
                    // registration itself is already saved. Statuses 1 and 3 need no further
                    // action here.
                    if (result.StatusList.Status == 0) {
                        throw new Exception(result.StatusList.Description);
                    } else if (result.StatusList.Status == 1) {
                        //继续处理
                    } else if (result.StatusList.Status == 3) {
                        //自行点击签章
                    }
                } else {
                    // With signing disabled, a signature log row is still written for this
                    // registration, with Logo set to "0".
                    _dbService.UpdateMzghLogo(new MzGhqmlogo() {
                        Hzh = regModel.Hzh,
                        Bah = regModel.Bah,
                        Czy = regModel.Czy,
                        Ksdm = regModel.Ksdm,
                        Logo = "0",
                        Njsj = JSConvert.ToJsNumebr()
                    });
                }
            } catch (Exception ex) {
                // This is an async void method, so any exception escaping it could not be observed
                // by the caller. Each failure after the save is therefore only logged by its
                // message and is not shown to the user.
                RenneZa.His.Common.LogUtil.GetErrorLogger(typeof(MenZhenGuaHaoViewModel)).Error("GhSuccAfter:" + ex.Message);
            }
        }

        /// <summary>
        /// 挂号医保接口处理
        /// </summary>
        /// <param name="regModel"></param>
        /// <returns></returns>
        private YBMenZhenJieSuan YiBaoJieSuan(MzRegisterInfo regModel) {
            // menZhenPatient is rebuilt from the registration only when the service has no
            // pre-settlement query. Otherwise the existing field value is reused. The settlement
            // request always carries a single prescription built from the registration fee.
            if (ybService == null || ybPatient == null) {
                throw new Exception("医保为空");
            }
            //判断是否需要预结算查询
            if (!ybService.MenZhenIsHaveYuJieSuan()) {
                menZhenPatient = GetYBMenZhenPatient(regModel, ybPatient);
            }
            YBMenZhenChuFang cf = GetGuaHaoFare(regModel);
            return ybService.MenZhenJieSuan(menZhenPatient, new List<YBMenZhenChuFang>() { cf }, false, true);
        }

        /// <summary>
        /// The invoice type comes from the employee's invoice settings and falls back to "1" when
        /// the view, its settings or the entry is missing. An HttpResultError is thrown with its
        /// error string. A response of any other type yields an empty string.
        /// </summary>
        private async Task<string> CheckInvoice(string fpcode) {
            InvoiceReq invoiceReq = new InvoiceReq();
            invoiceReq.Bah = Emp.Name;
            invoiceReq.Fphm = fpcode;
            invoiceReq.Fptype = Emp.InvoiceView?.Setting?[InvoiceConstant.INVOICETYPE] ?? "1";
            Object response = CallingCenter.Instance.Call("CheckInvoice", new Dictionary<string, object>() { { "invoice", invoiceReq } });
            if (response is HttpResult httpResult) {
                if (httpResult.Code != Constants.RESPONSE_CODE_SUCC) {
                    throw new Exception(httpResult.Message);
                }
                Dictionary<string, object> resultdata = httpResult.Data as Dictionary<string, object>;
                Dictionary<string, object> resultObject = resultdata.GetValueOrDefault<string, object>("response") as Dictionary<string, object>;
                return File.ReadAllText(Application.Current.StartupUri.AbsolutePath + "\\" + @"plugins\config\箱子发票测试.txt");
            }
            if (response is HttpResultError rt) {
                throw new Exception(rt.Error.ErrStr);
            }
            return "";
        }

        /// <summary>
        /// Adds up each fee row's Fy value, for example rows of 5 and 1.5 give 6.5. Returns 0 when
        /// the list is null or empty. A row with no Fy makes decimal.Parse throw.
        /// </summary>
        private decimal GetGhSumFare() {
            if (RegisterFareDetailList == null || RegisterFareDetailList.Count == 0) {
                return decimal.Parse("0");
            }
            decimal sum = decimal.Parse("0");
            foreach (dynamic item in RegisterFareDetailList) {
                sum += decimal.Parse(item.Fy?.ToString());
            }
            return sum;
        }


        /// <summary>
        /// Checks run in order: insurance rules, then department, then address. The method never
        /// returns false; any failure surfaces as the thrown message. A non-numeric SelBrlxValue
        /// makes int.Parse throw before any rule runs.
        /// </summary>
        private bool CheckDataIsOK() {
            try {
                //医保的挂号费主治医生不能为空
                if (RenneZa.His.YiBao.Util.YBCommUtil.IsYbPatient(int.Parse(SelBrlxValue))) {
                    CheckYbDataIsOk();
                }
                //挂号科室
                if (SelectedDept == null) {
                    throw new Exception("挂号科室不能为空");
                }
                //联系地址
                if (SelectedNldw == null) {
                    throw new Exception("联系地址不能为空");
                }
            } catch (Exception ex) {

                throw ex;
            }
            return true;

        }

        private void CheckYbDataIsOk() {
            try {
                //有挂号费
                if (ghSumFare > decimal.Zero) {
                    // The diagnosis rule is skipped for hospital codes starting with
                    // JB_HOSPITAL_CODE_JSSZJY. Elsewhere it fails only when both the ICD code and
                    // the ICD name are blank, so either one alone is enough.
                    if (!Common.His.his.HospitalCode.StartsWith(Constant.JB_HOSPITAL_CODE_JSSZJY)) {
                        //诊断不能为空
                        if (String.IsNullOrWhiteSpace(ICDCode) && String.IsNullOrWhiteSpace(ICDName)) {
                            throw new Exception("诊断不能为空");
                        }
                    }

                    //主治医生不能为空
                    if (SelectedDoctor == null) {
                        throw new Exception("挂号医生不能为空");
                    }
                }

            } catch (Exception ex) {

                throw ex;
            }
        }

        /**
         * 编辑挂号操作
         */
        internal void OnCommandEditRegister(Object obj) {
            //处理已经选中了病人但切换页面时 会收费失败，由于检测需要一点时间，原因应该是数据没有加载完成或监听的问题
            clearShow();
        }

        /**
         * 重新挂号操作
         */
        internal void OnCommandReRegister(Object obj) {
            //处理已经选中了病人但切换页面时 会收费失败，由于检测需要一点时间，原因应该是数据没有加载完成或监听的问题
            clearShow();
        }

        internal void DataGrid_OnMouseDoubleClick(Object sender, System.Windows.Input.MouseButtonEventArgs e) {
            try {
                if (MzRegisterItem == null) {
                    return;
                }
                // The item is copied to a local first so that the name in the prompt and the
                // record that gets loaded are the same object.
                MzRegisterInfo selectBrxx = MzRegisterItem;
                if (MessageBox.Show($"您确认编辑{selectBrxx.Name}的挂号信息吗?", "友情提示", MessageBoxButton.YesNo) != MessageBoxResult.Yes) {
                    return;
                }
                // This must be set before loading, because GhSuccAfter uses it after the next save
                // to remove this entry from the patient list.
                LastMzRegisterInfo = MzRegisterItem;
                setShow(selectBrxx);


            } catch (Exception ex) {
                ShowErrorMsg(ex.Message);
            }
        }

        /// <summary>
        /// 实现就诊模块切换病人时，挂号界面清空处理
        /// </summary>
        private async void clearShow() {
            // The work is queued on a pool thread and then marshalled back through
            // Dispatcher.Invoke, so NotifyMzBrxx(false) runs on the UI thread and after the
            // current handler has returned.
            await Task.Run(() => {
                Dispatcher.Invoke(new Action(() => {
                    //清除病人信息
                    IoCContainer.GetSingle<MenZhenLoadService>().NotifyMzBrxx(false);
                }));
            });
        }

        private async void setShow(MzRegisterInfo rgisterInfo) {
            await Task.Run(() => {
                Dispatcher.Invoke(new Action(() => {
                    // The patient number, flag and model are set before RegisterInfo, and
                    // MoveNextData is called last, so the loader only advances once it holds the
                    // complete registration.
                    MenZhenLoadService menZhenLoadService = IoCContainer.GetSingle<MenZhenLoadService>();
                    menZhenLoadService.Hzh = rgisterInfo.Hzh;
                    menZhenLoadService.SetPatientFlag(PatientFlag.MZCJCLZT_GH);
                    menZhenLoadService.SetPatientModel(false);
                    menZhenLoadService.Register.RegisterInfo = rgisterInfo;
                    menZhenLoadService.Register.MoveNextData();
                }));
            });
        }
        /// <summary>
        /// Only delegates to registerGuaByhct. It is marked async but awaits nothing, so it runs
        /// synchronously.
        /// </summary>
        internal async void GzHealthCodeRegister(object obj) {
            registerGuaByhct();
        }
        /**
         * 获取最近一次挂号的信息
         */

        internal async void GetLastRegisterInfo() {
            try {
                await Task.Run(() => {
                    Dispatcher.Invoke(() => {
                    });
                });
            } catch (Exception ex) {

                ShowErrorMsg("获取最近一次的挂号记录失败\n" + ex.Message);
            }
        }


    }
}
