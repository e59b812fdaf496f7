/*
 * Reads a patient record through the insurance service for the GzOrg plug-in, copies its fields
 * into the view model's properties and shows any failure as an error message.
 */
using System;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// 社会保障卡读卡Fragment VM
    /// </summary>
    public partial class EditGzOrgPatientCardViewModel : ModalViewModel
    {
        /// <summary>
        /// The getter and setter use the same key, looked up from the string table, for GetValue
        /// and SetValue.
        /// </summary>
        public ICommand ReadCardCommand
        {
            get
            {
                return (ICommand)GetValue(StringTable.StringLookup.Lookup(218672));
            }
            set
            {
                SetValue(value, StringTable.StringLookup.Lookup(218672));
            }
        }

        private void OnReadCardCommand(object obj)
        {
            try
            {
                // If this call throws, or returns null so the first assignment throws, no property
                // below is updated.
                YBPatient card = YBService.New(GzOrgYbPlug.ID, true).GetPatient(null, null);

                INSUTYPE = card.InsureType;
                PSN_NO = card.Id;
                PSN_CERT_TYPE = card.IDType;//证件类型 
                CERTNO = card.IDNo;//证件号码 
                PSN_NAME = card.Name;//姓名
                GEND = card.Sex;
                NATY = card.EthnicGroupCode;
                BRDY = card.BirthDay;
                INSU_ADMDVS = card.CenterCode;
            }
            catch (Exception err)
            {
                // Shows the exception's message after the fixed prefix, with an error icon.
                ShowErrorMsg("读卡失败，原因：" + err.Message, IconType.Error);
            }
        }
    }
}
