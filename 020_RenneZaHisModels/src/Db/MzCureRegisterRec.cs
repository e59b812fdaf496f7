namespace RenneZa.His.Models.Db
{
    using Newtonsoft.Json;
    using RenneZa.Common.Model;

    /// <summary>
    /// 治疗登记(Setfile(MzCureRegisterRec)：Setid-(KC30)治疗登记)
    /// </summary>
    public class MzCureRegisterRec : DictionaryModel
    {
        /// <summary>
        /// 取得或设置 编号(YDJYD****)。
        /// </summary>
        [JsonProperty]
        public string SerialNo
        {
            // The text is stored as given; the pattern in the summary is not checked here.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 取得或设置 流水号(关联处方 挂号 计费 执行表 的流水号)。
        /// </summary>
        [JsonProperty]
        public string FlowNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 取得或设置 医嘱编码(不包含医保字段)。
        /// </summary>
        [JsonProperty]
        public string YzCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 取得或设置 执行结果。
        /// </summary>
        [JsonProperty]
        public string PsResult
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 皮试的批号。
        /// </summary>
        [JsonProperty]
        public string PsDrugBatchNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 护士编码。
        /// </summary>
        [JsonProperty]
        public string PsNurseId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 皮试护士姓名。
        /// </summary>
        [JsonProperty]
        public string PsNurseName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 医院编码。
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 状态(0初始 1 已执行 2 已经同步)。
        /// </summary>
        [JsonProperty]
        public string Status
        {
            // Status is a string, so the states are compared as text such as "1", not as numbers;
            // nothing here limits it to the three listed values or enforces their order.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 取得或设置 执行次数。
        /// </summary>
        [JsonProperty]
        public string ExeTimes
        {
            // Also text; counting executions needs parsing, and an empty or non-numeric value is
            // accepted.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 取得或设置 执行科室ID。
        /// </summary>
        [JsonProperty]
        public string DeptId
        {
            // Held as a string, unlike the long ids in the template classes.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Json.NET can create instances through this parameterless constructor.
        /// </summary>
        public MzCureRegisterRec()
        {
        }
    }
}
