/*
 * Refreshes the prescription record of one visit through RenneZa.ForthIdrs.TestApi.TestApi and
 * spreads the returned patient details over the loaded rows. refresh sends the patient number,
 * visit number and case code, parses the reply text with His.his.ApiResult, and shows the reply
 * message when the code is not the fixed success value. When the code matches, it fills one
 * QrxPrescribeInfo with four fixed codes and the fields of the reply data, then copies those
 * values onto every entry of DataList. Exceptions become an error message, and the loading
 * indicator is hidden on every path.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.Common.Base;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.HisCnecRecord.Fragments;
using His = RenneZa.His.Common.His;

/// <summary>
/// 电子处方病历
/// </summary>
public class EmrPrescribeInfoFgmVM : ListViewModel<QrxPrescribeInfo>
{
	/// <summary>
	/// 刷新处方
	/// </summary>
	/// <param name="prescribeInfo"></param>
	public async void refresh(QrxPrescribeInfo prescribeInfo)
	{
		// Because the method is async void, nothing can await it or observe a failure, so this
		// try/catch is the only place errors are handled.
		try
		{
			Loading.Show(uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7144());
			// The record is identified by the patient number, visit number and case code of the
			// passed row, and the last argument is a fixed string.
			string text = await RenneZa.ForthIdrs.TestApi.TestApi.RefreshRecord(Db.dbName, new Dictionary<string, object>
			{
				{ uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(34406), prescribeInfo.PatientNo },
				{ uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(86994), prescribeInfo.VisitNo },
				{ uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(92054), prescribeInfo.CaseCode }
			}, uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(101170));
			dynamic val = His.his.ApiResult(text);
			// A rejected reply shows its own message and returns without touching any row, while
			// the finally block still hides the loading indicator.
			if (val.Code != uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(99708))
			{
				ShowErrorMsg($"{uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(101172)}{val.Message}");
				return;
			}
			// The four fixed codes are set first, then each remaining field is read from the
			// dynamic reply data. A member that fails to bind, or a value that fails to convert,
			// throws here before any row is changed, and the catch reports it.
			QrxPrescribeInfo qrxPrescribeInfo = new QrxPrescribeInfo();
			qrxPrescribeInfo.cf_write_status = uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(98414);
			qrxPrescribeInfo.AddrCode = uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(61210);
			qrxPrescribeInfo.ArchiveTypeCode = uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(101104);
			qrxPrescribeInfo.MarryStatusCode = uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(99354);
			qrxPrescribeInfo.FromSrc = val.Data.FromSrc;
			qrxPrescribeInfo.birthplace = val.Data.birthplace;
			qrxPrescribeInfo.DisposeSign = val.Data.DisposeSign;
			qrxPrescribeInfo.mention = val.Data.mention;
			qrxPrescribeInfo.Place = val.Data.Place;
			qrxPrescribeInfo.Signer = val.Data.Signer;
			qrxPrescribeInfo.SignTime = val.Data.SignTime;
			qrxPrescribeInfo.DeptName = val.Data.DeptName;
			qrxPrescribeInfo.HomeAddrCode = val.Data.HomeAddrCode;
			qrxPrescribeInfo.HomeAddrName = val.Data.HomeAddrName;
			qrxPrescribeInfo.IsCfAllergic = val.Data.IsCfAllergic;
			qrxPrescribeInfo.CfAllergics = val.Data.CfAllergics;
			qrxPrescribeInfo.ConsignationAddrCode = val.Data.ConsignationAddrCode;
			qrxPrescribeInfo.ConsignationAddrName = val.Data.ConsignationAddrName;
			qrxPrescribeInfo.ContactAddr = val.Data.ContactAddr;
			qrxPrescribeInfo.ContactEmail = val.Data.ContactEmail;
			qrxPrescribeInfo.ContactName = val.Data.ContactName;
			qrxPrescribeInfo.ContactPhone = val.Data.ContactPhone;
			qrxPrescribeInfo.ContactRelationshipCode = val.Data.ContactRelationshipCode;
			qrxPrescribeInfo.ContactRelationshipName = val.Data.ContactRelationshipName;
			qrxPrescribeInfo.ContactZipCode = val.Data.ContactZipCode;
			qrxPrescribeInfo.DomicileAddrCode = val.Data.DomicileAddrCode;
			qrxPrescribeInfo.DomicileAddrName = val.Data.DomicileAddrName;
			qrxPrescribeInfo.Email = val.Data.Email;
			qrxPrescribeInfo.EncounterTypeCode = val.Data.EncounterTypeCode;
			qrxPrescribeInfo.EncounterTypeName = val.Data.EncounterTypeName;
			qrxPrescribeInfo.Ethnicity = val.Data.Ethnicity;
			qrxPrescribeInfo.IdentifierTypeCode = val.Data.IdentifierTypeCode;
			qrxPrescribeInfo.IssueDate = val.Data.IssueDate;
			qrxPrescribeInfo.NationalityCode = val.Data.NationalityCode;
			qrxPrescribeInfo.NationalityName = val.Data.NationalityName;
			qrxPrescribeInfo.Occupation = val.Data.Occupation;
			qrxPrescribeInfo.passport = val.Data.passport;
			qrxPrescribeInfo.PermanentPlace = val.Data.PermanentPlace;
			qrxPrescribeInfo.Pid = val.Data.Pid;
			qrxPrescribeInfo.TelNo = val.Data.TelNo;
			// The lambda captures this single object, so every row receives identical values from
			// one parsed reply.
			QrxPrescribeInfo velResult = qrxPrescribeInfo;
			// Updates DataList in place. The lambda only sets properties and never adds or removes
			// rows, and it overwrites every row, not just the passed one. An empty list changes
			// nothing, and success shows no message.
			DataList.ForEach((prescribeInfo2) =>
			{
				prescribeInfo2.cf_write_status = velResult.cf_write_status;
				prescribeInfo2.AddrCode = velResult.AddrCode;
				prescribeInfo2.ArchiveTypeCode = velResult.ArchiveTypeCode;
				prescribeInfo2.MarryStatusCode = velResult.MarryStatusCode;
				prescribeInfo2.FromSrc = velResult.FromSrc;
				prescribeInfo2.birthplace = velResult.birthplace;
				prescribeInfo2.DisposeSign = velResult.DisposeSign;
				prescribeInfo2.mention = velResult.mention;
				prescribeInfo2.Place = velResult.Place;
				prescribeInfo2.Signer = velResult.Signer;
				prescribeInfo2.SignTime = velResult.SignTime;
				prescribeInfo2.DeptName = velResult.DeptName;
				prescribeInfo2.HomeAddrCode = velResult.HomeAddrCode;
				prescribeInfo2.HomeAddrName = velResult.HomeAddrName;
				prescribeInfo2.IsCfAllergic = velResult.IsCfAllergic;
				prescribeInfo2.CfAllergics = velResult.CfAllergics;
				prescribeInfo2.ConsignationAddrCode = velResult.ConsignationAddrCode;
				prescribeInfo2.ConsignationAddrName = velResult.ConsignationAddrName;
				prescribeInfo2.ContactAddr = velResult.ContactAddr;
				prescribeInfo2.ContactEmail = velResult.ContactEmail;
				prescribeInfo2.ContactName = velResult.ContactName;
				prescribeInfo2.ContactPhone = velResult.ContactPhone;
				prescribeInfo2.ContactRelationshipCode = velResult.ContactRelationshipCode;
				prescribeInfo2.ContactRelationshipName = velResult.ContactRelationshipName;
				prescribeInfo2.ContactZipCode = velResult.ContactZipCode;
				prescribeInfo2.DomicileAddrCode = velResult.DomicileAddrCode;
				prescribeInfo2.DomicileAddrName = velResult.DomicileAddrName;
				prescribeInfo2.Email = velResult.Email;
				prescribeInfo2.EncounterTypeCode = velResult.EncounterTypeCode;
				prescribeInfo2.EncounterTypeName = velResult.EncounterTypeName;
				prescribeInfo2.Ethnicity = velResult.Ethnicity;
				prescribeInfo2.IdentifierTypeCode = velResult.IdentifierTypeCode;
				prescribeInfo2.IssueDate = velResult.IssueDate;
				prescribeInfo2.NationalityCode = velResult.NationalityCode;
				prescribeInfo2.NationalityName = velResult.NationalityName;
				prescribeInfo2.Occupation = velResult.Occupation;
				prescribeInfo2.passport = velResult.passport;
				prescribeInfo2.PermanentPlace = velResult.PermanentPlace;
				prescribeInfo2.Pid = velResult.Pid;
				prescribeInfo2.TelNo = velResult.TelNo;
			});
		}
		catch (Exception ex)
		{
			// The error message joins a fixed prefix with the exception text.
			ShowErrorMsg($"{uLoXvhhSk8XI98Mt16.BXpc5bY1xnYIvgNNB7145(101202)}{ex.Message}");
		}
		finally
		{
			// Runs after success, after the early return on a rejected code, and after an
			// exception alike.
			Loading.Hide();
		}
	}
}
