using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using RenneZa.Common.Controls;
using RenneZa.Emr.Main.ViewModel;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        public ICommand DeleteItemCommand
        {
            get { return (ICommand)this.GetValue("DeleteItemCommand"); }
            set { this.SetValue(value, "DeleteItemCommand"); }
        }
        public string CurrentShuZhongColumn
        {
            get { return this.GetString("CurrentShuZhongColumn"); }
            set { this.SetValue(value, "CurrentShuZhongColumn"); }
        }
        public ICommand AddTimeCommand
        {
            get { return (ICommand)this.GetValue("AddTimeCommand"); }
            set { this.SetValue(value, "AddTimeCommand"); }
        }
        public ICommand EditTimeCommand
        {
            get { return (ICommand)this.GetValue("EditTimeCommand"); }
            set { this.SetValue(value, "EditTimeCommand"); }
        }
        public ICommand DeleteTimeCommand
        {
            get { return (ICommand)this.GetValue("DeleteTimeCommand"); }
            set { this.SetValue(value, "DeleteTimeCommand"); }
        }
        public Dictionary<object, object> SexMap
        {
            get { return byb; }
            set { byb = value; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(PatientModel patient)
        {
            TemplateId = HisModule.HisReport(ModuleId, "麻醉记录单", "");
            // A null patient throws before any state is set. PatientId must be set before LoadData
            // runs.
            PatientInfo = patient ?? throw new System.Exception("init with null patient value");
            PatientId = patient.Id;
            PrintPaperSize16K = GetIs16kConfig();
            // The empty key gives each pick list a blank choice.
            YiShiMap = new Dictionary<object, object>
            {
                { "", "" },
                {"医生甲","医生甲"},
                { "医生乙", "医生乙" },
                { "医生丙", "医生丙" },
                { "医生丁", "医生丁" },
                {"医生戊","医生戊" }
            };
            GotoMap = new Dictionary<object, object>
            {
                { "", "" },
                { "普通房", "普通房" },
                { "12手术室", "12手术室" },
                { "14手术室", "14手术室" },
                { "17手术室", "17手术室" },
                { "DSA机房", "DSA机房" }
            };
            ASAMap = new Dictionary<object, object>
            {
                { "", "" },
                { "Ⅰ级(良好)", "Ⅰ级(良好)" },
                { "Ⅱ级(轻度病态)", "Ⅱ级(轻度病态)" },
                { "Ⅲ级(重度病态)", "Ⅲ级(重度病态)" },
                { "Ⅳ级(濒危状态)", "Ⅳ级(濒危状态)" },
                { "ⅠE级(急诊)", "ⅠE级(急诊)" },
                { "ⅡE级(急诊)", "ⅡE级(急诊)" },
                { "ⅢE级(急诊)", "ⅢE级(急诊)" },
                { "ⅣE级(急诊)", "ⅣE级(急诊)" },
                { "VE级(急诊)", "VE级(急诊)" },
                { "Ⅰ级(良好，II,II)", "Ⅰ级(良好，II,II)" },
                { "Ⅱ级（轻度病态，I,II,II）", "Ⅱ级（轻度病态，I,II,II）" },
                { "Ⅲ级（重度病态，I,II,II）", "Ⅲ级（重度病态，I,II,II）" },
                { "Ⅳ级（濒危状态，I,II,II）", "Ⅳ级（濒危状态，I,II,II）" }
            };
            AnesthesiaEffectMap= new Dictionary<object, object>
            {
                { "", "" },
                { "满意", "满意" },
                { "一般", "一般" },
                { "不满意", "不满意" }
            };
            // ToDictionary throws if the base dictionary repeats a Code.
            BloodGroupList = HisLocalCacheUtil.LoadBaseDict("DM_XueXing").ToDictionary(_ => (object)_.Code, _ => (object)_.Code);
            SexMap = HisLocalCacheUtil.LoadBaseDict("DM_XingBieLei").ToDictionary(_ => (object)_.Code, _ => (object)_.Code);
            LoadRecord(null);
        }

#if false // repeats LoadData, written against a patient-information proxy the program lacks; built once as LoadRecord (.12)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void LoadData(string recId = null)
        {

            // When no latest record exists, ShowInfo is not called and the current form is left
            // unchanged.
            var rec = await PatientInfoFragmentVM.Proxy.GetLastedAnesthesiaRec(PatientId);
            if (rec != null)
            {
                ShowInfo(rec);
            }

            // A given recId is shown after the latest record and replaces it. If that lookup
            // returns null, the form is cleared.
            if (!string.IsNullOrEmpty(recId))
            {
                rec = PatientInfoFragmentVM.Proxy.GetAnesthesiaRecById(recId);
                ShowInfo(rec);

            }
        }
#endif

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowInfo(AnesthesiaRec rec, string fixEncode = null)
        {
            // A null record clears the form and both tables.
            if (rec == null)
            {
                DataInfo = null;
                YongYaoList = new List<object>();
                ShuZhongList = new List<object>();
                return;
            }
            if (string.IsNullOrEmpty(rec.RecData))
            {
                // A record with no stored data gets a blank form that keeps the record Id.
                DataInfo = NewRecord();
                DataInfo.Id = rec.Id;
                return;
            }

            DataInfo = null;
            // The comma-wrapped key list relies on this delimiter match, so a key such as "Vt_3"
            // does not match inside ",Vt_30,". A key is matched only by a whole entry.
            var dataDic = JsonConvert.DeserializeObject<Dictionary<string, object>>(GetData(rec, fixEncode));
            // NewRecord also resets YongYaoList and ShuZhongList to empty lists. A record without
            // the table keys therefore shows empty tables.
            IDictionary<string, object> newDataInfo = NewRecord();
            foreach (var kv in dataDic)
            {
                if ("YongYaoList".Equals(kv.Key))//用药列表
                {
                    if (kv.Value is JArray jArray)
                    {
                        var itemList = new List<object>();
                        foreach (var token in jArray)
                        {
                            dynamic dataItem = token.ToObject<ExpandoObject>();
                            itemList.Add(dataItem);
                        }
                        this.YongYaoList = itemList;
                    }
                }
                else if ("ShuZhongList".Equals(kv.Key))//术中生命体征表格数据
                {
                    if (kv.Value is JArray jArray)
                    {
                        var itemList = new List<object>();
                        foreach (var token in jArray)
                        {
                            dynamic dataItem = token.ToObject<ExpandoObject>();
                            itemList.Add(dataItem);
                        }
                        this.ShuZhongList = itemList;
                    }
                }
                else if (",IV_BingQingHuiJian,IV_GMJCJG,IV_Airway,YZ_MaZuiFangFaFenSuo,IV_Monitor,IV_ShuQianXECT,IV_ShuQianGuanLi,IV_ZhenTongGuanLi,ZhenTongGuanLi,IV_MartorisRichmondSS,IV_Sedation,IV_Respirator,Respirator,IV_ShuHouPingFen,IV_ShuHouGuanLi,ShuHouGuanLi,QingXingMa_Tili,QingXingMa_Jingshen,".Contains($",{kv.Key},"))
                {
                    // Keys in this list keep only JObject values. A value of any other type is
                    // dropped and the key keeps whatever NewRecord gave it.
                    if (kv.Value is JObject jobject)
                    {
                        newDataInfo[kv.Key] = jobject.ToObject<ExpandoObject>();
                    }
                }
                else if (",YiZhu,Cancel,ShuZuo,ShuMian,ChanWei,ChuangQian,XueZhi,NiaoLiang,CuiYaoYi,PinShuLv_30,PinShuLv_60,PinShuLv_90,PinShuLv_120,Vt_30,Vt_60,Vt_90,Vt_120,FZ_Time,FZ_Item,ShouZhongAddedColumns,".Contains($",{kv.Key},"))
                {
                    // Only JArray values become a HashSet of strings, and duplicate options
                    // collapse into one entry. Non-array values are dropped.
                    if (kv.Value is JArray optionsArr)
                    {
                        var optionsSet= new HashSet<string>();
                        foreach (var item in optionsArr)
                        {
                            optionsSet.Add(item.Value<string>());
                        }
                        newDataInfo[kv.Key] = optionsSet;
                    }
                }
                else
                {
                    // Any other key is copied as deserialized, so nested values stay Json.NET
                    // tokens rather than ExpandoObjects.
                    newDataInfo[kv.Key] = dataDic[kv.Key];
                }
            }

            // 麻醉记录单id
            newDataInfo["Id"] = rec.Id;
            DataInfo = newDataInfo;
            // This runs after DataInfo is assigned, so it works on the newly built record.
            BuildShuZhong();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetData(AnesthesiaRec rec, string fixEncode = null)
        {
            if (string.IsNullOrEmpty(rec.RecData))
            {
                return "";
            }
            var encode = Encoding.UTF8;
            if (!string.IsNullOrEmpty(fixEncode))
            {
                encode = Encoding.GetEncoding(fixEncode);
            }
            else if (rec.UpdateDate < new DateTime(2023, 10, 17) && "DEMOHOSP".Contains(RenneZa.His.Common.His.his.HospitalCode))//旧数据为GB2312编码
            {
                encode = Encoding.GetEncoding("GB2312");
            }
            // RecData is Base64 text of the encoded JSON, and invalid Base64 throws
            // FormatException.
            return encode.GetString(System.Convert.FromBase64String(rec.RecData));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private dynamic NewRecord()
        {
            dynamic newDataInfo = JsonConvert.DeserializeObject<ExpandoObject>(_EMPTY_DATA);
            ((INotifyPropertyChanged)newDataInfo).PropertyChanged += new PropertyChangedEventHandler(OnDataInfoPropertyChanged);
            // These fields are reset to null whatever the empty template holds.
            newDataInfo.YL_Date = null;
            newDataInfo.YL_Anes_Began = null;
            newDataInfo.Id = null;
            this.YongYaoList = new List<object>();
            this.ShuZhongList = new List<object>();
            newDataInfo.SZ_XueZhi = new HashSet<string>();
            newDataInfo.SZ_NiaoLiang = new HashSet<string>();
            newDataInfo.SZ_CuiYaoYi = new HashSet<string>();
            newDataInfo.ShouZhongAddedColumns = new HashSet<string>();
            return newDataInfo;
        }
    }
}
