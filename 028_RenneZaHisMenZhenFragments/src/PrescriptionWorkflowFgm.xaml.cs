using System;
using System.Windows.Controls;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.His.YiBao;
using RenneZa.Common.Command;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RenneZa.DocView;
using RenneZa.Emr.View;
using System.Windows;
using RenneZa.Calling.Core;
namespace RenneZa.His.MenZhen.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// 门诊开立处方
    /// Interaction logic for PrescriptionWorkflowFgm.xaml
    /// </summary>
    public partial class PrescriptionWorkflowFgm : FragmentList
    {
        //加载当前界面上下文
        public PrescriptionWorkflowFgm()
        {
            this.InitializeComponent();

            // 为MVVM项目中PrescriptionWorkflowVM设置当前执行上下文为当前界面
            this.Model.CurrFgm = this;
        }
        /// <summary>
        /// 初始化事件
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();

            this.Model.CommandSave = new ActionCommand(this.Model.OnCommandSave, 500);
            this.Model.CommandAgain = new ActionCommand(this.Model.OnCommandAgain, 500);
            this.Model.CommandAddDrug = new ActionCommand(this.Model.OnCommandAddDrug, 500);
            this.Model.CommandDeleteDrug = new ActionCommand(this.Model.OnCommandDeleteDrug, 500);
            this.Model.CommandExtract = new ActionCommand(this.Model.OnCommandExtract, 500);
            this.Model.CommandQuery = new ActionCommand(this.Model.OnCommandQuery, 500);
            this.Model.CommandPreVerification = new ActionCommand(this.Model.OnCommandPreVerification, 500);
            this.Model.CommandElectronicSignature = new ActionCommand(this.Model.OnCommandElectronicSignature, 500);
            this.Model.CommandUpload = new ActionCommand(this.Model.OnCommandUpload, 500);
            this.Model.CommandOneClickUpload = new ActionCommand(this.Model.OnCommandOneClickUpload, 500);
            this.Model.CommandRevokeUpload = new ActionCommand(this.Model.OnCommandRevokeUpload, 500);
            this.Model.CommandAuditSearch = new ActionCommand(this.Model.OnCommandAuditSearch, 500);
            this.Model.CommandRetrieveMedicineSearch = new ActionCommand(this.Model.OnCommandRetrieveMedicineSearch, 500);
            this.Model.CommandPrint = new ActionCommand(this.Model.OnCommandPrint, 500);
            this.Model.CommandSaveDrug = new ActionCommand(this.Model.OnCommandSaveDrug, 500);
            this.Model.CommandDelPrescription = new ActionCommand(this.Model.OnCommandDelPrescription, 500);

        }
        /// <summary>
        /// 页面加载时初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            //界面需要绑定确定的数据，在调用页面组建赋值时报错。现将绑定数据放到界面上
            this.Model.Init();
        }


        /// <summary>
        /// 窗口值
        /// </summary>
        public void SetData()
        {
            if (!RenneZa.His.Common.His.his.HospitalCode.StartsWith("413025PLA9230141"))
            {
                SeaBoxDrug.DataSource = this.Model.OpenYiZhuViewDatas;
                this.Model.IsAllowedChooseDoctor = true;
                return;
            }
            else
            {
                SeaBoxDrug.IsService2 = true; // a v2 service, as the LnDl workflow declares it
                SeaBoxDrug.ServiceId = "WDHIS_OPEN_YB_DRUG_GET_LIST";
                SeaBoxDrug.RequestParamsStr = this.Model.ReqYiBaoYaoPinParam;
                this.Model.IsAllowedChooseDoctor = !RenneZa.His.Common.His.his.HospitalCode.StartsWith("811898686041");//医务人员开立工作站选医生处方开立不需要；

            }

            //门诊开立处方，已经处在医生界面，不需要调用接口去找
            this.Model.KaiDanDoctorValue = RenneZa.His.Common.His.his.DoctorIdString;
            this.Model.KaiDanDoctorText = RenneZa.His.Common.His.his.UserName;
            this.Model.KaiDanKeShiCode = RenneZa.His.Common.His.his.DepartmentId;
            this.Model.KaiDanKeShiName = RenneZa.His.Common.His.his.DepartmentName;
            this.Model.KaiDanDoctorYbCode = RenneZa.His.Common.His.his.UserYbCode;
            this.Model.JieDanDoctorValue = RenneZa.His.Common.His.his.DoctorIdString;
            this.Model.JieDanDoctorText = RenneZa.His.Common.His.his.UserName;
            this.Model.JieDanKeShiValue = RenneZa.His.Common.His.his.DepartmentId;
            this.Model.JieDanKeShiText = RenneZa.His.Common.His.his.DepartmentName;
        }
    }
}
