/*
 * Fills the outpatient registration form from a saved registration record. Plain fields are copied
 * straight across, and coded fields are resolved against the loaded dictionary lists by Id. Most
 * of those lookups fall back to the list's first entry when nothing matches, but age unit and
 * doctor become null instead. Sex and RegDeptList are used without null checks, so they must be
 * loaded before the call.
 */
using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        public async void LoadPatientInforAsync(MzRegisterInfo rgisterInfo)
        {
            // Clears the previous insurance patient and the shown values first, so nothing from
            // the last record stays on the form.
            ybPatient = null;
            clearShow();
            ICDCode = rgisterInfo.IcdCode;
            ICDName = rgisterInfo.IcdName;
            SelBrlxValue = rgisterInfo.MedicalTypeCode.ToString();
            Ylzh = rgisterInfo.YbCard;
            IsRvisit = (bool)rgisterInfo.IsRevisit;
            Brxm = rgisterInfo.Name;
            var Sexs = Sex.FirstOrDefault(s => s.Id.Equals(rgisterInfo.SexCode));
            SelectedSex = Sexs == null ? Sex?[0] : Sexs;
            Age = rgisterInfo.Age;
            CachedBaseDict nldw = null;
            // AgeUnit has to parse as an integer: "0" or a blank value leaves SelectedNldw null,
            // and non-numeric text makes int.Parse throw FormatException.
            if (!string.IsNullOrWhiteSpace(rgisterInfo.AgeUnit) && int.Parse(rgisterInfo.AgeUnit) > 0)
            {
                nldw = Nldw?.FirstOrDefault(n => n.Id.Equals(rgisterInfo.AgeUnit));
            }
            SelectedNldw = nldw;
            var zjlxs = Zjlx?.FirstOrDefault(s => s.Id.Equals(rgisterInfo.IdentifyTypeCode));
            SelectedZjlx = zjlxs == null ? Zjlx?[0] : zjlxs;
            Zjhm = rgisterInfo.IdentifyCode;
            Jtdz = rgisterInfo.Address;
            Csrq = DateTime.Parse(rgisterInfo.BirthDate.ToString());
            var  djlx = Djlx?.FirstOrDefault(d => d.Id.Equals(rgisterInfo.AppointmentTypeCode));
            SelectedDjlx = djlx == null ? Djlx?[0] : djlx;
            // Department ids are compared as numbers after NumberUtil.ToLong, so "007" matches a
            // DeptId of 7.
            SelectedDept = RegDeptList.Find(d => RenneZa.Common.Util.NumberUtil.ToLong(d.DepartmentId) == rgisterInfo.DeptId);
            DeptText = SelectedDept.DepartmentName;

            if (rgisterInfo.DoctorId != null)
            {
                // The doctor is built as an ExpandoObject holding only Id and Name taken from the
                // record; no doctor list is searched.
                SelectedDoctor = new System.Dynamic.ExpandoObject();
                SelectedDoctor.Id = rgisterInfo.DoctorId;
                SelectedDoctor.Name = rgisterInfo.DoctorName;
                DoctorText = SelectedDoctor.Name;
            }
            else
            {
                SelectedDoctor = null;
                DoctorText = "";
            }
            var ghlx = Ghlx?.FirstOrDefault(g => g.Id.Equals(rgisterInfo.RegType));
            SelectedGhlx = ghlx == null ? Ghlx?[0] : ghlx;
            Lxdh = rgisterInfo.Phone;
            Lxr = rgisterInfo.LinkMan;
            var jzzt = Jzzt?.FirstOrDefault(j => j.Id.Equals(rgisterInfo.StateCode));
            SelectedJzzt = jzzt == null ? Jzzt?[0] : jzzt;
            SelNation = rgisterInfo.NationCode;
            // FindIndex returns -1 when the profession key is absent, which selects the first key
            // and index 0; otherwise it selects the stored value and its position, keeping value
            // and index in step.
            var index = ZhiYeDict.ToList().FindIndex(z => z.Key.Equals(rgisterInfo.PatientProfession));
            //如果没有查询到职业等于从His查询到的值，则默认选择第一个：未知的其它
            SelZhiYeValue = index <= -1 ? ZhiYeDict?.First().Key.ToString() : rgisterInfo.PatientProfession;
            SelZhiYeIndex = index > -1 ? index : 0;
            SelCountry = rgisterInfo.CountryCode;
            SelMarrry = rgisterInfo.IsMarry;
            NativePlace = rgisterInfo.JiGuan;
            SelWorkUnit = rgisterInfo.WorkUnit;
        }
    }

}
