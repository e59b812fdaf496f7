/*
 * Plugs handlers from the inpatient, lab, EMR and insurance modules into the static delegate slots
 * of EmrAdapter and CaseUploadApi, and seeds WDAddressBox.DEFAULT_ADDRESS with the hospital
 * address. These hooks stay unset until OnInit runs.
 */
using RenneZa.Emr.Main.Commons;
using RenneZa.His.ZhuYuan.Fragments;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.Controls.Component;

namespace RenneZa.Main.Commons;

public class FragmentEventRegister
{
	public static void OnInit()
	{
		// Each slot is set with plain assignment, which replaces any handler already stored, so
		// calling OnInit again just rebinds the same targets.
		EmrAdapter.OnGetHisZhuYuanYiZhuPrintViewEvent = new EmrAdapter.GetHisZhuYuanViewHanlder(YiZhuPrintFragment.OnGetHisZhuYuanYiZhuPrintView);
		EmrAdapter.OnEditPatientInfoEvent = new EmrAdapter.OnEditPatientInfoHanlder(RuChuZhuanKeMgrFragmentVM.OnEditPatientInfo);
		EmrAdapter.OnGetYiJiRemoteInterfaceEvent = new EmrAdapter.GetYiJiRemoteInterfaceHandle(RenneZa.His.YiJi.Fragments.LIS.LisControl.CreateRemoteInterface);
		CaseUploadApi.OnGetCaseContentTextEvent = new RenneZa.His.YiBao.Plug.GuiZhou.CaseUploadApi.GetCaseContentTextHandle(RenneZa.Emr.Main.Fragments.BingLi.PatientBingLiDocumentEmrVM.GetDocContentText);
		// Takes the hospital address value as it is when OnInit runs.
		WDAddressBox.DEFAULT_ADDRESS = RenneZa.His.Common.His.his.HospitalAddress;
	}
}
