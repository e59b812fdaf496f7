/*
 * Sends diagnosis and prescription data to an external assistant service. Each public method does
 * its work inside Task.Factory.StartNew: it looks up an API service entry by key and stops with an
 * alert if none is found. It then flattens the input into lists of string-keyed dictionaries,
 * posts them, and reads the reply's Data as an IFlytekResponse. A null Data is ignored silently,
 * and any code other than "0" is shown to the user with the response message. The instance
 * PostPrescription passes false to the static overload, which groups doctor advices by
 * prescription id so that drug rows sit under each prescription header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Windows;
using RenneZa.His.Common;
using Renneza.Service.Client;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Data;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    public partial class IFlytekPlug
    {
        /// <summary>
        /// Each dynamic entity is read by member name at runtime, so it must expose diag_code,
        /// diag_name, diag_org, diag_org_code, diag_type_name and diag_sort; a missing member
        /// throws inside the task and surfaces when the task is awaited.
        /// </summary>
        public async Task PostDiag(IEnumerable<dynamic> diagEntities)
        {
            await Task.Factory.StartNew(() => 
            {
                // The service entry only decides whether the call happens; the diagnosis is posted
                // through PostCheck with parameters built by GetParameterIFlytek, not through a
                // URL built from this entry.
                var apiService = WdBaseFunctionExpandLoader.Instance.GetApiService("Base_API_IFlytek_Diag");
                if (apiService == null)
                {
                    WdWinUtils.Alert("科大讯飞-【诊断接口】地址未设置！");
                    return;
                }

                List<Dictionary<string, object>> diagDictList = new List<Dictionary<string, object>>();
                foreach (var d in diagEntities)
                {
                    Dictionary<string, object> diagDict = new Dictionary<string, object>();
                    // The receiver's key names are kept as they stand, so the diagnosis code
                    // travels under "diag_contend".
                    diagDict["diag_contend"] = d.diag_code;
                    diagDict["diag_name"] = d.diag_name;
                    diagDict["diag_org"] = d.diag_org; // 诊断机构名称
                    diagDict["diag_org_code"] = d.diag_org_code;  // 诊断机构编码
                    diagDict["type"] = d.diag_type_name;
                    diagDict["type_code"] = d.diag_sort;
                    // Sent as an explicit null so that the key is still present in the payload.
                    diagDict["opera_code"] = null;
                    diagDictList.Add(diagDict);
                }

                // An empty diagEntities still posts an empty list.
                var rep = Renneza.Service.Client.ApiServices.ApiHelper.PostCheck(Common.Util.Utils.GetParameterIFlytek(diagDictList));
                // With no response data, the method returns without telling the user anything.
                if (rep.Data == null)
                {
                    return;
                }

                IFlytekResponse response = JsonConvert.DeserializeObject<IFlytekResponse>(rep.Data.ToString());
                // Only the exact string "0" counts as success; a null Code also leads to the
                // alert.
                if (!string.Equals(response.Code, "0"))
                {
                    WdWinUtils.Alert("【诊断接口】 code:" + response.Code + "：" + response.Message, "请联系慧问人工智能进行处理！");
                }
            });
        }

        public async Task PostPrescription(string flowNo, List<string> prescriptionIdList)
        {
            await PostPrescription(flowNo, prescriptionIdList, false);
        }

        /// <summary>
        /// Being static, this overload can be called without a plugin instance.
        /// </summary>
        public static async Task PostPrescription(string flowNo, List<string> prescriptionIdList, bool isOnlyRm)
        {
            await Task.Factory.StartNew(() => 
            {
                var apiService = WdBaseFunctionExpandLoader.Instance.GetApiService("Base_API_IFlytek_Prescription");
                if (apiService == null)
                {
                    WdWinUtils.Alert("科大讯飞-【处方接口】地址未设置！");
                    return;
                }

                Dictionary<string, object> postDict = new Dictionary<string, object>();

                //处方主信息
                List<Dictionary<string, object>> mainDictList = new List<Dictionary<string, object>>();
                // Advices for all ids are fetched in one call and then filtered per id inside the
                // loop.
                IList<DoctAdvice> adviceList = DoctorAdviceBLL.Instance.GetDoctAdvices(flowNo, prescriptionIdList);
                // One header is built per id in the order given, so a repeated id yields a
                // repeated header.
                foreach (var p in prescriptionIdList)
                {
                    var adviceListTemp = adviceList.Where(c => c.prescription_id == p).ToList();
                    // Every header field is read from the first advice row of the prescription, so
                    // these values are taken to be the same on all of its rows.
                    var adv = adviceListTemp.FirstOrDefault();

                    Dictionary<string, object> mainDict = new Dictionary<string, object>();
                    mainDict["create_time"] = adv.input_time;    // 开方时间
                    mainDict["patient_no"] = adv.reg_no;     // 门诊号        - 病人的门诊号码
                    mainDict["prescription_id"] = adv.prescription_id;   // 处方号       针对单个病人的唯一处方标识
                    mainDict["prescription_no"] = adv.prescription_no;  // 处方号
                    mainDict["age"] = adv.age;    // 年龄           - 就诊时病人年龄 格式要求 年从1开始 如年龄不足一周岁为0年从一周岁开始记录，以后每满一周岁加上1，例如：一周岁记为1，十一周岁为11。
                    mainDict["data_source"] = "医院HIS系统"; //数据来源       - 表示数据来源终端名称
                    mainDict["visit_attr"] = 1; // 就诊属性         - 门诊诊断接口值固定1 住院诊断接口值固定2
                    mainDict["emr_num"] = null;  // 电子病历       - 患者完整病历信息，分析治疗方案时使用，主诉和病历输入内容作为特征分析参考
                    mainDict["sick_type"] = "门诊患者";
                    mainDict["order_number"] = null; // 医嘱编号
                    mainDict["patient_name"] = adv.reg_name;
                    mainDict["patient_sex"] = adv.sex_name; // 性别描述：未知的性别,男性,女性,未说明的性别
                    mainDict["patient_sex_code"] = ChineseConvert(adv.sex_name); // 性别代码：0―未知的性别9―未说明的性别
                    mainDict["dropped"] = false;   // 是否了药品滴管
                    mainDict["processed"] = false;   // 是否过滤
                    mainDict["certificate_no"] = adv.card_no;  // 证件号码
                    mainDict["dept_code"] = adv.advice_dept_code;
                    mainDict["dept_name"] = adv.advice_dept_name;

                    // 最新电子签名笔迹，jpg格式，base64编码
                    string signature = adviceListTemp.First().signature.ToReplaceEmpty();

                    // 医生信息
                    mainDict["signature_crop"] = Convert.ToBase64String(ImageHelper.CropImage(ImageHelper.Base64ToImg(signature))); ;  // 医生签名的笔迹裁剪，base64编码
                    mainDict["doctor_code"] = adv.input_ry; // 医生工号
                    mainDict["doctor_name"] = adv.doctor_name;   // 医生姓名

                    //诊断,有则必须完整传入诊断数据    
                    List<Dictionary<string, object>> diagDictList = new List<Dictionary<string, object>>();

                    Dictionary<string, object> diagDict = new Dictionary<string, object>();
                    diagDict["diag_name"] = adv.diag_name;   // 诊断名称
                    diagDict["diag_ord"] = null; // 诊疗编码 - 又叫病种编码
                    diagDict["diag_org"] = null;  // 诊断机构名称
                    // Fixed at 3 here, whereas PostDiag takes the organisation code from each
                    // entity.
                    diagDict["diag_org_code"] = 3;  // 诊断机构编码
                    diagDict["diag_contend"] = adv.diag_code;  // 诊断代码
                    diagDict["data_source"] = null;  // 数据来源       - 表示数据来源终端名称
                    diagDict["doctor_code"] = null;  // 诊断医师代码
                    diagDict["doctor_name"] = null; // 诊断医师名称
                    diagDict["hand_writer_name"] = null; ; // 诊断医师笔迹
                    diagDict["hand_writer_code"] = null;  // 医生签名
                    diagDictList.Add(diagDict);

                    // The list holds a reference to mainDict, so medicineProps, which is set
                    // later, still ends up in the posted payload.
                    mainDictList.Add(mainDict);

                    #region 明细
                    List<Dictionary<string, object>> durgDictList = new List<Dictionary<string, object>>();

                    // One drug detail row is built for each advice row of the current
                    // prescription.
                    foreach (var advice in adviceListTemp)
                    {
                        Dictionary<string, object> durgDict = new Dictionary<string, object>();
                        durgDict["amount"] = advice.p_num;  // 用药量数值
                        durgDict["amount_unit"] = advice.p_unit;  // 用药量单位
                        durgDict["approval_number"] = advice.approval_number; // 批准文号
                        durgDict["drugSpec"] = advice.p_spec; // 药品规格，比如：0.5G
                        durgDict["drugState"] = null;  // 药品使用状态，可以填NEW,ADD,UPDATE,DELETE,DEFAULT,KEEP
                        durgDict["drugUnit"] = advice.p_unit; // 处方药品单位，如：盒，袋
                        durgDict["medicine_attr"] = null; // 药品所属属性细分：A1－急救药品 A2－精麻类药品 A3-禁毒药品 A4-生物制品 A5-基因工程药品 B-抗菌药物类 C-毒件药品类 D-妇婴类用药 E-儿童类用药 F-老人类用药 G-肿瘤类用药  H-肝病类用药 I-解毒类药物 J-避孕类药物  K-镇静类药品
                        durgDict["max_amount"] = null;    // 当一个处方中出现多次该药品时，该药品的最大用量数值
                        durgDict["medicine_id"] = advice.p_main; // 药品通用名ID
                        durgDict["medicine_name"] = advice.p_name;  // 药品通用名名称
                        durgDict["orderId"] = ""; // 药品所属医嘱
                        durgDict["other_id"] = ""; // 医保条目类别 1－甲类 2－乙类 3－自费
                        durgDict["pharm"] = ""; // 药品生产厂家
                        durgDict["provenance_type"] = 1;     // 药品产地类型：1-进口    2-国产
                        durgDict["route_id"] = advice.p_farm_code;           // 药品用法编码
                        durgDict["route_name"] = advice.p_farm_name;         // 药品用法名称
                        durgDict["salt"] = ""; // 药品盐基类型(ASPIRIN,FLUCONAZOLE),一般为数字，如果药品本身没有盐类基团，可以传药品通用名
                        durgDict["special_drug"] = "无"; // 特殊药品 - 抗菌药、精二、精一分类用药
                        // An empty frequency_num, or one that converts to zero, is sent as 1. For
                        // example, "" gives 1 and "3" gives the converted value 3.
                        durgDict["frequency_count"] = advice.frequency_num.ToReplaceEmpty().ToDecimal() == 0m ? 1 : ToDecimal(advice.frequency_num); // 药品用频的数量分子
                        durgDict["frequency_id"] = advice.frequency_code; // 药品用频编码
                        durgDict["frequency_name"] = advice.frequency_name; // 药品用频名称
                        // These keys were already set above, and the last write wins, so
                        // medicine_name carries p_main_name rather than p_name.
                        durgDict["medicine_id"] = advice.p_main; // 药品通用名ID
                        durgDict["medicine_name"] = advice.p_main_name; // 药品通用名名称
                        durgDict["remark"] = advice.p_remark; // 备注
                        durgDict["total_amount"] = advice.p_num; // 药品总量
                        durgDict["total_amount_unit"] = advice.p_unit;// 药品总量单位
                        durgDict["belong_prescription"] = advice.prescription_id; // 处方号

                        // Only the part after the first '/' is used, with every "d" removed. For
                        // example, "tid/3d" splits into ["tid","3d"], which gives "3" and days 3.
                        // "qd" has no slash and "x/d" leaves an empty string, so both keep 1.
                        string[] unitFrequency = advice.frequency_name.Split('/');       // 用药天数从“用药频度”中获取
                        int days = 1;
                        if (unitFrequency.Length >= 2)
                        {
                            string s = unitFrequency[1].Replace("d", "");
                            if (!string.IsNullOrWhiteSpace(s))
                            {
                                days = ToInt(s);
                            }
                        }
                        durgDict["days"] = days;// 用药天
                        // The daily amount is the same p_num that is sent as amount and
                        // total_amount.
                        durgDict["day_amount"] = advice.p_num; // 每日用量

                        durgDictList.Add(durgDict);
                    }
                    #endregion

                    mainDict["medicineProps"] = durgDictList;

                }
                
                // The payload root holds only the list of prescription headers, under
                // "recipeProps".
                postDict["recipeProps"] = mainDictList;

                // The URL is built from the entry's base URL, service name and API name plus the
                // fixed "/recipe/create" path, then the query carries the api id, source number
                // and check token, all concatenated without escaping.
                var url = apiService.APIV1Url + "/" + apiService.APIV1ApiServiceName + "/" + apiService.APIV1ApiName + "/recipe/create?api=" + apiService.ApiID + "&sourceNo=" + apiService.SourcePopedomNo + "&chkToken=" + apiService.ChkToken;
                

                // Unlike PostDiag, this posts the dictionary directly to the explicit URL.
                var rep = ApiHelper.Post(url, postDict);
                // A null Data is skipped with no alert; otherwise any non-"0" code is reported to
                // the user.
                if (rep.Data != null)
                {
                    IFlytekResponse response = JsonConvert.DeserializeObject<IFlytekResponse>(rep.Data.ToString());
                    if (!string.Equals(response.Code, "0"))
                    {
                        WdWinUtils.Alert("【处方接口】 接口回传的code:" + response.Code + "：" + response.Message, "请联系慧问人工智能进行处理！");
                    }
                }
            });
        }

    }
}
