using System;
using RenneZa.His.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Admin;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.DocView;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Models;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using System.Windows.Forms;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        public async Task<string> SetFpcode(string fpcode)
        {
            // Blank or whitespace numbers are rejected before any check is made.
            if (string.IsNullOrWhiteSpace(fpcode))
            {
                throw new Exception("发票号不能为空");
            }
            string message = "";
            if (!CommUtil.checkMZFP(1, fpcode, ref message))
            {
                // A fresh number is fetched into Fphm before the second check; if that check also
                // fails, the call throws rather than returning.
                Fphm = await CommUtil.GetFPcode((short)SysConstant.MZ);
                if (!CommUtil.checkMZFP(1, fpcode, ref message))
                {
                    throw new Exception(StringTable.Get(87284));
                }
            }
            return message;
        }

#if false // another version's form filling: it binds WinForms drop-downs (SelSex, SelAgeUnit, CbSfzLx, SelDept, SelType, SelStatus, CbZy) through ComboxDataBind and HisCacheManager, which exist nowhere; the screen shows a registration through setShow (.5); nothing calls it
        public void setRegDatas(MzRegisterInfo rgisterInfo)
        {
            // Each drop-down is bound only to entries matching the stored value, so it shows that
            // value or nothing. string.Equals is ordinal and case-sensitive, and Ids go through
            // ToString so different types compare as text.
            ComboxDataBind<CachedBaseDict>(this.SelSex, HisCacheManager.Instance().BaseDict[StringTable.Get(23010)].FindAll((CachedBaseDict t) => string.Equals(t.Id, rgisterInfo.Sex)));
            ComboxDataBind<CachedBaseDict>(this.SelAgeUnit, HisCacheManager.Instance().BaseDict[StringTable.Get(23010)].FindAll((CachedBaseDict t) => string.Equals(t.Id, rgisterInfo.AgeUnit)));
            ComboxDataBind<CachedBaseDict>(this.CbSfzLx, HisCacheManager.Instance().BaseDict[StringTable.Get(23266)].FindAll((CachedBaseDict t) => string.Equals(t.Id.ToString(), rgisterInfo.IdentifyType.ToString())));
            ComboxDataBind<dynamic>(this.SelDept, this.RegKindList
                .FindAll((dynamic t) => string.Equals(t.RegKind.ToString(), rgisterInfo.RegKind))
                .FindAll((dynamic t) => string.Equals(t.DeptId.ToString(), rgisterInfo.DeptId.ToString())));
            ComboxDataBind<CachedBaseDict>(this.SelType, HisCacheManager.Instance().BaseDict[StringTable.Get(23010)].FindAll((CachedBaseDict t) => string.Equals(t.Id.ToString(), rgisterInfo.RegType.ToString())));
            ComboxDataBind<CachedBaseDict>(this.SelStatus, HisCacheManager.Instance().BaseDict[StringTable.Get(23010)].FindAll((CachedBaseDict t) => string.Equals(t.Id.ToString(), rgisterInfo.RegStatus.ToString())));
            ComboxDataBind<KeyValuePair<object, object>>(this.CbZy, this.zyType.FindAll((KeyValuePair<object, object> t) => string.Equals(t.Key.ToString(), rgisterInfo.PatientProfession)));
        }
#endif

        /// <summary>
        /// This is async void, so a failure cannot reach the caller; the catch below is the only
        /// place errors surface, and they are dropped when Messager is null.
        /// </summary>
        private async void SetMzRegistInfo()
        {
            if (!this.IsEditYLZH)
            {
                return;
            }
            try
            {
                // Reset first so an earlier patient's registration does not linger when this
                // lookup finds nothing or throws; callers then see an empty record, not null.
                this.LastMzRegisterInfo = new RenneZa.His.Models.Db.MzRegisterInfo();
                if (!string.IsNullOrWhiteSpace(this.Ylzh) || !string.IsNullOrWhiteSpace(this.Zjhm))
                {
                    RenneZa.His.Models.Db.MzRegisterInfo mzRegisterInfo = await Renneza.Service.Client.ServiceRequestV2.Get(StringTable.Get(77812))
                        .Arg(StringTable.Get(12830), RenneZa.His.Common.His.his.HospitalCode)
                        .Arg(StringTable.Get(77910), this.Ylzh)
                        .Arg(StringTable.Get(77926), string.IsNullOrWhiteSpace(this.Ylzh) ? this.Zjhm : null)
                        .RequestOne<RenneZa.His.Models.Db.MzRegisterInfo>(StringTable.Get(72394));
                    if (mzRegisterInfo != null)
                    {
                        this.LastMzRegisterInfo = mzRegisterInfo;
                        this.setShow(this.LastMzRegisterInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Messager?.Warning(ex.Message);
            }
        }
    }
}
