/*
 * Backs a modal form that edits one quality-control sample, holding three choice lists and the
 * sample itself in properties stored through the base class's GetValue/SetValue. InitDatas fills
 * the concentration and level lists with fixed entries, while the equipment list is not set here.
 * SaveSampleInfo checks the sample's required fields in a fixed order, then adds or updates it
 * through a service call depending on whether it already has an Id. SampleInfo must be assigned
 * before saving, since every check reads it directly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.DictManagement.ViewModel.QualityControl
{
    class SampleEditModel:ModalViewModel
    {
        internal Fragment fragment;
        public Dictionary<object,object> HospitalEquipDatas {
            get { return (Dictionary<object,object>)base.GetValue(); }
            set { base.SetValue(value);}
        }
        public Dictionary<object,object> ConcentrationDatas {
            get { return (Dictionary<object,object>)base.GetValue(); }
            set { base.SetValue(value);}
        }
        public Dictionary<object,object> LevelFigureDatas {
            get { return (Dictionary<object,object>)base.GetValue(); }
            set { base.SetValue(value);}
        }
        public QcSampleInfo SampleInfo
        {
            get { return (QcSampleInfo)base.GetValue(); }
            set { base.SetValue(value); }
        }
        /// <summary>
        /// Each entry's key and value are the same string, so choosing "1:20" gives "1:20"
        /// whichever side is read.
        /// </summary>
        internal void InitDatas() {
            this.ConcentrationDatas = new Dictionary<object, object>() { { "1:4", "1:4" }, { "1:20", "1:20" }, { "1:40", "1:40" } };
            this.LevelFigureDatas = new Dictionary<object, object>() { { "1", "1" }, { "2", "2" }, { "3", "3" }, { "4", "4" }, { "5", "5" } };
        }
        /// <summary>
        /// Checks stop at the first gap, so one warning shows per save; without a Messager the save
        /// still stops, silently. Returns false when a check stops the save.
        /// </summary>
        internal async Task<bool> SaveSampleInfo() {

            if (string.IsNullOrEmpty(SampleInfo.EquipId)) {
                base.Messager?.Warning("请选择仪器");
                return false;
            }
            if (string.IsNullOrEmpty(SampleInfo.QualityControlName))
            {
                base.Messager?.Warning("请输入质控品名称");
                return false;
            }
            if (string.IsNullOrEmpty(SampleInfo.Batch))
            {
                base.Messager?.Warning("请输入批号");
                return false;
            }
            // LevelFigure is numeric, and 0 counts as unset; the level list only offers "1"
            // through "5".
            if (SampleInfo.LevelFigure == 0)
            {
                base.Messager?.Warning("请输入水平");
                return false;
            }
            if (string.IsNullOrEmpty(SampleInfo.Concentration))
            {
                base.Messager?.Warning("请输入浓度");
                return false;
            }
            // A null or empty Id marks a new record. The id returned under "data" is written back,
            // so saving again takes the edit branch rather than adding a duplicate.
            if (string.IsNullOrEmpty(SampleInfo.Id))
            {
                var id = await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.QC_SAMPLE_INFO_ADD).Json()
                .AddDataValues(SampleInfo).RequestOne<string>("data");
                this.SampleInfo.Id = id;
               
                RenneZa.His.Common.WdWinUtils.Alert("新增成功");
            }
            else {
                // The "data" value of the edit response is read but discarded; the alert waits
                // only for the request to finish.
                await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.QC_SAMPLE_INFO_EDIT).Json()
                .AddDataValues(SampleInfo).RequestOne<string>("data");
                RenneZa.His.Common.WdWinUtils.Alert("编辑成功");
            }
            // Nothing here catches a failing request, so any exception from it reaches the
            // awaiting caller instead of a false result.
            return true;
        }
    }
}
