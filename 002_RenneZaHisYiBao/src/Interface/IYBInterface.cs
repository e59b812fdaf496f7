using System.Collections.Generic;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Common;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using Renneza.Service.Client;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Interface
{
    /// <summary>
    /// 医保接口
    /// </summary>
    public interface IYBInterface
    {
        /// <summary>
        /// 接口Id
        /// </summary>
        /// <returns></returns>
        int Id();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        bool Init(YBContext context);

        /// <summary>
        /// 获取上下文
        /// </summary>
        /// <returns></returns>
        YBContext GetContext();

        /// <summary>
        /// 获取患者列表
        /// </summary>
        /// <returns></returns>
        List<YBPatient> GetPatients();

        /// <summary>
        /// Returns the same YBPatient list type as GetPatients, so callers can handle both results
        /// alike. The two lookups are separate members, though, and an implementation may return
        /// different patients from each.
        /// </summary>
        List<YBPatient> GetPatientByEc();

        /// <summary>
        /// 住院登记
        /// </summary>
        List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient);

        /// <summary>
        /// 住院登记撤销
        /// </summary>
        void ZhuYuanDengJiUndo(YBZhuYuanPatient patient);

        /// <summary>
        /// 校验 
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        bool Validate(YBValidateType type, object data);

        /// <summary>
        /// 取输入参数
        /// </summary>
        /// <param name="groups"></param>
        /// <returns></returns>
        List<YBInputPropertyGroup> InputParameters(List<YBInputPropertyConfGroup> groups);

        /// <summary>
        /// 设置context
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        void OnSetContextData(YBDataProperty key, object data);

        /// <summary>
        /// 删除病人费用明细
        /// </summary>
        /// <param name="patient"></param>
        void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient);


        /// <summary>
        /// 上传费用明细
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="detailList"></param>
        List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList);

        /// <summary>
        /// 取已上传的费用明细条数
        /// </summary>
        /// <returns></returns>
        int GetUploadCostDetailNumber();

        /// <summary>
        /// 出院
        /// </summary>
        /// <param name="patient"></param>
        void ChuYuan(YBZhuYuanPatient patient);

        /// <summary>
        /// 出院结算
        /// </summary>
        YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan);


        /// <summary>
        /// 出院结算结果处理
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="jieSuanInfo"></param>
        void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo);

        /// <summary>
        /// 医保结算撤销
        /// </summary>
        /// <param name="patient"></param>
        void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient);

        /// <summary>
        /// This is a separate member from ZhuYuanJieSuanUndo, so callers choose one or the other
        /// for each case. It returns nothing, so a failure can reach the caller only as an
        /// exception or through messages the implementation shows itself.
        /// </summary>
        void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient);

        /// <summary>
        /// 出院撤销
        /// </summary>
        void ChuYuanUndo(YBZhuYuanPatient patient);


        /// <summary>
        /// 下载目录信息
        /// </summary>
        /// <param name="type"></param>
        string DownloadMuLu(string type);

        /// <summary>
        /// 上传目录明细
        /// </summary>
        /// <param name="list"></param>
        List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list);

        /// <summary>
        /// 查询目录明细
        /// </summary>
        /// <param name="list"></param>
        List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list);

        /// <summary>
        /// 删除审核信息
        /// </summary>
        /// <param name="list"></param>
        List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list);

        /// <summary>
        /// 删除申请信息
        /// </summary>
        /// <param name="list"></param>
        List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list);

        /// <summary>
        /// 门诊登记
        /// </summary>
        /// <param name="patient"></param>
        YBMenZhenJieSuan MenZhenDengJi(YBMenZhenPatient patient);

        /// <summary>
        /// 门诊上传处方
        /// </summary>
        /// <param name="patient"></param>
        YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> chuFangList);

        /// <summary>
        /// 门诊结算
        /// </summary>
        /// <param name="patient"></param>
        YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList);

        /// <summary>
        /// 门诊结算退款
        /// </summary>
        /// <param name="patient"></param>
        List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient);

        /// <summary>
        /// This takes no patient, so the answer rests entirely on state the implementation already
        /// holds, such as the context given to Init or data set through OnSetContextData. Calling
        /// it before that state exists leaves the result to the implementation.
        /// </summary>
        bool MenZhenIsHaveYuJieSuan();
        /// <summary>
        /// 门诊结算撤销
        /// </summary>
        /// <param name="patient"></param>
        void MenZhenJieSuanUndo(YBMenZhenPatient patient);

        /// <summary>
        /// 门诊结算确认
        /// </summary>
        /// <param name="patient"></param>
        void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo);

        /// <summary>
        /// 打印结算单
        /// </summary>
        void PrintJieSuanDan(YBMenZhenPatient patient);

        /// <summary>
        /// 构造显示的属性列表
        /// </summary>
        /// <param name="showProperties"></param>
        /// <param name="isCreateOnNotExists">属性值不存在时创建</param>
        /// <returns></returns>
        List<YBProperty> BuildShowProperties(List<YBProperty> showProperties, bool isCreateOnNotExists = false);

        /// <summary>
        /// 打印住院结算单
        /// </summary>
        void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient);

        /// <summary>
        /// 是否能编辑住院患者信息
        /// </summary>
        /// <returns></returns>
        bool CanEditZhuYuanPatientInfo();

        /// <summary>
        /// 编辑住院患者信息
        /// </summary>
        /// <returns></returns>
        void EditZhuYuanPatientInfo(YBZhuYuanPatient patient);
        /// <summary>
        /// 打印费用明细
        /// </summary>
		/// <param name="patient"></param>
        void PrintZhuYuanCostDetail(YBZhuYuanPatient patient);

        /// <summary>
        /// 诊断上传
        /// </summary>
        /// <param name="patient"></param>
        void UploadDiagnosis(YBZhuYuanPatient patient);

        /// <summary>
        /// 住院查询工具
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        YBZhuYuanPatientQueryResult ZhuYuanPatientQuery(YBZhuYuanPatientQueryParams query);

        /// <summary>
        /// 格式化显示属性
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        string ShowPropertiesString(List<object> list, string type = "10");

        /// <summary>
        /// Shares its parameter and result types with ZhuYuanPatientQuery. Changing
        /// YBZhuYuanPatientQueryParams or YBZhuYuanPatientQueryResult therefore changes both
        /// queries at once, and every implementation has to fill the shared result for either call.
        /// </summary>
        YBZhuYuanPatientQueryResult PatientJieSuanQuery(YBZhuYuanPatientQueryParams query);

        /// <summary>
        /// 结算撤销
        /// </summary>
        void JieSuanUndo();
        /// <summary>
        /// 上传病案首页信息
        /// </summary>
        /// <param name="detail"></param>
        void UploadCaseCostDetail(YBUploadCostDetail detail);

        /// <summary>
        /// 医保签到
        /// </summary>
        string SignIn();

        /// <summary>
        /// 医保签退
        /// </summary>
        /// <param name="signNo"></param>
        void SignOut(string signNo);

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="parameter"></param>
        void OnYiBaoCommand(YBCommandParameter parameter);

        /// <summary>
        /// 冲正
        /// </summary>
        /// <param name="data"></param>
        void Reversal(IDictionary<string, object> data);
        /// <summary>
        /// 慢病登记
        /// </summary>
        /// <param name="data"></param>
        Dictionary<string, object> ChronicDiseaseRec(IDictionary<string, object> data);

        /// <summary>
        /// 慢病登记撤销
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool ChronicDiseaseRecUndo(IDictionary<string, object> data);

        /// <summary>
        /// 慢病信息查询
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        List<YBChronicDisease> ChronicDiseaseRecQuery(IDictionary<string, object> data);

        /// <summary>
        /// 医保对账查询
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        YBDuiZhangResult YBDuiZhangQuery(YBDuiZhangParam param);

        /// <summary>
        /// 医保对账明细查询
        /// </summary>
        /// <param name="param"></param>
        List<object> YBDuiZhangDetailQuery(YBDuiZhangParam param, List<object> hisCostDetail);

        /// <summary>
        /// 医保清算
        /// <returns></returns>
        /// </summary>
        YBQingSuanResult YBQingSuan(YBQingSuanParam param);

        /// <summary>
        /// 医保清算撤销
        /// </summary>
        /// <param name="param"></param>
        bool YBQingSuanUndo(YBQingSuanResult param);
        /// <summary>
        /// 医保清算打印
        /// </summary>
        /// <param name="param"></param>
        void YBQingSuanPrint(YBQingSuanResult param);

        /// <summary>
        /// 医保对账查询
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        List<object> GetYiDiDuiZhangData(IDictionary<string, object> data);
        /// <summary>
        /// 异地冲正
        /// </summary>
        /// <param name="param"></param>
        void YiDiReversal(object param);

        /// <summary>
        /// 查询清算信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        List<object> GetQingSuanRec(IDictionary<string, object> data);

        /// <summary>
        /// 上传住院病案首页
        /// <returns></returns>
        object UploadZyCase(IDictionary<string, object> caseInfo);

        /// <summary>
        /// 更新费用明细上传状态
        /// <returns></returns>
        void UpdateCaseCostDetailStatus(YBUploadCostDetailStatus statusInfo);

        /// <summary>
        /// 查询未传明细条目
        /// <returns></returns>
        YBUploadCostDetailQueryResult QueryUpdateCaseCostDetail(YBUploadCostDetail costDetail);
        /// <summary>
        /// 手机支付
        /// </summary>
        /// <param name="payInfo"></param>
        /// <returns></returns>
        YBMpJieSuan MobilePay(YBMobilePayment payInfo);
        /// <summary>
        /// 手机支付退款
        /// </summary>
        /// <param name="refundInfo"></param>
        void MobilePayRefund(YBMpRefundInfo refundInfo);
        /// <summary>
        /// 上传住院医保病人基本信息
        /// <returns></returns>
        object UploadYbCaseDetail(IDictionary<string, object> caseDetail);
        /// <summary>
        /// 上传门诊yb病人费用明细
        /// </summary>
        /// <param name="caseDetail"></param>
        /// <param name="insuplc_admdvs">参保地</param>
        /// <returns></returns>
        object UploadMzYbCaseDetail(IDictionary<string, object> caseDetail, string insuplc_admdvs);

        /// <summary>
        /// 手机扫描医保乘车码
        /// </summary>
        /// <returns></returns>
        YBMobileQRPatient MobileScanQR();

        /// <summary>
        /// 疾病类别下载
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        List<YbDiseaseType> DiseaseTypeDownload(IDictionary<string, object> data);

        /// <summary>
        /// areaType is a plain int with no enum on this contract, so callers and implementations
        /// must agree on its values themselves. patient is untyped, as in the cost-detail contract,
        /// and each implementation decides which patient models it handles.
        /// </summary>
        void InitBuss(int areaType, object patient);

        /// <summary>
        /// 医保月度报表
        /// <returns></returns>
        YBUniversalQueryResult GetMonthlyReport(IDictionary<string, object> dictParm);
        /// <summary>
        /// 历史用药
        /// </summary>
        List<YbHistoryMedication> HistoryMedicationQuery(IDictionary<string, object> dictParm);

    }
}
