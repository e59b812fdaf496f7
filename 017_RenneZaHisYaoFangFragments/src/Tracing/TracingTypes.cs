using System.Collections.Generic;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 追溯码绑定状态
    /// </summary>
    public enum UpBindStatus
    {
        未绑定 = 0,
        已绑定 = 1
    }

    /// <summary>
    /// 追溯码查询方式：按码值或按药品编码
    /// </summary>
    public enum DrugQryType
    {
        值 = 1,
        编码 = 2
    }

    /// <summary>
    /// 追溯项目类别
    /// </summary>
    public enum ItemType
    {
        药品 = 1,
        耗材 = 2
    }

    /// <summary>
    /// 绑定时项目的查询方式
    /// </summary>
    public enum ItemQryType
    {
        编码 = 1,
        名称 = 2
    }

    /// <summary>
    /// 容器类别：YTHZ 一体化整盘，YTHZPH 一体化整盘（按批号）
    /// </summary>
    public enum ContainerType
    {
        YTHZ = 1,
        YTHZPH = 2
    }

    /// <summary>
    /// 容器登记的上传方式
    /// </summary>
    public enum Reg3UploadStatus
    {
        单品上传 = 1,
        包装箱上传 = 2
    }

    /// <summary>
    /// 追溯码上传来源
    /// </summary>
    public enum TraceUploadType
    {
        Client = 1,
        AppService = 2
    }

    /// <summary>
    /// 追溯平台的应答：IsSuccess 为平台返回 code "1"，InputString 为发出的请求，ResultVar 为平台原文
    /// </summary>
    public class TracingApiResult
    {
        public bool IsSuccess { get; set; }
        public string InputString { get; set; }
        public string ResultVar { get; set; }
    }

    /// <summary>
    /// 追溯码绑定（查询绑定与绑定的应答）
    /// </summary>
    public class DrugApiBindTrace : TracingApiResult
    {
        public string CodeValue { get; set; }
        public int BindingStatus { get; set; }
        public string UniqueID { get; set; }
        /// <summary>
        /// 药品已按查询的状态绑定
        /// </summary>
        public bool IsDrugBind { get; set; }
        /// <summary>
        /// 绑定后的容器码
        /// </summary>
        public string ContainsID { get; set; }
        public int ContainerType { get; set; }
        /// <summary>
        /// 赋码状态 0全部登记成功 1部分登记成功 2全部失败
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 1 为本院自行处理
        /// </summary>
        public int Num { get; set; }
        public string BILLNO { get; set; }
        /// <summary>
        /// 发药状态
        /// </summary>
        public int Valid { get; set; }
    }

    /// <summary>
    /// 追溯码的包装信息（证号、批号与各级包装）
    /// </summary>
    public class DrugApiInPackages : TracingApiResult
    {
        /// <summary>
        /// 追溯码已同步到平台
        /// </summary>
        public bool IsApiSyncs { get; set; }
        public string ZS { get; set; }
        public string PH { get; set; }
        public string BARCODE1 { get; set; }
        public string barcode { get; set; }
        public List<InPackageCode> InPackages { get; set; } = new List<InPackageCode>();

        public List<T> GetList<T>() where T : InPackageCode => InPackages.ConvertAll(p => p as T).FindAll(p => p != null);
    }

    /// <summary>
    /// 一级包装
    /// </summary>
    public class InPackageCode
    {
        public string Code { get; set; }
        /// <summary>
        /// 包装单位（单位表 R_ConversionID）
        /// </summary>
        public object RConversionID { get; set; }
        public decimal Qty { get; set; }
    }

    /// <summary>
    /// 绑定时随码上送的药品信息
    /// </summary>
    public class HrApiInDetailCodes
    {
        public string TraceCode { get; set; }
        public string ItemName { get; set; }
        public string ItemCode { get; set; }
        public string ItemSpec { get; set; }
    }

    /// <summary>
    /// 平台 SXZS 调用的一条码与数量（-1 只查询，0 校验同步）
    /// </summary>
    public class CodeDs
    {
        public string Code { get; set; }
        public decimal Qty { get; set; }
    }

    /// <summary>
    /// 容器登记（SPD27070R003）的请求
    /// </summary>
    public class DrugApiRegReqModal3
    {
        public bool IsMulti { get; set; }
        public string ContainsID { get; set; }
        public int ContainerType { get; set; }
        public string BusiCode { get; set; }
        public int BusiType { get; set; }
        public string BillNo { get; set; }
        public int DispStatus { get; set; }
        public int RegStatus { get; set; }
        public List<Dictionary<string, object>> Items { get; set; }
        public List<Dictionary<string, object>> Details { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public string UsedDep { get; set; }
        public string RegTraceCode { get; set; }
        public string UsedDepName { get; set; }
        public string Unit { get; set; }
        public string RConversionId { get; set; }
        public string OprId { get; set; }
        public bool SelfDeal { get; set; }
    }

    /// <summary>
    /// 上传平台的一条追溯子码信息
    /// </summary>
    public class InDrugTraceChildInfoHR
    {
        public string BigPackI { get; set; }
        public string TraceCode { get; set; }
        public object BigQty { get; set; }
        public string ProdA { get; set; }
        public string ProdADdr { get; set; }
        public string ProdP { get; set; }
        public string CertNo { get; set; }
        public string BatchNo { get; set; }
        public object ProdT { get; set; }
        public object ProdTEnd { get; set; }
        public string GMP { get; set; }
        public string GMPA { get; set; }
        public string MachineModel { get; set; }
        public string RegCode { get; set; }
        public string RegAName { get; set; }
        public string PharForm { get; set; }
        public string PharAName { get; set; }
        public string BusinessT { get; set; }
        public string StoCon { get; set; }
        public string StoCar { get; set; }
        public string RtpCode { get; set; }
        public string SputumSCCMDR { get; set; }
        public string AttribInd { get; set; }
        public string UnqualDeclaration { get; set; }
        public string Declaration { get; set; }
        public string PackageIndex { get; set; }
        public string PackageTag { get; set; }
        public string UnboxType { get; set; }
        public string ProdOrgCode { get; set; }
        public string ProdOrgName { get; set; }
        public string ProdLic { get; set; }
        public object StoCodeAccepted { get; set; }
        public object StoCodeAcceptedHigh { get; set; }
    }

    /// <summary>
    /// YF_ZY_UpdateTracing 返回的一条追溯码
    /// </summary>
    public class TracingCodeModal
    {
        public string TracingCode { get; set; }
        public int TracingState { get; set; }
        public string BarCode1 { get; set; }
    }

    /// <summary>
    /// 发给发药机的取药条码消息
    /// </summary>
    public class EZSDrugBarcode
    {
        public string barCode { get; set; }
        public int batchNo { get; set; }
        public string wcsReqId { get; set; }
        public string machineCode { get; set; }
        public string invokePoint { get; set; }
        public string operCode { get; set; }
        public string DelverFlag { get; set; }
    }

    /// <summary>
    /// 药库 RabbitMQ 消息：ExtParams 为队列名，MQData 为消息正文
    /// </summary>
    public class WmsRabbitMqQueueModal
    {
        public string ExtParams { get; set; }
        public string MQData { get; set; }
    }

    /// <summary>
    /// 发药费用记录
    /// </summary>
    public class financeFeeDetailInfo
    {
        public string createDate { get; set; }
        public string invoiceNo { get; set; }
        public string billNo { get; set; }
        public string invoiceDate { get; set; }
        public string validatede { get; set; }
        public string entryOper { get; set; }
        public string operCode { get; set; }
    }
}
