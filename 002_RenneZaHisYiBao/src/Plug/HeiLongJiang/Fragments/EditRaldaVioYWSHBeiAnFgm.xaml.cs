/*
 * Reads the patient's card through the YB service created for this plug and copies the returned
 * insurance, identity and demographic values into the dialog's properties. Any failure is turned
 * into an error message, so the dialog stays open.
 */
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Plug;
using RenneZa.His.YiBao.Service;
using System;
using System.Windows.Input;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class EditRaldaVioYWSHBeiAnFgmVM : ModalViewModel
    {
		public ICommand ReadCardCommand
		{
			get { return (ICommand)GetValue(); }
			set { SetValue(value); }
		}
		void OnReadCardCommand(object obj)
		{
			try
			{
				// If creating the service or reading the card throws, control jumps to the catch
				// before any field below is assigned.
				var PatientInfo = YBService.New(RaldaVioYbPlug.ID, true).GetPatient();
				
				INSUTYPE = PatientInfo.InsureType;
				PSN_NO = PatientInfo.Id;
				PSN_CERT_TYPE = PatientInfo.IDType;
				CERTNO = PatientInfo.IDNo;
				PSN_NAME = PatientInfo.Name;
				GEND = PatientInfo.Sex;
				NATY = PatientInfo.EthnicGroupCode;
				BRDY = PatientInfo.BirthDay;
				INSU_ADMDVS = PatientInfo.CenterCode;
			}
			catch (Exception ex)
			{
				ShowErrorMsg("读卡失败:" + ex.Message);
			}
		}
	}

    /// <summary>
    /// EditRaldaVioYWSHBeiAnFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditRaldaVioYWSHBeiAnFgm : DialogFragmentModal
    {
        public EditRaldaVioYWSHBeiAnFgm()
        {
            InitializeComponent();
        }
    }
}
