/*
 * Extends the MzYzRec order record with state for a row-based entry form and a few extra codes,
 * lists and flags. For most form rows there is a visibility flag and a focus flag. Every stored
 * property reads and writes through the inherited GetString/GetBool/GetInt/GetValue and SetValue
 * calls, keyed by its own name, so each getter and setter pair must use the same key string.
 * Amount and IsSelfFunded are the only properties with no key of their own. Amount multiplies two
 * inherited fields on each read, and IsSelfFunded maps onto the inherited SelfFunded number.
 */
using System.Collections.Generic;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.ViewModel
{
    public partial class MzYzRecViewModel : MzYzRec
    {
        /// <summary>
        /// 处置项目清单编码、收费编码：与给药途径的输液项目(oplistcode/feeoplistcode)对照
        /// </summary>
        public string HyzListCode
        {
            // The key is the property's own name, and each SetValue call in this class passes the
            // value first and the key second.
            get { return GetString("HyzListCode"); }
            set { SetValue(value, "HyzListCode"); }
        }

        public string HyzCode
        {
            get { return GetString("HyzCode"); }
            set { SetValue(value, "HyzCode"); }
        }

        /// <summary>
        /// 医嘱所属处方的明细，护士站只列有处方的医嘱
        /// </summary>
        public List<object> RecipeList
        {
            // The stored object is cast to List<object>. A stored value of another type makes this
            // getter throw InvalidCastException, while a null value comes back as null.
            get { return (List<object>)GetValue("RecipeList"); }
            set { SetValue(value, "RecipeList"); }
        }

        public bool IsSelect
        {
            // This selection mark is kept in the same keyed store as the order's data fields, not
            // in a separate collection.
            get { return GetBool("IsSelect"); }
            set { SetValue(value, "IsSelect"); }
        }

        public string GroupFlag
        {
            // This string is stored apart from the boolean IsGroup and the group number FenZuNo
            // further down, and nothing in this class keeps the three in step.
            get { return GetString("GroupFlag"); }
            set { SetValue(value, "GroupFlag"); }
        }
        /// <summary>
        /// 医嘱类型行是否可见
        /// </summary>
        public bool IsYzTypeCodeVis
        {
            // From here on, most form rows come as a pair: an Is...Vis flag for whether the row
            // shows and a ...Focuse flag for whether it takes focus. The two are stored under
            // separate keys, so setting one never changes the other.
            get { return GetBool("IsYzTypeCodeVis"); }
            set { SetValue(value, "IsYzTypeCodeVis"); }
        }

        public bool IsYZThingVis
        {
            get { return GetBool("IsYZThingVis"); }
            set { SetValue(value, "IsYZThingVis"); }
        }
        public bool YzThingFocuse
        {
            get { return GetBool("YzThingFocuse"); }
            set { SetValue(value, "YzThingFocuse"); }
        }


        public string NameItemStyle
        {
            // The style name is kept as plain text, and nothing in this class checks its value.
            get { return GetString("NameItemStyle"); }
            set { SetValue(value, "NameItemStyle"); }
        }


        public int ColumnCount
        {
            // The value is read through GetInt, and no range is enforced here, so zero or negative
            // counts are accepted as given.
            get { return GetInt("ColumnCount"); }
            set { SetValue(value, "ColumnCount"); }
        }

        /// <summary>
        /// 用药途径行是否可见
        /// </summary>
        public bool IsDrugWayVis
        {
            get { return GetBool("IsDrugWayVis"); }
            set { SetValue(value, "IsDrugWayVis"); }
        }


        public bool DrugWayFocuse
        {
            get { return GetBool("DrugWayFocuse"); }
            set { SetValue(value, "DrugWayFocuse"); }
        }

        /// <summary>
        /// 单次剂量行是否可见
        /// </summary>
        public bool IsSingleNumVis
        {
            get { return GetBool("IsSingleNumVis"); }
            set { SetValue(value, "IsSingleNumVis"); }
        }

        public bool SingleNumFocuse
        {
            get { return GetBool("SingleNumFocuse"); }
            set { SetValue(value, "SingleNumFocuse"); }
        }

        /// <summary>
        /// 频次行是否可见
        /// </summary>
        public bool IsFrequenceVis
        {
            get { return GetBool("IsFrequenceVis"); }
            set { SetValue(value, "IsFrequenceVis"); }
        }
        public bool FrequenceFocuse
        {
            get { return GetBool("FrequenceFocuse"); }
            set { SetValue(value, "FrequenceFocuse"); }
        }


        /// <summary>
        /// 疗程行是否可见
        /// </summary>
        public bool IsLiaoChengVis
        {
            get { return GetBool("IsLiaoChengVis"); }
            set { SetValue(value, "IsLiaoChengVis"); }
        }
        public bool LiaoChengFocuse
        {
            get { return GetBool("LiaoChengFocuse"); }
            set { SetValue(value, "LiaoChengFocuse"); }
        }



        /// <summary>
        /// 附属行是否可见
        /// </summary>
        public bool IsFuShuVis
        {
            get { return GetBool("IsFuShuVis"); }
            set { SetValue(value, "IsFuShuVis"); }
        }
        public bool FuShuFocuse
        {
            get { return GetBool("FuShuFocuse"); }
            set { SetValue(value, "FuShuFocuse"); }
        }


        /// <summary>
        /// 总量行
        /// </summary>
        public bool IsTotalNumVis
        {
            get { return GetBool("IsTotalNumVis"); }
            set { SetValue(value, "IsTotalNumVis"); }
        }
        public bool TotalNumFocuse
        {
            get { return GetBool("TotalNumFocuse"); }
            set { SetValue(value, "TotalNumFocuse"); }
        }


        /// <summary>
        /// 接收科室行
        /// </summary>
        public bool IsRecvDeptVis
        {
            get { return GetBool("IsRecvDeptVis"); }
            set { SetValue(value, "IsRecvDeptVis"); }
        }
        public bool RecvDeptFocuse
        {
            get { return GetBool("RecvDeptFocuse"); }
            set { SetValue(value, "RecvDeptFocuse"); }
        }

        public Dictionary<object, object> RecvDeptDict
        {
            // The same cast rule applies as for RecipeList. A stored object that is not a
            // Dictionary<object, object> throws on read, and null is returned as null.
            get { return (Dictionary<object, object>)GetValue("RecvDeptDict"); }
            set { SetValue(value, "RecvDeptDict"); }
        }


        /// <summary>
        /// 加急行
        /// </summary>
        public bool IsExpeditedVis
        {
            get { return GetBool("IsExpeditedVis"); }
            set { SetValue(value, "IsExpeditedVis"); }
        }
        /// <summary>
        /// This focus flag keeps the Is prefix, unlike its neighbours, and its key string matches
        /// that name exactly.
        /// </summary>
        public bool IsExpeditedFocuse
        {
            get { return GetBool("IsExpeditedFocuse"); }
            set { SetValue(value, "IsExpeditedFocuse"); }
        }


        public bool IsDoctorZTVis
        {
            // This is the visibility flag for the doctor's set row. Its focus counterpart is
            // DocZhuTuoFocuse below, which spells the row differently, so a search for one name
            // does not find the other.
            get { return GetBool("IsDoctorZTVis"); }
            set { SetValue(value, "IsDoctorZTVis"); }
        }


        /// <summary>
        /// 医生组套行
        /// </summary>
        public bool DocZhuTuoFocuse
        {
            get { return GetBool("DocZhuTuoFocuse"); }
            set { SetValue(value, "DocZhuTuoFocuse"); }
        }

        public bool DocZhuTuoFocuseOpen
        {
            // This is a second flag for the same row, stored under its own key and independent of
            // DocZhuTuoFocuse.
            get { return GetBool("DocZhuTuoFocuseOpen"); }
            set { SetValue(value, "DocZhuTuoFocuseOpen"); }
        }


        public bool IsCheckBodyVis
        {
            get { return GetBool("IsCheckBodyVis"); }
            set { SetValue(value, "IsCheckBodyVis"); }
        }
        //治疗要求行 
        public bool CheckBodyFoucse
        {
            // The key keeps the spelling Foucse, unlike most focus keys here, and the same holds
            // for SpecialUseFoucse and SendDateFoucse. Any code that reads the store by key must
            // use these exact strings.
            get { return GetBool("CheckBodyFoucse"); }
            set { SetValue(value, "CheckBodyFoucse"); }
        }


        public bool IsSpecialUsageVis
        {
            get { return GetBool("IsSpecialUsageVis"); }
            set { SetValue(value, "IsSpecialUsageVis"); }
        }
        /// <summary>
        /// 特殊用法
        /// </summary>
        public bool SpecialUseFoucse
        {
            get { return GetBool("SpecialUseFoucse"); }
            set { SetValue(value, "SpecialUseFoucse"); }
        }

        /// <summary>
        /// 送检时间行
        /// </summary>
        public bool IsSendDateVis
        {
            get { return GetBool("IsSendDateVis"); }
            set { SetValue(value, "IsSendDateVis"); }
        }

        public bool SendDateFoucse
        {
            get { return GetBool("SendDateFoucse"); }
            set { SetValue(value, "SendDateFoucse"); }
        }



        public string TotalUnitInfo
        {
            // The total's unit text is stored as a free string and is not derived from any other
            // field in this class.
            get { return GetString("TotalUnitInfo"); }
            set { SetValue(value, "TotalUnitInfo"); }
        }


        /// <summary>
        /// 皮试行
        /// </summary>
        public bool IsPiShiVis
        {
            get { return GetBool("IsPiShiVis"); }
            set { SetValue(value, "IsPiShiVis"); }
        }

        public bool PiShiFocuse
        {
            get { return GetBool("PiShiFocuse"); }
            set { SetValue(value, "PiShiFocuse"); }
        }

        /// <summary>
        /// 协助执行科室
        /// </summary>
        public bool AssistexecDeptFocuse
        {
            // This focus flag has no matching visibility flag in this class.
            get { return GetBool("AssistexecDeptFocuse"); }
            set { SetValue(value, "AssistexecDeptFocuse"); }
        }





        /// <summary>
        /// 执行项目 原因项目代码
        /// </summary>
        public string CountryYbCode
        {
            // The code and the name are separate keys and are not kept in step, so setting one
            // leaves the other unchanged.
            get { return GetString("CountryYbCode"); }
            set { SetValue(value, "CountryYbCode"); }
        }
        /// <summary>
        /// 执行项目 原因项目名称
        /// </summary>
        public string CountryYbName
        {
            get { return GetString("CountryYbName"); }
            set { SetValue(value, "CountryYbName"); }
        }

        public bool MinPackageNumFocuse
        {
            // This is another focus flag with no visibility partner here.
            get { return GetBool("MinPackageNumFocuse"); }
            set { SetValue(value, "MinPackageNumFocuse"); }
        }





        /// <summary>
        /// 长处方
        /// </summary>
        public bool IsLongPrescriptionFocuse
        {
            get { return GetBool("IsLongPrescriptionFocuse"); }
            set { SetValue(value, "IsLongPrescriptionFocuse"); }
        }
        public bool IsLongPrescriptionVis
        {
            get { return GetBool("IsLongPrescriptionVis"); }
            set { SetValue(value, "IsLongPrescriptionVis"); }
        }




        /// <summary>
        /// 自费
        /// </summary>
        public bool SelfFundedFocuse
        {
            get { return GetBool("SelfFundedFocuse"); }
            set { SetValue(value, "SelfFundedFocuse"); }
        }
        public bool IsSelfFundedVis
        {
            get { return GetBool("IsSelfFundedVis"); }
            set { SetValue(value, "IsSelfFundedVis"); }
        }


        public bool IsSelfFunded
        {
            // Only the exact value 1 reads as true. For example, a SelfFunded of 2 reads false,
            // and writing false back stores 0, so a read-then-write narrows the field to 0 or 1.
            get { return SelfFunded == 1; }
            set { SelfFunded = value ? 1 : 0; }
        }

        /// <summary>Entry kind of the order from the server ("1" entered on another's behalf, "3" sick-leave note).</summary>
        public string ColectFlag
        {
            get { return GetString("ColectFlag"); }
            set { SetValue(value, "ColectFlag"); }
        }

        /// <summary>Amount of one dose of this order: unit price times single quantity.</summary>
        public decimal Amount
        {
            // The value is computed on every read and never stored. For example, a unit price of
            // 12.50 with a single quantity of 2 gives 25.00, and changing either input changes the
            // next read.
            get { return UnitPrice * SingleNum; }
        }

        /// <summary>Whether the order belongs to a group (the history window's group marks).</summary>
        public bool IsGroup
        {
            // IsGroup is stored independently of FenZuNo, so a group number can be set while
            // IsGroup is false.
            get { return GetBool("IsGroup"); }
            set { SetValue(value, "IsGroup"); }
        }

        /// <summary>Group number of a grouped order.</summary>
        public string FenZuNo
        {
            get { return GetString("FenZuNo"); }
            set { SetValue(value, "FenZuNo"); }
        }

        /// <summary>Outpatient visit sequence the order was written in.</summary>
        public string MenZhenXuHao
        {
            get { return GetString("MenZhenXuHao"); }
            set { SetValue(value, "MenZhenXuHao"); }
        }

        /// <summary>Whether an infusion record of the order is still open.</summary>
        public bool IsOpen
        {
            get { return GetBool("IsOpen"); }
            set { SetValue(value, "IsOpen"); }
        }
    }


}
