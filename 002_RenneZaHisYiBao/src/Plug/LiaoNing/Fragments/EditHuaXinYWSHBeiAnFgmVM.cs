/*
 * Reads a patient's card through the service created for the HuaXin plug and copies the returned
 * insurance, identity and region fields into this modal view model's properties, showing an error
 * message if any step throws.
 */
using System;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Service;


namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class EditHuaXinYWSHBeiAnFgmVM : ModalViewModel
    {
        #region 读卡

        public ICommand ReadCardCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The assignments run in order, so if one throws partway, properties set before it keep
        /// their new values and later ones keep their old values.
        /// </summary>
        void OnReadCardCommand(object obj)
        {
            try
            {
                var his = YBService.New(HuaXinYbPlug.ID, true);



                var aid = his.GetPatient(null, null);

                //险种类型
                INSUTYPE = aid.InsureType;
                //人员编号
                PersonNo = aid.Id;
                //证件类型
                PSN_CERT_TYPE = aid.IDType;
                //证件号码
                CERTNO = aid.IDNo;
                //姓名
                PSN_NAME = aid.Name;
                //性别
                GEND = aid.Sex;
                //民族
                NATY = aid.EthnicGroupCode;
                //出生日期
                BRDY = aid.BirthDay;

                //参保所属医保区划
                INSU_ADMDVS = aid.CenterCode;


            }
            catch (Exception ex)
            {
                // The exception is reported here rather than rethrown.
                ShowErrorMsg("读取用户信息失败：" + ex.Message, IconType.Error);
            }
        }

        #endregion
    }

}
