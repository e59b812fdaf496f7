/*
 * Turns a separator-delimited list of column names for the outpatient order grid into one bool
 * flag per column, set to true when that column is to be hidden. The constructor wraps the raw
 * list in SysConstant.SplitText, keeps it in a private field, and calls ReloadSysParamterSetting,
 * which matches each known column name against that field. The flags are read and written through
 * the inherited GetBool and SetValue. GetPropertyInfos uses reflection to gather the writable bool
 * flags, so callers can walk every column flag without naming each one.
 */
using RenneZa.Common.Model;
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace RenneZa.His.MenZhen.Fragments.Model
{
    /// <summary>
    /// 门诊医嘱隐藏列设置
    /// </summary>
    public class MzYzColumnSettingModel:DictionaryModel
    {
        /// <summary>
        /// Holds the column list wrapped in separators; it stays empty when the constructor
        /// receives null or empty input.
        /// </summary>
        private string hiddenColumns;

        public MzYzColumnSettingModel(string hiddenColumns)
        {
            this.hiddenColumns = "";
            // On null or empty input the constructor returns before any flag is set, so the field
            // stays empty and ReloadSysParamterSetting is never called.
            if (String.IsNullOrEmpty(hiddenColumns))
                return;
            var splitText =  SysConstant.SplitText;
            // Wrapping puts a separator on both sides of every name, including the first and last,
            // so each can be matched as separator+name+separator; with separator S, the input
            // "PiShi S KDate" becomes "S PiShi S KDate S".
            this.hiddenColumns = splitText + hiddenColumns + splitText;

            ReloadSysParamterSetting();
        }

        public void ReloadSysParamterSetting()
        {
            var splitText = SysConstant.SplitText;
            // Each run adds one more separator pair around the whole list; matching still works,
            // since every name stays bounded by separators.
            hiddenColumns = splitText + hiddenColumns + splitText;

            // Matching the whole bounded token stops one name from matching inside a longer one.
            // String.Contains is ordinal and case-sensitive, so "kdate" would not set KDate. Flags
            // are only ever set to true here; a name absent from the list leaves its flag
            // unchanged.
            if (hiddenColumns.Contains(splitText + "YiZhuType" + splitText))
                YiZhuType = true;
            if (hiddenColumns.Contains(splitText + "YzContent" + splitText))
                YzContent = true;
            if (hiddenColumns.Contains(splitText + "YBCode" + splitText))
                YBCode = true;
            if (hiddenColumns.Contains(splitText + "YBName" + splitText))
                YBName = true;
            if (hiddenColumns.Contains(splitText + "DrugWay" + splitText))
                DrugWay = true;
            if (hiddenColumns.Contains(splitText + "Frequence" + splitText))
                Frequence = true;
            if (hiddenColumns.Contains(splitText + "SingleNum" + splitText))
                SingleNum = true;
            if (hiddenColumns.Contains(splitText + "MeasureUnit" + splitText))
                MeasureUnit = true;
            if (hiddenColumns.Contains(splitText + "LiaoCheng" + splitText))
                LiaoCheng = true;
            if (hiddenColumns.Contains(splitText + "FuShu" + splitText))
                FuShu = true;
            if (hiddenColumns.Contains(splitText + "TotalNum" + splitText))
                TotalNum = true;
            if (hiddenColumns.Contains(splitText + "MinPackageName" + splitText))
                MinPackageName = true;
            if (hiddenColumns.Contains(splitText + "PiShi" + splitText))
                PiShi = true;
            if (hiddenColumns.Contains(splitText + "RecvDept" + splitText))
                RecvDept = true;
            if (hiddenColumns.Contains(splitText + "AssistDept" + splitText))
                AssistDept = true;
            if (hiddenColumns.Contains(splitText + "Expedited" + splitText))
                Expedited = true;
            if (hiddenColumns.Contains(splitText + "ZhuTuo" + splitText))
                ZhuTuo = true;
            if (hiddenColumns.Contains(splitText + "SelfFunded" + splitText))
                SelfFunded = true;
            if (hiddenColumns.Contains(splitText + "LongPrescription" + splitText))
                LongPrescription = true;
            if (hiddenColumns.Contains(splitText + "CheckBody" + splitText))
                CheckBody = true;
            if (hiddenColumns.Contains(splitText + "SpecialUse" + splitText))
                SpecialUse = true;
            if (hiddenColumns.Contains(splitText + "KDate" + splitText))
                KDate = true;
            if (hiddenColumns.Contains(splitText + "Status" + splitText))
                Status = true;

        }

        //医嘱类型
        public bool YiZhuType
        {
            // Like every flag below, this one has no field in this class; its value goes through
            // the inherited GetBool and SetValue.
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //医嘱内容
        public bool YzContent
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //医保代码
        public bool YBCode
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //医保名称
        public bool YBName
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //给药方式
        public bool DrugWay
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //频次
        public bool Frequence
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //单次剂量
        public bool SingleNum
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //剂量单位
        public bool MeasureUnit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //疗程
        public bool LiaoCheng
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //付数
        public bool FuShu
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //总量
        public bool TotalNum
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //药品包装
        public bool MinPackageName
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool PiShi
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //接收科室
        public bool RecvDept
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool AssistDept
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //加急
        public bool Expedited
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool ZhuTuo
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //自费
        public bool SelfFunded
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool LongPrescription
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool CheckBody
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //特殊
        public bool SpecialUse
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool KDate
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        //状态
        public bool Status
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public string HaveSettingKey
        {
            // A fixed key string; because it is get-only and not bool, GetPropertyInfos never
            // returns it.
            get { return "MzYzHiddenColumnHaveSetting"; }
        }

        /// <summary>
        /// 获取该实体里所有bool变量
        /// </summary>
        /// <returns></returns>
        public List<PropertyInfo> GetPropertyInfos()
        {
            var propertyInfos = new List<PropertyInfo>();
            foreach (var propertyInfo in this.GetType().GetProperties())
            {
                var typeName = propertyInfo.PropertyType.Name;
                // Keeps only properties that have a setter, have a type name containing "Boolean",
                // and come from a module named RenneZa.His.MenZhen.dll. Bool properties from types
                // in any other module are therefore left out, even if they are public on this
                // instance.
                if (propertyInfo.CanWrite && typeName.Contains("Boolean") && "RenneZa.His.MenZhen.dll".Equals(propertyInfo.Module.Name))
                    propertyInfos.Add(propertyInfo);
            }
            // The order follows GetType().GetProperties(), which .NET does not guarantee to match
            // declaration order.
            return propertyInfos;
        }
    }
}
