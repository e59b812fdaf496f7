using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.Common.Model;
using System.Data;
using System.Windows;
using RenneZa.His.YiBao.Service;
using System.Windows.Controls;
using RenneZa.His.YiBao.Api;
using RenneZa.Common.Extension;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
  /// <summary>
  /// 达州城审（华信）医保客户端
  /// </summary>
    public partial class HuaXinYbPlug : YBBase
    {
#if false // repeats: ID (2106), AREA_CODE and AREA_CODE_Map are built in HuaXinYbPlug.Fields.cs, context in .6
        public static readonly int ID = (int)YBType.YB_HUAXIN;
        private YBContext context;

        private static String AREA_CODE;
        private static List<string> AREA_CODE_Map;
#endif

        private bool isUploadDel = false;
        #region 门诊结算及其它

        public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            try
            {
                YbMzJsxx01 jsxx = HisYiBaoApi.MzYbJsxx01(patient.YBJieSuanId);

                Dictionary<string, object> sendDic = new Dictionary<string, object>();
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["ajybdjh"] = patient.YBJieSuanId;
                data["ybdjh"] = patient.YiBaoDjId;
                data["grbm"] = patient.GeRenCode;
                // list is sent as a JSON string nested inside data, not as a nested object.
                data["list"] = JsonConvert.SerializeObject(new KeyValuePair<string, string>(jsxx.Rc5, jsxx.Rc10));

                sendDic["aa016"] = data;
                // The settlement centre code is used as the area for this call, and it is copied
                // to Rc16 below.
                patient["AreaCode"] = patient.YBCenterCode;
                YBException e = null;
                String returnStr = null;
                String url = "REFUND_SERVICE";
                e = CallService(context, url,"门诊费扣减", sendDic, ref returnStr, patient["AreaCode"].ToString(), false, "");
                if (e != null)
                {
                   
                    throw e;
                }

                JToken jsonObject = JsonConvert.DeserializeObject<JObject>(returnStr);

                //联网返回结果
                JObject jsjg = jsonObject.Value<JObject>("ajxx");

                decimal specialPay = Decimal.Zero;
                JArray fundList = jsonObject.Value<JArray>("fundList");
                if (fundList != null && fundList.Count > 0)
                {
                    foreach (JToken item in fundList)
                    {
                        // Only entries whose fundType is the literal "fundCode" count. If several
                        // match, the last one's amount wins, and with none Rn8 stays zero.
                        if (string.Equals(item.Value<string>("fundType"), "fundCode"))
                        {
                            specialPay = NumberUtil.ToDecimal(item.Value<string>("fundAmount"), Decimal.Zero);
                        }
                    }
                }

                List<YbMzJsxx01> list = new List<YbMzJsxx01>();
                // Identity and Rc fields come from the stored settlement; the amounts come from
                // the refund response. Absent or unparsable amounts become zero.
                YbMzJsxx01 mzjsxx01 = new YbMzJsxx01()
                {
                    Mzlsh = jsxx.Mzlsh,
                    HisJslsh = patient.HisSettId,
                    YbJslsh = patient.YBJieSuanId,
                    YlType = ID.ToString(),
                    YbpayType = jsxx.YbpayType,
                    HospitalCode = Common.His.his.HospitalCode,
                    YbDjlsh = jsjg.Value<string>("ybdjh"),
                    Grbm = jsxx.Grbm,
                    Name = jsxx.Name,
                    Zjhm = jsxx.Zjhm,
                    InsureType = jsxx.InsureType,
                    SetlTime = DateTimeUtil.GetDateTime(jsjg.Value<string>("jsrq")),
                    Zje = NumberUtil.ToDecimal(jsjg.Value<string>("ylfze"), Decimal.Zero),
                    Grzhzf = NumberUtil.ToDecimal(jsjg.Value<string>("zhzf"), Decimal.Zero),
                    Tczf = NumberUtil.ToDecimal(jsjg.Value<string>("tczf"), Decimal.Zero),
                    Qtzf = NumberUtil.ToDecimal(jsjg.Value<string>("qtzf"), Decimal.Zero),
                    Grxjzf = NumberUtil.ToDecimal(jsjg.Value<string>("grzf"), Decimal.Zero),
                    BigPay = NumberUtil.ToDecimal(jsjg.Value<string>("dbbczje"), Decimal.Zero),
                    Tceczf = Decimal.Zero,
                    Zhye = NumberUtil.ToDecimal(jsjg.Value<string>("zhye"), Decimal.Zero),
                    Rn1 = NumberUtil.ToDecimal(jsjg.Value<decimal?>("tsqydmze"), Decimal.Zero),//特殊起付线统筹支付
                    Rn2 = NumberUtil.ToDecimal(jsjg.Value<decimal?>("yyhyzfje"), Decimal.Zero),
                    Rn3 = NumberUtil.ToDecimal(jsjg.Value<decimal?>("yyhyzfje"), Decimal.Zero),//普起金额
                    Rn4 = NumberUtil.ToDecimal(jsjg.Value<decimal?>("tcjzzfy"), Decimal.Zero),
                    Rn5 = NumberUtil.ToDecimal(jsjg.Value<string>("dtbfxjzzf"), Decimal.Zero),//单病种
                    Rn6 = NumberUtil.ToDecimal(jsjg.Value<string>("tcjzzfy"), Decimal.Zero),
                    Rn7 = NumberUtil.ToDecimal(jsjg.Value<string>("xjdzzf"), Decimal.Zero),//新疾病
                    Rn8 = specialPay,
                    Rn9 = NumberUtil.ToDecimal(jsjg.Value<string>("hyxjbc"), Decimal.Zero),
                    Rn10 = NumberUtil.ToDecimal(jsjg.Value<string>("sszhxjzf"), Decimal.Zero),//生育
                    Rn11 = NumberUtil.ToDecimal(jsjg.Value<string>("xzbyzjjtc"), Decimal.Zero),
                    Rn12 = NumberUtil.ToDecimal(jsjg.Value<string>("qtzfhj"), Decimal.Zero),
                    Rn13 = NumberUtil.ToDecimal(jsjg.Value<string>("zfqzxj"), Decimal.Zero),
                    Rn14 = NumberUtil.ToDecimal(jsjg.Value<string>("xjdzzf"), Decimal.Zero),
                    Rn15 = NumberUtil.ToDecimal(jsjg.Value<string>("jcjsje"), Decimal.Zero),

                    Rn19 = NumberUtil.ToDecimal(jsjg.Value<string>("qyljfy"), Decimal.Zero),
                    Rn20 = Decimal.Zero,
                    Rc1 = jsxx.Rc1,
                    Rc2 = jsxx.Rc2,
                    Rc3 = jsxx.Rc3,
                    Rc4 = jsxx.Rc4,
                    Rc5 = jsxx.Rc5,
                    Rc6 = jsxx.Rc6,
                    Rc7 = jsxx.Rc7,
                    Rc8 = jsxx.Rc8,
                    Rc9 = jsxx.Rc9,
                    Rc10 = jsxx.Rc10,
                    Rc11 = jsxx.Rc11,
                    Rc12 = jsxx.Rc12,
                    Rc13 = jsxx.Rc13,
                    Rc14 = jsxx.Rc14,
                    Rc15 = patient.AreaType.ToString() ?? "",
                    Rc16 = patient.YBCenterCode,
                    Rc17 = "",
                    Rc18 = "",
                    Rc19 = jsjg.Value<string>("qzsj"),
                    Rc20 = jsjg.Value<string>("ajybdjh")
                };

                // Without a list object in ajxx, Rn16 to Rn18 keep their default values.
                JObject balance = jsjg.Value<JObject>("list");
                if (balance != null)
                {
                    mzjsxx01.Rn16 = NumberUtil.ToDecimal(balance.Value<decimal?>("books"), Decimal.Zero);
                    mzjsxx01.Rn17 = NumberUtil.ToDecimal(balance.Value<decimal?>("years"), Decimal.Zero);
                    mzjsxx01.Rn18 = NumberUtil.ToDecimal(balance.Value<decimal?>("over"), Decimal.Zero);//余额
                }

                list.Add(mzjsxx01);
                return list;
            }
            catch (YBException) { throw; }
            catch (Exception ex)
            {
                this.context.Exception = ex;
                throw new YBException(ex.Message, this.context);
            }
        }

        #endregion

        #region 目录上传下载

        public override String DownloadMuLu(string type)
        {
            // There is no download interface, so every call throws.
            throw new Exception("没有目录下载接口");
        }

        public override List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            try
            {
                // Raised so that DeleteAuditMuLuMapping collects its per-area errors without
                // showing the alert, because the upload itself decides success. The finally block
                // clears it even when the delete throws, so a later standalone delete still
                // alerts.
                isUploadDel = true;//先删
                try
                {
                    // Deletes every row's cbkdm in every area before uploading, so an upload of an
                    // already-mapped item does not meet an existing entry.
                    DeleteAuditMuLuMapping(list);//先删除有可能已经存在
                }
                finally
                {
                    isUploadDel = false;
                }
                // One batch id is shared by all rows and all areas of this call. upstime is taken
                // per row, so rows may differ by a second.
                String uploadBatchId = Guid.NewGuid().ToString();

                Dictionary<string, object> sendDic = new Dictionary<string, object>();
                List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();

                list.ForEach(x=> {
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    obj["cbkdm"] = x.YBCode;              //诊疗人机材材保库
                    obj["cbkmc"] = x.YBName;              //保库中名称
                    obj["upstime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");          //上传批次时间
                    obj["scphkdm"] = uploadBatchId;          //上传批次号
                    obj["jymc"] = x.JiXing;              //剂型中文名称
                    obj["jsdw"] = x.Unit; ;              //计算单位
                    obj["isjz"] = x.JinJi;              //是否急诊
                    obj["ispro"] = x.Rc3;              //是否省增
                    obj["pzcjmc"] = x.Rc18;            //中文商品名
                    obj["pzwh"] = x.PZWH;              //药品批准文号
                    obj["cd"] = x.Producer;       //产地
                    obj["kingerrcode"] = x.Code;     //医院医嘱表唯一编码
                    obj["kingerrname"] = x.Name;     //医院医嘱表名称
                    obj["price"] = x.Price;            //价格
                    obj["modflag"] = "";               //区域标识
                    data.Add(obj);
                });

                HashSet<string> areaMap = new HashSet<string>();
                // The first four characters of AREA_CODE padded with "00", e.g. "123456" gives
                // "123400". This throws if AREA_CODE is null or shorter than four characters, and
                // the catch below wraps that as YBException. The HashSet drops any AREA_CODE_Map
                // entry equal to this code.
                areaMap.Add(AREA_CODE.Substring(0,4) + "00");
                AREA_CODE_Map?.ForEach(x => areaMap.Add(x));
              
                sendDic["list"] = data;
                YBException e = null;
                String returnStr = null;
                String url = "MULU_UPLOAD_SERVICE";

                // The same payload and batch id go to each area in turn. The first area that fails
                // throws, and areas already sent keep their upload.
                foreach (String area in areaMap)
                {
                    e = CallService(context, url, "目录上传", sendDic, ref returnStr, "", false, area);
                    if (e != null)
                    {
                        throw new YBException("区域"+area+ "上传出现异常："+ e.Message , e.Context);
                    }
                }

                return list;
            } catch (YBException) { throw; }
            catch (Exception ex)
            {
                this.context.Exception = ex;
                throw new YBException(ex.Message, this.context);
            }
        }

        public override List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            // Makes no service call. Every input gets a mapping with an empty YbXmCode and the
            // context's hospital code.
            if (list == null || list.Count == 0)
            {
                throw new YBException("需要查询的对照记录为空", this.context);
            }
            try
            {
                List<YBXiangMuMapping> mappings = new List<YBXiangMuMapping>();
                list.ForEach(x => 
                {
                    YBXiangMuMapping mapping = new YBXiangMuMapping();
                    mapping.Code = x.Code;
                    mapping.Name = x.Name;
                    mapping.YBCode = "";//查不到
                    mapping.HospCode = RenneZa.His.Common.His.his.HospitalCode;
                    mappings.Add(mapping);
                });
                return mappings;
            } catch (YBException) { throw; }
            catch (Exception ex)
            {
                this.context.Exception = ex;
                throw new YBException("查询明细目录对照入库失败\r\n" + ex.Message, this.context);
            }
        }

        public override List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
            {
                throw new YBException("需要删除的对照记录为空", this.context);
            }
            try
            {
                HashSet<string> areaMap = new HashSet<string>();
                // Builds the same area set as UploadMuLuMapping, so deletes reach every area an
                // upload went to.
                areaMap.Add(AREA_CODE.Substring(0, 4) + "00");
                AREA_CODE_Map?.ForEach(x => areaMap.Add(x));

                List<YBXiangMuMapping> deleted = new List<YBXiangMuMapping>();
                String err = "";

                list.ForEach(x => {
                    Dictionary<string, object> sendDic = new Dictionary<string, object>();
                    YBException e = null;
                    String returnStr = null;
                    List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    obj["cbkdm"] = x.YBCode;              //诊疗人机材材保库
                    data.Add(obj);
                    String url = DUDUYB_URLSTR;
                    sendDic["list"] = data;

                    foreach (String area in areaMap)
                    {
                        // Errors do not stop the loop. Each area's message is appended to err and
                        // the next area is still tried.
                        e = CallService(context, url, "目录上传删除", sendDic, ref returnStr, "", false, area);
                        if (e != null)
                        {
                            err += "area:" + area +", "+ e.Message + "\r\n";
                        }
                    }

                    deleted.Add(x);
                    context.SetOutput(OutputProperty.DeleteApplyInfoStr, x.ToString());
                });
                // Any area errors are only shown when this is called directly. Either way, every
                // record is still added to deleted, even if all areas reported an error.
                if (!String.IsNullOrEmpty(err) && !isUploadDel)
                {
                    WdWinUtils.Alert("部分目录上传删除异常:" + err, "提示");
                }
                
                context.SetOutput(RenneZa.His.YiBao.Model.OutputProperty.DeleteApplyList, deleted);
                return deleted;
            }
            catch (YBException) { throw; }
            catch (Exception ex)
            {
                this.context.Exception = ex;
                throw new YBException(ex.Message, this.context);
            }
        }

        public override List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
        {
            // An apply delete takes the same path as an audit delete, including the per-area calls
            // and the alert.
            return DeleteAuditMuLuMapping(list);
        }

        #endregion

        public override bool StaticCheckCommandEnable(YBCommand command, object data)
        {
            YBZhuYuanPatient patient = data as YBZhuYuanPatient;
            if (patient != null)
            {
                switch (command)
                {
                    case YBCommand.已上传费用查看:
                    case YBCommand.就诊信息查询:
                    case YBCommand.就医特殊属性查询:
                    case YBCommand.护理操作生命体征测量记录:
                        return true;
                    default:
                        break;
                }

                // A settled inpatient gets only these three commands, and everything else is
                // refused without consulting the base class.
                if (patient.IsJieSuaned)
                {
                    switch (command)
                    {
                        case YBCommand.打印结算单:
                        case YBCommand.结算信息查询:
                        case YBCommand.医保强制转自费:
                            return true;
                        default:
                            return false;
                    }
                }
                else
                {
                    // An unsettled inpatient also gets these two, and other commands fall through
                    // to the base rules.
                    if (command == YBCommand.撤销出院 ||
                        command == YBCommand.就医特殊属性上传)
                    {
                        return true;
                    }
                }
            }
            else
            {
                YBMenZhenPatient patient2 = data as YBMenZhenPatient;

                if (patient2 != null)
                {
                    if (command == YBCommand.就诊信息查询)
                    {
                        return true;
                    }

                    // A settled outpatient gets only the settlement query. An unsettled one falls
                    // through to the base rules, as does any other data type.
                    if (!string.IsNullOrEmpty(patient2.YBJieSuanId))
                    {
                        if (command == YBCommand.结算信息查询)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            return base.StaticCheckCommandEnable(command, data);
        }
    }
}
