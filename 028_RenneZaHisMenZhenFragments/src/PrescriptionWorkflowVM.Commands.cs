/*
 * Holds the bindable state of the prescription workflow view model: code-to-name dictionaries,
 * query dates, the prescription, visit and drug-detail collections with their selected rows, and
 * the command slots the view binds to. Every property reads and writes through the base class's
 * GetValue/SetValue store, and most setters only store the value. Two setters add behaviour.
 * Selecting a visit loads its drug details. Changing the tab clears those details and, on tab 1,
 * selects the first visit, which reloads the details. The constructor splits one system parameter
 * into endpoint and credential fields, then fills the two code dictionaries.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Forms;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.YiBao.Api;
using System.Runtime.CompilerServices;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        #region 死数据
        /// <summary>
        /// 处方项目类型字典
        /// </summary>
        public Dictionary<object, object> RxItemTypeDatas
        {
            // The stored object is cast back to the dictionary type on read; the constructor fills
            // it with three item-type codes.
            get => (Dictionary<object, object>)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 处方项目类型Code
        /// </summary>
        public string RxItemTypeCode
        {
            get => GetString();
            set { SetValue(value); }
        }

        /// <summary>
        /// 处方项目类型Name
        /// </summary>
        public string RxItemTypeName
        {
            get => GetString();
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询开始时间
        /// </summary>
        public DateTime QueryBeginDate
        {
            get => GetDateTime();
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询结束时间
        /// </summary>
        public DateTime QueryEndDate
        {
            get => GetDateTime();
            set { SetValue(value); }
        }

        /// <summary>
        /// 处方状态字典
        /// </summary>
        public Dictionary<object, object> StateDict
        {
            get => (Dictionary<object, object>)GetValue();
            set { SetValue(value); }
        }
        #endregion

        #region 处方

        /// <summary>
        /// 处方详情
        /// </summary>
        public ObservableCollection<PwDrugDetail> DrugDetailList
        {
            // TabIndex clears this list through a null-conditional call, so a list that was never
            // assigned is tolerated there.
            get => (ObservableCollection<PwDrugDetail>)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中项
        /// </summary>
        public PwDrugDetail DrugDetailRowItem
        {
            get => (PwDrugDetail)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 处方列表
        /// </summary>
        public ObservableCollection<PwPrescription> PrescriptionList
        {
            get => (ObservableCollection<PwPrescription>)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中项
        /// </summary>
        public PwPrescription SelPrescriptionItem
        {
            get => (PwPrescription)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 处方就诊信息
        /// </summary>
        public ObservableCollection<PwMdtrtInfoVm> MdtrtInfoList
        {
            get => (ObservableCollection<PwMdtrtInfoVm>)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中项
        /// </summary>
        public PwMdtrtInfoVm SelMdtrtInfoItem
        {
            get => (PwMdtrtInfoVm)GetValue();
            set
            {
                // The value is stored before LoadDrugDetails runs, so code reading
                // SelMdtrtInfoItem during the load sees the new selection. The load runs on every
                // assignment, including null, which happens when TabIndex picks from an empty or
                // null MdtrtInfoList.
                SetValue(value);
                LoadDrugDetails(value);    //加载处方详情
            }
        }

        /// <summary>
        /// 选项卡
        /// </summary>
        public int TabIndex
        {
            get => GetInt();
            set
            {
                SetValue(value);
                // Details are cleared first so nothing from the previous tab stays visible. For
                // example, switching to tab 1 with three visits clears the list, selects the first
                // visit and, through its setter, loads that visit's details; other tab values
                // leave the list empty.
                DrugDetailList?.Clear();   //清空处方详情
                if (value == 1) SelMdtrtInfoItem = MdtrtInfoList?.FirstOrDefault();   //默认索引0
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// Command slots follow the same store pattern as the data properties and carry no logic of
        /// their own here.
        /// </summary>
        public ActionCommand CommandSave
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        public ActionCommand CommandAgain
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        public ActionCommand CommandAddDrug
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        public ActionCommand CommandDeleteDrug
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        public ActionCommand CommandExtract
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        public ActionCommand CommandQuery
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 预核验
        /// </summary>
        public ActionCommand CommandPreVerification
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 电子签名
        /// </summary>
        public ActionCommand CommandElectronicSignature
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 上传
        /// </summary>
        public ActionCommand CommandUpload
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 一键上传
        /// </summary>
        public ActionCommand CommandOneClickUpload
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 撤销上传
        /// </summary>
        public ActionCommand CommandRevokeUpload
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 核查查询
        /// </summary>
        public ActionCommand CommandAuditSearch
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        /// <summary>
        /// 取药查询
        /// </summary>
        public ActionCommand CommandRetrieveMedicineSearch
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        public ActionCommand CommandPrint
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        public ActionCommand CommandSaveDrug
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        public ActionCommand CommandDelPrescription
        {
            get => (ActionCommand)GetValue();
            set { SetValue(value); }
        }

        #endregion

        public PrescriptionWorkflowVM()
        {
            try
            {
                // The parameter is a '|'-separated string. A null result makes Split throw, and
                // that exception is caught below like any other parse failure.
                var json = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100272).Split('|');
                // The first segment picks one of two layouts. For any value other than "wheat",
                // segments 1 to 5 fill the URL, appId, appSecret, privateKey and publicKey, so at
                // least six segments are needed.
                if (json[0] != "wheat")
                {
                    epc_url = json[1];
                    appId = json[2];
                    appSecret = json[3];
                    privateKey = json[4];
                    publicKey = json[5];
                }
                else
                {
                    // In the "wheat" layout, segment 1 is split again on ';' into seven parts: the
                    // URL and then six values, in this order. Segments 2 to 5 hold the same
                    // credentials as the other layout, and segment 6 fills API_KEY, so this layout
                    // needs at least seven '|' segments.
                    var param = json[1].Split(';');
                    epc_url = param[0];
                    uploadChk = param[1];
                    rxFixmedinsSign = param[2];
                    rxFileUpld = param[3];
                    rxUndo = param[4];
                    rxChkInfoQuery = param[5];
                    rxSetlInfoQuery = param[6];
                    appId = json[2];
                    appSecret = json[3];
                    privateKey = json[4];
                    publicKey = json[5];
                    API_KEY = json[6];
                }

            }
            catch
            {
                // Any index or null failure during parsing ends here. Fields assigned before the
                // failing index keep their values. Construction goes on to build the dictionaries.
                // If Messager is null, no message is shown.
                Messager?.Error("环境变量 SYS_PA_100272 配置有误！");
            }

            #region 处方类型字典

            // The keys are strings boxed as object, so lookups must use string keys; an int 1920
            // would not match "1920". Add throws on a repeated key, and this code runs outside the
            // try block, so a duplicated code would make the constructor fail.
            RxTypeDict = new Dictionary<object, object>();
            RxTypeDict.Add("1920", "门诊处方");
            RxTypeDict.Add("1926", "中药处方");
            RxTypeDict.Add("1948", "西药处方");
            RxTypeDict.Add("2058", "中成药处方");
            RxTypeDict.Add("10995", "中草药处方");
            RxTypeDict.Add("10996", "注射剂处方");
            RxTypeDict.Add("10997", "饮片处方");
            RxTypeDict.Add("10998", "院内制剂处方");
            RxTypeDict.Add("10999", "外购处方");
            RxTypeDict.Add("1820", "普通门诊");
            RxTypeDict.Add("11000", "急诊处方");

            #endregion

            #region 处方项目类型字典

            // The same rules apply here: string keys, and a repeated key throws. Three item types
            // are registered.
            RxItemTypeDatas = new Dictionary<object, object>();
            RxItemTypeDatas.Add("11001", "药品");
            RxItemTypeDatas.Add("1828", "诊疗项目");
            RxItemTypeDatas.Add("11026", "医用耗材");

            #endregion
        }
    }
}
