using System;
using System.Runtime.CompilerServices;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel
    {
#if false // another version's DiagUpdate: nothing calls it; it names object.GetPropertyValue, globalData, Commond, MzDiags, MzCase, which no part has
        /// <summary>
        /// 更新诊断
        /// </summary>
        private async void DiagUpdate(bool isAdd, object val)
        {
            // With isAdd a new diagnosis is built from the "Disease" property of val. Otherwise
            // val goes straight to the edit call and ItemNames is not rebuilt.
            if (isAdd)
            {
                var disease = val.GetPropertyValue<string>("Disease");
                var model = new MzDiagRecord();
                model.MzId = globalData.Patient.MzId;
                model.KsId = globalData.KsInfo.Id;
                model.DocId = globalData.YongHu.Id;
                model.Disease = disease;
                model.ExecTime = System.DateTime.Now;
                var diagres = await Commond.DianZhen.DiagMenzhenRecordAddAsync(model);
                // The local list and the summary change only after the server reports success, so
                // a failed add leaves both as they were.
                if (diagres.Success)
                {
                    // MzDiags can still be null before the first diagnosis of the visit.
                    if (Model.MzDiags == null)
                    {
                        Model.MzDiags = new System.Collections.Generic.List<MzDiagRecord>();
                    }
                    Model.MzDiags.Add(model);
                    // The summary is rebuilt from the whole list and replaces ItemNames, one line
                    // per diagnosis: disease, exec time, Bc, then CRLF. Two diagnoses give two
                    // lines.
                    string itemNames = "";
                    Model.MzDiags.ForEach(zyYz =>
                    {
                        itemNames = itemNames + $"{zyYz.Disease} {zyYz.ExecTime} {zyYz.Bc} \r\n";
                    });
                    MzCase.ItemNames = itemNames;
                }    
            }
            else
            {
                var diagres = await Commond.DianZhen.DiagMenzhenRecordEditAsync(val);
            }
        }
#endif
#if false // another version of YiJiFormat: get-only with built-in formats; the built copy (DoctorWorkstationViewModel.cs) is set from the configuration
        /// <summary>
        /// 医技格式
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> YiJiFormat
        {
            get
            {
                // The table is built on first read. Keys must match an item name exactly,
                // case-sensitively; "{0}" takes the item name, so "MRI" becomes "磁共振-MRI".
                if(this._YiJiFormat == null)
                {
                    this._YiJiFormat = new System.Collections.Generic.Dictionary<string, string>();
                    this._YiJiFormat.Add("MRI", "磁共振-{0}");
                    this._YiJiFormat.Add("CT", "CT-{0}");
                    this._YiJiFormat.Add("B超", "超声-{0}");
                    this._YiJiFormat.Add("放射", "放射-{0}");
                    this._YiJiFormat.Add("胃镜", "胃镜-{0}");
                }
                return this._YiJiFormat;

            }
        }

        private System.Collections.Generic.Dictionary<string, string> _YiJiFormat;
#endif
#if false // another version's YjUpdate: nothing calls it; it names MzYjxms, DoctorWorkstationViewModel.MzCase, Commond, object.GetPropertyValue, object.GetPropertyValueInt and more, which no part has
        /// <summary>
        /// 更新医技
        /// </summary>
        private async void YjUpdate(bool isAdd,object val)
        {
            if (isAdd)
            {
                // YjNo, BW and LX are read from val by property name.
                var yjNo = val.GetPropertyValue<string>("YjNo");
                int bw = val.GetPropertyValueInt("BW");
                int lx = val.GetPropertyValueInt("LX");
                var yjxm = new MzYjxm();
                yjxm.MzId = globalData.Patient.MzId;
                yjxm.KsId = globalData.KsInfo.Id;
                yjxm.DocId = globalData.YongHu.Id;
                yjxm.ExecTime = System.DateTime.Now;
                yjxm.YjNo = yjNo;
                yjxm.BW = bw;
                yjxm.LX = lx;

                var yjres =await Commond.DianZhen.MzYjxmAddAsync(yjxm);
                if (yjres.Success)
                {
                    // yjres.Data is added, not the local yjxm, which never sets ItemName, the name
                    // the summary below reads.
                    Model.MzYjxms.Add(yjres.Data);
                    //重新绑定
                    string yjContent = "";
                    Model.MzYjxms.ForEach(yj =>
                    {
                        string itemName = yj.ItemName;
                        // Empty names and names not in YiJiFormat are printed unchanged.
                        if(!string.IsNullOrEmpty(itemName) && this.YiJiFormat.ContainsKey(itemName))
                        {
                            itemName = string.Format(this.YiJiFormat[itemName], itemName);
                        }
                        
                        // One line per examination: exec time, Bw, item name, Lx, then CRLF. The
                        // whole text replaces YjContent.
                        yjContent=yjContent+$"{yj.ExecTime} {yj.Bw} {itemName} {yj.Lx} \r\n";

                    });
                    this.MzCase.YjContent = yjContent;
                }    
            }
            else
            {
                // The edit result is not checked and YjContent is not rebuilt here.
                var yjt = await Commond.DianZhen.MzYjxmEditAsync(val);
            }
        }
#endif
    }
}
