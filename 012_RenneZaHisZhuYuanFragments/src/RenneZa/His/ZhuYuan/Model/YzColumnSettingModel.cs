/*
 * Holds one Boolean flag per column name, each stored in the underlying dictionary under a key
 * equal to that name. The constructor takes a separator-delimited list of names and wraps it in
 * SysConstant.SplitText. It then runs ReloadSysParamterSetting, which turns on the flag for every
 * name found in the list. GetPropertyInfos uses reflection to give callers the writable Boolean
 * flag properties, so they can walk the columns without naming each one.
 */
using System.Collections.Generic;
using System.Reflection;
using RenneZa.Common.Model;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Model
{
    /// <summary>
    /// Inherits GetBool and SetValue from DictionaryModel, and every flag below goes through them,
    /// so there is no backing field per column.
    /// </summary>
    public class YzColumnSettingModel : DictionaryModel
    {
        /// <summary>
        /// Separator-wrapped copy of the constructor argument; it stays empty when that argument is
        /// null or empty, and only the constructor and ReloadSysParamterSetting rewrite it.
        /// </summary>
        private string hiddenColumns;

        /// <summary>
        /// Exposes the fixed key string "HaveSetting"; because it is a get-only string property,
        /// GetPropertyInfos never returns it.
        /// </summary>
        public string HaveSettingKey => "HaveSetting";

        //设置初始值
        public YzColumnSettingModel(string hiddenColumns)
        {
            // Set first so the field is never null, even when the early return below skips the
            // rest.
            this.hiddenColumns = "";
            if(string.IsNullOrEmpty(hiddenColumns))
            {
                // With no list, ReloadSysParamterSetting is not run, so every flag keeps whatever
                // GetBool returns for an unset key.
                return;
            }

            //为了判断的时候统一方面、所以前后添加了分隔符
            var splitText = SysConstant.SplitText;
            // With separator S and input "A" + S + "B", the field becomes S + "A" + S + "B" + S,
            // so the first and last names are bounded like the middle one.
            this.hiddenColumns = string.Concat(splitText, hiddenColumns, splitText);

            // Calling it here fills the flags as soon as the object exists; the method wraps the
            // field once more, so after construction it carries two separators at each end.
            ReloadSysParamterSetting();
        }

        //加载column
        public void ReloadSysParamterSetting()
        {
            var splitText = SysConstant.SplitText;
            // Each call adds another separator at both ends; the extra ones do not change any
            // result, because every check below needs only one separator on each side of the name.
            hiddenColumns = splitText + hiddenColumns + splitText;
            // Each check looks for S + name + S, so a name that ends another name does not match:
            // with only "WillStopDate" listed, S + "StopDate" + S is absent and StopDate stays
            // unset, and the same holds for ExcuteDate inside NextExcuteDate. Matching is ordinal
            // and case-sensitive. Flags are only ever set to true here and never cleared, so a
            // flag that is already true stays true.
            if (hiddenColumns.Contains(splitText + "YiZhuType" + splitText)) YiZhuType = true;
            if (hiddenColumns.Contains(splitText + "BeginDate" + splitText)) BeginDate = true;
            if (hiddenColumns.Contains(splitText + "YzContent" + splitText)) YzContent = true;
            if (hiddenColumns.Contains(splitText + "YzStatus" + splitText)) YzStatus = true;
            if (hiddenColumns.Contains(splitText + "OnceCount" + splitText)) OnceCount = true;
            if (hiddenColumns.Contains(splitText + "TotalCount" + splitText)) TotalCount = true;
            if (hiddenColumns.Contains(splitText + "RunRate" + splitText)) RunRate = true;
            if (hiddenColumns.Contains(splitText + "HowGive" + splitText)) HowGive = true;
            if (hiddenColumns.Contains(splitText + "FirstAllDay" + splitText)) FirstAllDay = true;
            if (hiddenColumns.Contains(splitText + "SpecialUse" + splitText)) SpecialUse = true;
            if (hiddenColumns.Contains(splitText + "ExcuteDate" + splitText)) ExcuteDate = true;
            if (hiddenColumns.Contains(splitText + "DoctorZt" + splitText)) DoctorZt = true;
            if (hiddenColumns.Contains(splitText + "CheckBody" + splitText)) CheckBody = true;
            if (hiddenColumns.Contains(splitText + "BabyCount" + splitText)) BabyCount = true;
            if (hiddenColumns.Contains(splitText + "NeedSkinTest" + splitText)) NeedSkinTest = true;
            if (hiddenColumns.Contains(splitText + "ExecuteDept" + splitText)) ExecuteDept = true;
            if (hiddenColumns.Contains(splitText + "OpenDept" + splitText)) OpenDept = true;
            if (hiddenColumns.Contains(splitText + "OpenDoctor" + splitText)) OpenDoctor = true;
            if (hiddenColumns.Contains(splitText + "OpenDate" + splitText)) OpenDate = true;
            if (hiddenColumns.Contains(splitText + "WillStopDate" + splitText)) WillStopDate = true;
            if (hiddenColumns.Contains(splitText + "AuthDoctor" + splitText)) AuthDoctor = true;
            if (hiddenColumns.Contains(splitText + "AuthDate" + splitText)) AuthDate = true;
            if (hiddenColumns.Contains(splitText + "CheckNurse" + splitText)) CheckNurse = true;
            if (hiddenColumns.Contains(splitText + "CheckDate" + splitText)) CheckDate = true;
            if (hiddenColumns.Contains(splitText + "NextExcuteDate" + splitText)) NextExcuteDate = true;
            if (hiddenColumns.Contains(splitText + "DoctorName" + splitText)) DoctorName = true;
            if (hiddenColumns.Contains(splitText + "StopDate" + splitText)) StopDate = true;
            if (hiddenColumns.Contains(splitText + "NeedFaster" + splitText)) NeedFaster = true;
            if (hiddenColumns.Contains(splitText + "FareAttr" + splitText)) FareAttr = true;
            if (hiddenColumns.Contains(splitText + "IsZt" + splitText)) IsZt = true;
            if (hiddenColumns.Contains(splitText + "ReopenIdx" + splitText)) ReopenIdx = true;
            if (hiddenColumns.Contains(splitText + "IsPrinted" + splitText)) IsPrinted = true;
            if (hiddenColumns.Contains(splitText + "YzNo" + splitText)) YzNo = true;
        }

        /// <summary>
        /// Each flag reads and writes the dictionary entry whose key is the property's own name,
        /// the same string tested in ReloadSysParamterSetting; renaming a property means changing
        /// both strings to keep them linked.
        /// </summary>
        public bool YiZhuType
        {
            get { return GetBool("YiZhuType"); }
            set { SetValue(value, "YiZhuType"); }
        }

        public bool BeginDate
        {
            get { return GetBool("BeginDate"); }
            set { SetValue(value, "BeginDate"); }
        }

        public bool YzContent
        {
            get { return GetBool("YzContent"); }
            set { SetValue(value, "YzContent"); }
        }

        public bool YzStatus
        {
            get { return GetBool("YzStatus"); }
            set { SetValue(value, "YzStatus"); }
        }

        public bool OnceCount
        {
            get { return GetBool("OnceCount"); }
            set { SetValue(value, "OnceCount"); }
        }

        public bool TotalCount
        {
            get { return GetBool("TotalCount"); }
            set { SetValue(value, "TotalCount"); }
        }

        public bool RunRate
        {
            get { return GetBool("RunRate"); }
            set { SetValue(value, "RunRate"); }
        }

        public bool HowGive
        {
            get { return GetBool("HowGive"); }
            set { SetValue(value, "HowGive"); }
        }

        public bool FirstAllDay
        {
            get { return GetBool("FirstAllDay"); }
            set { SetValue(value, "FirstAllDay"); }
        }

        public bool SpecialUse
        {
            get { return GetBool("SpecialUse"); }
            set { SetValue(value, "SpecialUse"); }
        }

        public bool ExcuteDate
        {
            get { return GetBool("ExcuteDate"); }
            set { SetValue(value, "ExcuteDate"); }
        }

        public bool DoctorZt
        {
            get { return GetBool("DoctorZt"); }
            set { SetValue(value, "DoctorZt"); }
        }

        public bool CheckBody
        {
            get { return GetBool("CheckBody"); }
            set { SetValue(value, "CheckBody"); }
        }

        public bool BabyCount
        {
            get { return GetBool("BabyCount"); }
            set { SetValue(value, "BabyCount"); }
        }

        public bool NeedSkinTest
        {
            get { return GetBool("NeedSkinTest"); }
            set { SetValue(value, "NeedSkinTest"); }
        }

        public bool ExecuteDept
        {
            get { return GetBool("ExecuteDept"); }
            set { SetValue(value, "ExecuteDept"); }
        }

        public bool OpenDept
        {
            get { return GetBool("OpenDept"); }
            set { SetValue(value, "OpenDept"); }
        }

        public bool OpenDoctor
        {
            get { return GetBool("OpenDoctor"); }
            set { SetValue(value, "OpenDoctor"); }
        }

        public bool OpenDate
        {
            get { return GetBool("OpenDate"); }
            set { SetValue(value, "OpenDate"); }
        }

        public bool WillStopDate
        {
            get { return GetBool("WillStopDate"); }
            set { SetValue(value, "WillStopDate"); }
        }

        public bool AuthDoctor
        {
            get { return GetBool("AuthDoctor"); }
            set { SetValue(value, "AuthDoctor"); }
        }

        public bool AuthDate
        {
            get { return GetBool("AuthDate"); }
            set { SetValue(value, "AuthDate"); }
        }

        public bool CheckNurse
        {
            get { return GetBool("CheckNurse"); }
            set { SetValue(value, "CheckNurse"); }
        }

        public bool CheckDate
        {
            get { return GetBool("CheckDate"); }
            set { SetValue(value, "CheckDate"); }
        }

        public bool NextExcuteDate
        {
            get { return GetBool("NextExcuteDate"); }
            set { SetValue(value, "NextExcuteDate"); }
        }

        public bool DoctorName
        {
            get { return GetBool("DoctorName"); }
            set { SetValue(value, "DoctorName"); }
        }

        public bool StopDate
        {
            get { return GetBool("StopDate"); }
            set { SetValue(value, "StopDate"); }
        }

        public bool NeedFaster
        {
            get { return GetBool("NeedFaster"); }
            set { SetValue(value, "NeedFaster"); }
        }

        public bool FareAttr
        {
            get { return GetBool("FareAttr"); }
            set { SetValue(value, "FareAttr"); }
        }

        public bool IsZt
        {
            get { return GetBool("IsZt"); }
            set { SetValue(value, "IsZt"); }
        }

        public bool ReopenIdx
        {
            get { return GetBool("ReopenIdx"); }
            set { SetValue(value, "ReopenIdx"); }
        }

        public bool IsPrinted
        {
            get { return GetBool("IsPrinted"); }
            set { SetValue(value, "IsPrinted"); }
        }

        /// <summary>
        /// A new column needs a property like this one and a matching check in
        /// ReloadSysParamterSetting; GetPropertyInfos picks it up with no further change.
        /// </summary>
        public bool YzNo
        {
            get { return GetBool("YzNo"); }
            set { SetValue(value, "YzNo"); }
        }

        /// <summary>
        /// Returns the flag properties through reflection rather than a fixed list, so callers
        /// follow whatever flags the class declares.
        /// </summary>
        public List<PropertyInfo> GetPropertyInfos()
        {
            var propertyInfos = new List<PropertyInfo>();
            // GetType() gives the runtime type, so public properties of a subclass are included
            // too; GetProperties does not guarantee any order, so callers should not rely on the
            // order of the list.
            var propertys = this.GetType().GetProperties();
            foreach (var item in propertys)
            {
                // The filter below keeps a property only if it has a setter, its type name
                // contains "Boolean", and the assembly of its declaring module is named
                // RenneZa.His.ZhuYuan. That drops the get-only HaveSettingKey, any string
                // property, and any Boolean property declared by a type in another assembly, such
                // as a base class defined elsewhere.
                var typeName = item.PropertyType.Name;
                //只取Boolean类型的，String类型的属性都为系统配置属性
                if (item.CanWrite && typeName.Contains("Boolean") && "RenneZa.His.ZhuYuan".Equals(item.Module.Assembly.GetName().Name))
                {
                    propertyInfos.Add(item);
                }
            }
            // An empty list, not null, comes back when no property passes the filter.
            return propertyInfos;
        }
    }
}
