/*
 * Refreshes the electronic prescription record of one patient visit and copies the returned
 * patient details onto the list rows. refresh sends the patient number, visit number and case code
 * to the refresh API, parses the reply with His.his.ApiResult, and stops with a message if the
 * reply code is not the fixed success value. On success it builds one EmrPrescribeInfo holding
 * four fixed codes plus fields read from the reply data, then writes those values onto every row
 * in Items. Errors end in a message, and the loading indicator is hidden on every path.
 */
using System;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Base;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments;
using His = RenneZa.His.Common.His;

/// <summary>
/// 电子处方病历
/// </summary>
public class EmrPrescribeInfoFgmVM : ListViewModel<EmrPrescribeInfo>
{
	/// <summary>
	/// 刷新处方
	/// </summary>
	/// <param name="prescribeInfo"></param>
	public async void refresh(EmrPrescribeInfo prescribeInfo)
	{
		// Because the method is async void, callers cannot await it or see its failures, so the
		// catch below must handle every exception.
		try
		{
			Loading.Show(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97336));
			// Db.dbName selects the database. The request is keyed by patient number, visit number
			// and case code, and the last argument is a fixed string passed with them.
			string text = await ThirdIdrsTestApi.RefreshRecord(Db.dbName, new Dictionary<string, object>
		{
			{ btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34406), prescribeInfo.PatientNo },
			{ btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(86994), prescribeInfo.VisitNo },
			{ btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(92054), prescribeInfo.CaseCode }
		}, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97050));
			dynamic val = His.his.ApiResult(text);
			// Any reply code other than the fixed success value ends the method here, and the
			// finally block still hides the loading indicator.
			if (val.Code != btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(99708))
			{
				ShowErrorMsg($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97382)}{val.Message}");
				return;
			}
			// Four fields get fixed codes and the rest are read from the dynamic reply data. A
			// failed runtime binding or type conversion throws before any row is touched and is
			// reported by the catch.
			EmrPrescribeInfo velResult = new EmrPrescribeInfo
			{
				cf_write_status = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(98414),
				AddrCode = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(61210),
				ArchiveTypeCode = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(101104),
				MarryStatusCode = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(99354),
				FromSrc = val.Data.FromSrc,
				birthplace = val.Data.birthplace,
				DisposeSign = val.Data.DisposeSign,
				mention = val.Data.mention,
				Place = val.Data.Place,
				Signer = val.Data.Signer,
				SignTime = val.Data.SignTime,
				DeptName = val.Data.DeptName,
				HomeAddrCode = val.Data.HomeAddrCode,
				HomeAddrName = val.Data.HomeAddrName,
				IsCfAllergic = val.Data.IsCfAllergic,
				CfAllergics = val.Data.CfAllergics,
				ConsignationAddrCode = val.Data.ConsignationAddrCode,
				ConsignationAddrName = val.Data.ConsignationAddrName,
				ContactAddr = val.Data.ContactAddr,
				ContactEmail = val.Data.ContactEmail,
				ContactName = val.Data.ContactName,
				ContactPhone = val.Data.ContactPhone,
				ContactRelationshipCode = val.Data.ContactRelationshipCode,
				ContactRelationshipName = val.Data.ContactRelationshipName,
				ContactZipCode = val.Data.ContactZipCode,
				DomicileAddrCode = val.Data.DomicileAddrCode,
				DomicileAddrName = val.Data.DomicileAddrName,
				Email = val.Data.Email,
				EncounterTypeCode = val.Data.EncounterTypeCode,
				EncounterTypeName = val.Data.EncounterTypeName,
				Ethnicity = val.Data.Ethnicity,
				IdentifierTypeCode = val.Data.IdentifierTypeCode,
				IssueDate = val.Data.IssueDate,
				NationalityCode = val.Data.NationalityCode,
				NationalityName = val.Data.NationalityName,
				Occupation = val.Data.Occupation,
				passport = val.Data.passport,
				PermanentPlace = val.Data.PermanentPlace,
				Pid = val.Data.Pid,
				TelNo = val.Data.TelNo
			};
			// Copies the same values onto every row in Items, not only the one passed in. ForEach
			// runs over a new list built from Items, so the loop walks a snapshot of the rows.
			new List<EmrPrescribeInfo>(Items).ForEach(delegate(EmrPrescribeInfo prescribeInfo2)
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
		catch(Exception ex)
		{
			// The error message joins a fixed prefix with the exception text.
			ShowErrorMsg($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(101202)}{ex.Message}");
		}
		finally
		{
			// Runs on every path, including the early return after a rejected reply code.
			Loading.Hide();
		}
	}
}
