/*
 * Settles an outpatient medical-insurance bill by mobile payment. The HIS diagnoses and
 * prescription lines go out as an AddOrder request, the returned order is recorded locally, and
 * QueryOrderDetail is called for it. A background task then repeats that query every three seconds
 * while a waiting dialog shows the order status. When the dialog closes normally, the amounts from
 * the last stored query fill the settlement result and its property group; any failure after an
 * order id is known sends CancelOrder and deletes the local record. The calls must run in this
 * order because each later request needs the PayOrdId and PayToken that AddOrder returns, and
 * failures inside the try leave the method as YBException.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using RenneZa.Api.V2.His;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;
    using RenneZa.His.Common;
    using RenneZa.His.Models.Db;
    using RenneZa.His.YiBao.Exceptions;
    using RenneZa.His.YiBao.Fragments;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.YiBao.Model;
    using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;

    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Returns a YBMpJieSuan whose MzJieSuan holds one property group keyed by the outpatient
        /// number. The group is filled as each step succeeds, so on the normal path it carries the
        /// order data, then the first query's amounts, then the final amounts.
        /// </summary>
        public override YBMpJieSuan MobilePay(YBMobilePayment payInfo)
        {
            YBMpJieSuan jiesuanResult = new YBMpJieSuan();
            jiesuanResult.MzJieSuan = new YBMenZhenJieSuan();
            // The single property group is created before any call and is shared by every
            // AddGroupProperty below, so Properties always has exactly one entry, whose Id is the
            // patient's MenZhenNo.
            var property = new YBJieSuanPropertyGroup();
            property.Id = payInfo.MzPatient.Info.MenZhenNo;
            List <YBJieSuanPropertyGroup> properties = new List<YBJieSuanPropertyGroup>();
            properties.Add(property);
            jiesuanResult.MzJieSuan.Properties = properties;
            //---------------
            Exception ex = null;
            // ex, result, method and postData are reused by each service call in turn; each call
            // site clears ex and result first, so a value left by an earlier call cannot be read
            // as the answer to the current one.
            string result = null;
            string method = "";
            Dictionary<string, object> postData = null;
            //---------------
            var payOrdId = "";
            // payOrdId stays empty until AddOrder answers. The catch block tests it to decide
            // whether a remote order exists, so a failure before that point skips both
            // cancellation and local deletion.
            var payToken = "";
            // One Snowflake id serves as the bill order id sent to AddOrder, as MedOrgOrd and as
            // the primary key of the local payment record. That is why id is parsed back to long
            // for the database calls and why it appears in the error texts.
            var orderId = SnowflakeTool.NextId().ToString();
            var id = orderId;
            
            
            // Runs before the try block, so a failure here propagates unwrapped and no order
            // exists yet. The returned patient's IDNo, Name and IDType are reused later in the
            // CancelOrder request.
            var ybPatient = MobileScanQR();
            var visitNo = ybPatient.EcToken;
            // Everything from building the request onward sits in this try so the catch block can
            // cancel a created order and turn other errors into a YBException.
            try
            {
                //---------------
                var data = new Dictionary<string, object>()
                {
                    {"AdmdvsStyl", ""},
                    {"AggreBrch", ""},
                    {"ApplyWay", ""},
                    {"BilCashier", ""},
                    { "BilOrdId",orderId},
                    {"BilPayTyp", ""},
                    {"BilUser", ""},
                    {"BillDept", ""},
                    {"Birctrl", ""},
                    {"BusiTyp", ""},
                    {"CertType", ""},
                    {"CardMdt", visitNo},
                    {"CardNo", ""},
                    {"Cardtyp", ""},
                    {"DecfnType", ""},
                    {"DisenUase", ""},
                    { "DownInfo", ""},
                    {"EmpLisno", ""},
                    {"EmpName", ""},
                    {"MedOrNo", ""},
                    {"HisOrdResNo", ""},
                    {"MdtrtId", ""},
                    {"MedOrdTyp", ""},
                    {"MedOrgOrd", ""},
                    {"MedorgCrid", ""},
                    {"MedorgOrderId", ""},
                    {"MedorgTyp", ""},
                    {"Medsvr", ""},
                    {"FeeScrn", ""},
                    {"OrdMkTime", ""},
                    {"OtordOrFee", ""},
                    {"OutpEntType", ""},
                    {"PayValidTime", ""},
                    {"PrsnNo", ""},
                    {"PrsnType", ""},
                    {"PsnId", ""},
                    {"QrOutpFlag", ""},
                    { "RegSubTypNo", ""},
                    {"RetStat", ""},
                    {"SetlRegId", ""},
                    {"SetltId", ""},
                    {"SicRetPinf", ""},
                    {"UpfsCrid", ""},
                    {"VisitNo", ""},
                    {"VistTyp", ""},
                    {"Remark", ""},
                };
                // Each diagnosis becomes one dictionary carrying only its type, ICD code and name,
                // with DiagNo and DiagSrtNo fixed at 0 and every other key an empty string. A null
                // DiagList is skipped by the null-conditional call, and the empty list is still
                // sent.
                var diseinfoList = new List<Dictionary<string, object>>();
                payInfo.MzPatient.DiagList?.ForEach((i) =>
                {
                    // Dictionary keys compare case-sensitively by default, so MainDiag and
                    // Maindiag become two separate entries. TryAdd keeps the first value if a key
                    // is added again.
                    var jObject = new Dictionary<string, object>();
                    jObject.TryAdd("DiagType", i.Type);
                    jObject.TryAdd("DiagGuid", "");
                    jObject.TryAdd("MainDiag", "");
                    jObject.TryAdd("DiagNo", 0);
                    jObject.TryAdd("DiagEciId", "");
                    jObject.TryAdd("EinsId", "");
                    jObject.TryAdd("IsSintvDiag", "");
                    jObject.TryAdd("DiagDoc", "");
                    jObject.TryAdd("DiagDocnente", "");
                    jObject.TryAdd("DiagTime", "");
                    jObject.TryAdd("DiagCondtn", "");
                    jObject.TryAdd("DiagConfidence", "");
                    jObject.TryAdd("DiagDept", "");
                    jObject.TryAdd("XzfcRsk", "");
                    jObject.TryAdd("XzfcGrd", "");
                    jObject.TryAdd("Xzfcpgbz", "");
                    
                    jObject.TryAdd("MedSuitCerno", "");
                    jObject.TryAdd("DieaseOutIptOpno", "");
                    jObject.TryAdd("Maindiag", "");
                    jObject.TryAdd("SpePlccd", "");
                    jObject.TryAdd("PsyType", "");
                    jObject.TryAdd("PathologicalDiag", "");
                    jObject.TryAdd("ChkConclusion", "");
                    jObject.TryAdd("ProbsChkConclusion", "");
                    jObject.TryAdd("OutsideCaus", "");
                    jObject.TryAdd("MindicationsDisescd", "");
                    jObject.TryAdd("MindicationsDisename", "");
                    jObject.TryAdd("DiagQuitTime", "");
                    jObject.TryAdd("AppyToken", "");
                    
                    jObject.TryAdd("HospInhosDays", "");
                    jObject.TryAdd("HospInnerInfectInd", "");
                    jObject.TryAdd("InhosDiseName", "");
                    jObject.TryAdd("DfyzTyp", "");
                    jObject.TryAdd("Xzfcbz", "");
                    jObject.TryAdd("Xzfcdj", "");
                    jObject.TryAdd("Xzfcfz", "");
                    jObject.TryAdd("Xzfxpgbz", "");
                    jObject.TryAdd("Xzfxdj", "");
                    jObject.TryAdd("Xzfxfz", "");
                    jObject.TryAdd("MainDieaseFlag", "");
                    jObject.TryAdd("Xzyyzy", "");
                    jObject.TryAdd("MaternInfantInd", "");
                    jObject.TryAdd("MedOeauDiffSituCodg", "");
                    jObject.TryAdd("MedOeauDiffSituDscrb", "");
                    jObject.TryAdd("PetMaternInfantSittu", "");
                    jObject.TryAdd("InhosDoctor", "");
                    jObject.TryAdd("InhosDoctorId", "");
                    jObject.TryAdd("IsCodeIp", "");
                    jObject.TryAdd("OprnOprtDate", "");
                    jObject.TryAdd("OprnOprtName", "");
                    jObject.TryAdd("OprnOprtType", "");
                    jObject.TryAdd("OperDocId", "");
                    jObject.TryAdd("OperAnesThod", "");
                    jObject.TryAdd("OperBegnTime", "");
                    jObject.TryAdd("OperCode", "");
                    jObject.TryAdd("OperDocName", "");
                    jObject.TryAdd("OperIptOpno", "");
                    jObject.TryAdd("OperOperFinDscrb", "");
                    jObject.TryAdd("OperName", "");
                    jObject.TryAdd("Operode", "");
                    jObject.TryAdd("OpinOpspDiseCode", "");
                    jObject.TryAdd("OpinOpspDiseName", "");
                    jObject.TryAdd("OpinOpspEnd", "");
                    jObject.TryAdd("OpinOpspStat", "");
                    jObject.TryAdd("RecpDesc", "");
                    jObject.TryAdd("RecureOrgNo", "");
                    jObject.TryAdd("ScplInjObstNo", "");
                    jObject.TryAdd("WeanBegntime", "");
                    jObject.TryAdd("WeanEndTime", "");
                    jObject.TryAdd("WeanResm", "");
                    jObject.TryAdd("WoundlHealingLevel", "");
                    jObject.TryAdd("DscgoutComp", "");
                    jObject.TryAdd("AdmissionDate", "");
                    jObject.TryAdd("OuthospDate", "");
                    jObject.TryAdd("OutHospitalBedCode", "");
                    jObject.TryAdd("OutHospitalBedName", "");
                    jObject.TryAdd("OutHospitalDate", "");
                    jObject.TryAdd("ChdtOrderNo", "");
                    jObject.TryAdd("ChdtOrderSum", "");
                    jObject.TryAdd("SetyTyp", "");
                    jObject.TryAdd("ExtData", "");
                    
                    jObject.TryAdd("DiagCode", i.ICDCode);
                    jObject.TryAdd("DiagName", i.Name);
                    jObject.TryAdd("DiagSrtNo", 0);
                    
                    diseinfoList.Add(jObject);
                }) ;
                
                // One fee detail is built per line that MobilePayCostLine.Of derives from the
                // prescription list. If Of returns null, ForEach is skipped and an empty
                // feedetailList is sent.
                var feedetailList = new List<Dictionary<string, object>>();
                MobilePayCostLine.Of(payInfo.MzPatient.ChuFangList)?.ForEach((i) =>
                {
                    // The HIS line number goes into FeedetlSn. The item code fills MedListCodg,
                    // MedListCode and ItemCode, and the count fills both GivQty and ItemQuantity.
                    // The line's InFormData time becomes FeeOcurDate; every key not fed from the
                    // line is an empty string.
                    var jObject = new Dictionary<string, object>();
                    jObject.TryAdd("PrscfeeChrgitmLv", i.PrescType);
                    jObject.TryAdd("ExceSetlProceInfoList", "");
                    jObject.TryAdd("FeedetlSn", i.HisNo);
                    jObject.TryAdd("MedinsFeedetailSn", ""); 
                    jObject.TryAdd("TrtDclaDetlSn", ""); 
                    jObject.TryAdd("RptNo", ""); 
                    jObject.TryAdd("MedListCodg", i.ItemCode);
                    jObject.TryAdd("ChrgBchno", ""); 
                    jObject.TryAdd("PrscDr", ""); 
                    jObject.TryAdd("PrscDrName", ""); 
                    jObject.TryAdd("SetlOptins", ""); 
                    jObject.TryAdd("OptinsNo", ""); 
                    jObject.TryAdd("MedinsFixmedinsHilistId", ""); 
                    jObject.TryAdd("HospAppr", ""); 
                    jObject.TryAdd("ItmstypNo", ""); 
                    jObject.TryAdd("NegoDrugFlag", ""); 
                    jObject.TryAdd("RgtIppFeeFlag", ""); 
                    jObject.TryAdd("PrscfeeIppFeeFlag", ""); 
                    jObject.TryAdd("GivQty", i.ItemCount);
                    jObject.TryAdd("MedcareFee", ""); 
                    jObject.TryAdd("SpecDrugPrsptDrName", ""); 
                    jObject.TryAdd("AprvStat", ""); 
                    jObject.TryAdd("MedcareFeeAmt", ""); 
                    jObject.TryAdd("PerfOpertDrCode", ""); 
                    jObject.TryAdd("PerformedBy", ""); 
                    jObject.TryAdd("HiExamRgsId", ""); 
                    jObject.TryAdd("IndepdInspInd", ""); 
                    jObject.TryAdd("FeeScalStatCati", ""); 
                    jObject.TryAdd("DisgDrName", ""); 
                    jObject.TryAdd("FeeOcurDept", i.DeptName);
                    jObject.TryAdd("FeeOcurDeptCode", i.DeptCode);
                    jObject.TryAdd("OptsetNo", ""); 
                    jObject.TryAdd("XmgdType", ""); 
                    jObject.TryAdd("XmgdWhl", ""); 
                    jObject.TryAdd("InspOrdCode", ""); 
                    jObject.TryAdd("InspOrdItem", ""); 
                    jObject.TryAdd("MeraLeveSxa", ""); 
                    jObject.TryAdd("PackRumaj", ""); 
                    jObject.TryAdd("PackSpec", ""); 
                    jObject.TryAdd("PackDesc", ""); 
                    jObject.TryAdd("IfMdtrtinitMakeup", ""); 
                    jObject.TryAdd("MalgNo", ""); 
                    jObject.TryAdd("DrugtprCode", ""); 
                    jObject.TryAdd("DrugRegprcType", ""); 
                    jObject.TryAdd("DrugMpaPric", ""); 
                    jObject.TryAdd("DrugGoutNo", ""); 
                    jObject.TryAdd("DrugMownMnfrLocaFlag", ""); 
                    jObject.TryAdd("DrugComtyDstbFlag", ""); 
                    jObject.TryAdd("RdosCnt", ""); 
                    jObject.TryAdd("ConfBilingItmInd", ""); 
                    jObject.TryAdd("InsetConfCatgOrItmOrneddlId", ""); 
                    jObject.TryAdd("DrugutilTaboCodg", ""); 
                    jObject.TryAdd("TherModeCateCode", ""); 
                    jObject.TryAdd("MallMedInd", ""); 
                    jObject.TryAdd("ComLvl", ""); 
                    jObject.TryAdd("DrugComn", ""); 
                    jObject.TryAdd("HospFee", ""); 
                    jObject.TryAdd("TechcNeedCount", ""); 
                    jObject.TryAdd("StndRounOdrg", ""); 
                    jObject.TryAdd("StndRoundNurs", ""); 
                    jObject.TryAdd("Drug", ""); 
                    jObject.TryAdd("InpTrvcostFee", ""); 
                    jObject.TryAdd("Engsps", ""); 
                    jObject.TryAdd("FitsPethInd", ""); 
                    jObject.TryAdd("PrscrBil", ""); 
                    jObject.TryAdd("ApplyOperaDocName", ""); 
                    jObject.TryAdd("ApplyOperaDocCode", ""); 
                    jObject.TryAdd("SetlProcTypFlag", ""); 
                    jObject.TryAdd("PerfOpertPsncnt", ""); 
                    jObject.TryAdd("Famyplan", ""); 
                    jObject.TryAdd("PerprcDoctName", ""); 
                    jObject.TryAdd("IpSetlFlag", ""); 
                    jObject.TryAdd("InvFlag", ""); 
                    jObject.TryAdd("Invno", ""); 
                    jObject.TryAdd("InvType", ""); 
                    jObject.TryAdd("CrmFlag", ""); 
                    jObject.TryAdd("Rcptflag", ""); 
                    jObject.TryAdd("Rcptno", ""); 
                    jObject.TryAdd("Invdate", ""); 
                    jObject.TryAdd("RegistFlag", ""); 
                    jObject.TryAdd("DeptFlag", ""); 
                    jObject.TryAdd("UnsetlPharChroTytsDise", ""); 
                    jObject.TryAdd("HospDct", ""); 
                    jObject.TryAdd("MedDctNo", ""); 
                    jObject.TryAdd("MedRvn", ""); 
                    jObject.TryAdd("ToaftDctNo", ""); 
                    jObject.TryAdd("DstbtmnFeegrde", ""); 
                    jObject.TryAdd("ClspFeeflag", ""); 
                    jObject.TryAdd("DrugFeeFlag", ""); 
                    jObject.TryAdd("DeptBillCodg", ""); 
                    jObject.TryAdd("DorDept", ""); 
                    jObject.TryAdd("FeeOcurDate", i.InFormData.Time);
                    jObject.TryAdd("DynTypFlag", ""); 
                    jObject.TryAdd("GidnMgoutFlag", ""); 
                    jObject.TryAdd("EmcyFlag", ""); 
                    jObject.TryAdd("OrEstiBillNo", ""); 
                    
                    jObject.TryAdd("MedListCode", i.ItemCode);
                    jObject.TryAdd("ItmType", "");
                    jObject.TryAdd("MallMedInd", "");
                    
                    jObject.TryAdd("Excno", "");
                    jObject.TryAdd("ItemCode", i.ItemCode);
                    jObject.TryAdd("ItemName", i.ItemName);
                    jObject.TryAdd("ItemSpec", i.ItemModel);
                    jObject.TryAdd("ItemUnits", i.ItemUnit);
                    jObject.TryAdd("ItemQuantity", i.ItemCount);
                    jObject.TryAdd("UnitPrice", i.ItemPrice);
                    jObject.TryAdd("Amounts", i.ItemTotal);
                    jObject.TryAdd("PayScale", i.OneSelfRatio);
                    jObject.TryAdd("Remark", "");
                    
                    feedetailList.Add(jObject);
                });
                
                // Both lists are attached only after they are filled, and the whole dictionary is
                // wrapped under inputParams, the envelope every request in this method uses.
                data["diseinfoList"] = diseinfoList;
                data["feedetailList"] = feedetailList;
                
                postData = new Dictionary<string, object>();
                postData["inputParams"] = data;
                //---------------
                ex = null; result = null; method = "AddOrder";
                // The code treats a non-null return from CallService as failure and reads the
                // response text from result. Throwing here reaches the catch with payOrdId still
                // empty, so no cancel is attempted.
                ex = CallService(context, method, "AddOrder", postData, ref result, "", false, "", false);
                if (ex != null) throw ex;
                // The response is parsed as JSON whose outputParams object holds OrderId, PayToken
                // and CodePath. If outputParams is absent, resultData is null and the next line
                // throws before payOrdId is set.
                var resultObj = JsonConvert.DeserializeObject<JObject>(result);
                var resultData = resultObj.Value<JObject>("outputParams");
                // From this assignment on, any exception that reaches the catch block sends
                // CancelOrder for this order.
                payOrdId = resultData.Value<string>("OrderId");
                payToken = resultData.Value<string>("PayToken");
                var codePath = resultData.Value<string>("CodePath");

                // The three order values are written both through the result's indexer and into
                // the property group, so callers see them in either place.
                jiesuanResult["PayOrdId"] = payOrdId;
                jiesuanResult["PayToken"] = payToken;
                jiesuanResult["CodePath"] = codePath;

                AddGroupProperty<YBProperty>(property, "PayOrdId", payOrdId);
                AddGroupProperty<YBProperty>(property, "PayToken", payToken);
                AddGroupProperty<YBProperty>(property, "CodePath", codePath);

                // The local record is created with Status 0 as soon as the order exists; the catch
                // path deletes it by the same id if anything later fails.
                global::RenneZa.Api.V2.His.Api.YbMobilePaymentApi.InsertSync(new YbMobilePayment()
                {
                    Id = long.Parse(id),
                    HospCode = His.his.HospitalCode,
                    OpUserId = His.his.UserId,
                    OpDate = DateTime.Now,
                    PatientId = payInfo.MzPatient.Info.MenZhenNo,              
                    MdtrtId = payInfo.MzPatient.Info.YiBaoDjId,
                    PayOrdId = payOrdId,
                    PayToken = payToken,
                    MedOrgOrd = orderId,
                    Status = 0
                });



                //---------------
                var ecipSettleProofId = Guid.NewGuid().ToString();
                // The detail request reuses the order's PayOrdId and PayToken, with a fresh GUID
                // as EcipSettleProofId and the patient's YiBaoDjId as MedOrNo. The polling task
                // later repeats this same postData unchanged.
                data = new Dictionary<string, object>()
                {
                    {"AffxPrescUuid", ""},
                    {"PayOrdId", payOrdId},
                    {"PayToken", payToken},
                    {"AdmdvsStyl", His.his.PointOrgCode},
                    {"EcipSettleProofId", ecipSettleProofId},
                    {"MdtrtinfoList", ""},
                    {"PageNum", ""},
                    {"DrugdistBuyRcd", ""},
                    { "MedOrNo",payInfo.MzPatient.Info.YiBaoDjId},
                    {"FeeScrn", ""},
                    {"Remark", ""}
                };
                postData = new Dictionary<string, object>();
                    postData["inputParams"] = data;
                //---------------
                ex = null; result = null; method = "QueryOrderDetail";
                // The first detail query runs synchronously so the amounts exist before the dialog
                // opens. An error here throws into the catch, which now cancels the order because
                // payOrdId is set.
                ex = CallService(context, method, "QueryOrderDetail", postData, ref result, "", false, "", false);
                if (ex != null) throw ex;
                resultObj = JsonConvert.DeserializeObject<JObject>(result);
                resultData = resultObj.Value<JObject>("outputParams");
                // This status value lasts only until the polling task overwrites ordStas; the
                // final branch reads the status again from resultData.
                var ordStas = resultData.Value<string>("OrdStas");
                var poolAmt = resultData.Value<decimal>("PoolAmt");
                var medicalAmt = resultData.Value<decimal>("MedicalAmt");
                var accAldradPypAmt = resultData.Value<decimal>("AccAldradPypAmt");
                var ownPayAmt = resultData.Value<decimal>("OwnPayAmt");
                var linkinfo = resultData.Value<string>("Remark");
                // These first amounts enter the group now; the final branch adds the same names
                // again with the values from the last stored poll.
                AddGroupProperty<YBProperty>(property,"PoolAmt" , poolAmt.ToString());
                AddGroupProperty<YBProperty>(property,"MedicalAmt" , medicalAmt.ToString());
                AddGroupProperty<YBProperty>(property,"AccAldradPypAmt" , accAldradPypAmt.ToString());
                AddGroupProperty<YBProperty>(property,"OwnPayAmt" , ownPayAmt.ToString());
                
                // Marks the local record Status 1 and stores the amounts as mapped here:
                // MedicalAmt into OwnPayAmt, AccAldradPypAmt into PsnAcctPay, OwnPayAmt into
                // FundPay, PoolAmt into FeeSumamt, and Remark into ExtData.
                global::RenneZa.Api.V2.His.Api.YbMobilePaymentApi.UpdateSync(new YbMobilePayment()
                {
                    Id = long.Parse(id),
                    OwnPayAmt = medicalAmt,
                    PsnAcctPay = accAldradPypAmt,
                    FundPay = ownPayAmt,
                    FeeSumamt = poolAmt,
                    ExtData = linkinfo,
                    Status = 1
                });

                // ex, resultObj, resultData and ordStas are written by the polling task under
                // pollLock. Once isBreak is set under that lock no poll stores anything more, so
                // the code below reads what the last poll before the dialog closed stored.
                bool isBreak = false;
                // The dialog is shown modally on this thread further down, while the task closes
                // it from its loop. fgm is the fragment whose title and content the task rewrites
                // after each poll.
                FragmentDialogWindow dialog = null;
                var fgm = new WaitingTitleDialog();
                dialog = new FragmentDialogWindow(fgm, null);

                // The status map is looked up once, before the task starts. GetValueOrDefault
                // below returns the default value for a status code the map lacks, and that
                // becomes the dialog title.
                var ordStasMap = FieldValueMap["OrdStas"];
                // pollLock guards ex, resultObj, resultData, ordStas and isBreak, which this
                // thread and the polling task share.
                var pollLock = new object();
                // The catch block later reassigns method and postData for CancelOrder. Copying
                // them here keeps the task sending the QueryOrderDetail request even if it is
                // still running while the cancel is being built.
                var pollMethod = method;
                var pollPostData = postData;

                #region 循环查询方法
                // This polling task is never awaited. It stops only through the isBreak check,
                // which this thread sets after ShowDialog returns, so until then it keeps polling
                // and updating the dialog.
                Task.Run(async () =>
                {
                    while (!isBreak)
                    {
                        // The delay comes before each call, so the first poll runs about three
                        // seconds after the task starts, and successive calls are at least three
                        // seconds apart.
                        await Task.Delay(new TimeSpan(0, 0, 3));
                        string pollResult = null;
                        // The call runs outside the lock, so this thread is not held up by a slow
                        // service call when it takes the lock to set isBreak.
                        var pollEx = CallService(context, pollMethod, "QueryOrderDetail", pollPostData, ref pollResult, "", false, "", false);
                        lock (pollLock)
                        {
                            // Once the dialog has closed, a poll still in flight stores nothing.
                            if (isBreak)
                            {
                                // break leaves the while loop and releases the lock, which ends
                                // the task.
                                break;
                            }
                            // A failed poll is stored in ex, and a later successful poll stores
                            // null over it. If the dialog closes right after a failure, this
                            // thread rethrows that error.
                            ex = pollEx;
                            if (ex != null)
                            {
                                // continue leaves the lock and starts the next pass, skipping the
                                // title update and the close checks. The dialog keeps its previous
                                // text while the service keeps failing.
                                continue;
                            }

                            resultObj = JsonConvert.DeserializeObject<JObject>(pollResult);
                            resultData = resultObj.Value<JObject>("outputParams");
                            ordStas = resultData.Value<string>("OrdStas");
                        }

                        // Runs outside the lock, using the status just stored. For example, a poll
                        // returning "3" keeps the dialog open with that status's text as its
                        // title, while "1", "6", "7" or any other code closes it.
                        var ordStasString = ordStasMap.GetValueOrDefault(ordStas);
                        fgm.FragmentDialogTitle = ordStasString;
                        if (ordStas != "3")
                        {
                            dialog.CloseDialog();
                        }

                        if (ordStas == "6" || ordStas == "7" || ordStas == "1")
                        {
                            dialog.CloseDialog();
                        }

                        // The content always shows the local order id, so the order can be traced
                        // by the same id used in the database record.
                        fgm.FragmentDialogContent = "请联系医疗机构,订单号：" + id;

                    }
                });
                #endregion
                
                // ShowDialog blocks this thread until the window is closed. A false result throws
                // into the catch, which cancels the remote order and deletes the local record.
                if (dialog.ShowDialog() == false)
                {
                    lock (pollLock)
                    {
                        // isBreak is set under the lock, so no poll can store a result after the
                        // decision to abandon the order.
                        isBreak = true;
                    }
                    throw new Exception("支付中断，请重新支付");
                }
                else
                {
                    // Stops further polling; a poll still in flight stores nothing.
                    lock (pollLock)
                    {
                        isBreak = true;
                    }
                    // ex here is the last stored poll's error, or null when no poll stored
                    // anything after the first query. Rethrowing it sends the flow into the catch,
                    // which cancels the order.
                    if (ex != null)
                    {
                        throw ex;
                    }
                    
                    // resultData is the outputParams of the last poll stored before isBreak was
                    // set, or of the first detail query if none was stored. Every final value
                    // below comes from that one object.
                    ordStas = resultData.Value<string>("OrdStas");
                    var insuHosnetintelpaySttlno = resultData.Value<string>("InsuHosnetintelpaySttlno");
                    
                    var setlTime = resultData.Value<string>("SetlTime");
                    var mdtrtCertType = resultData.Value<string>("MdtrtCertType");
                    var cost = resultData.Value<decimal>("PoolAmt");
                    var geRenCash = resultData.Value<decimal>("MedicalAmt");
                    var ybGeRenCost = resultData.Value<decimal>("AccAldradPypAmt");
                    var ybTongChouCost = resultData.Value<decimal>("OwnPayAmt");
                    var jsonData = resultData.Value<string>("JsonData");
                    linkinfo = resultData.Value<string>("Remark");
                   
                    // PoolAmt becomes Cost, MedicalAmt becomes GeRenCash, AccAldradPypAmt becomes
                    // YBGeRenCost, and OwnPayAmt becomes YBTongChouCost. The insurer's PayOrdId
                    // serves as YBJieSuanId.
                    jiesuanResult.MzJieSuan.Cost = cost;
                    jiesuanResult.MzJieSuan.GeRenCash = geRenCash;
                    jiesuanResult.MzJieSuan.YBGeRenCost = ybGeRenCost;
                    jiesuanResult.MzJieSuan.YBTongChouCost = ybTongChouCost;

                    jiesuanResult.MzJieSuan.SetlTime = setlTime;
                    jiesuanResult.MzJieSuan.YBJieSuanId = payOrdId;
                    
                    
                    
                    // The four amount names were already added after the first query; these calls
                    // add the final values along with settlement time, certificate type, raw
                    // JsonData, Remark and the settlement number.
                    AddGroupProperty<YBProperty>(property, "PoolAmt", cost.ToString());
                    AddGroupProperty<YBProperty>(property, "MedicalAmt", geRenCash.ToString());
                    AddGroupProperty<YBProperty>(property, "AccAldradPypAmt", ybGeRenCost.ToString());
                    AddGroupProperty<YBProperty>(property, "OwnPayAmt", ybTongChouCost.ToString());
                    AddGroupProperty<YBProperty>(property, "SetlTime", setlTime);
                    AddGroupProperty<YBProperty>(property, "MdtrtCertType", mdtrtCertType);
                    AddGroupProperty<YBProperty>(property, "JsonData", jsonData);
                    AddGroupProperty<YBProperty>(property, "Remark", linkinfo);
                    AddGroupProperty<YBProperty>(property, "InsuHosnetintelpaySttlno", insuHosnetintelpaySttlno);

                    return jiesuanResult;
                }

            }
            catch (Exception exception)
            {
                // An empty payOrdId means AddOrder never returned an order. The local record is
                // inserted only after payOrdId is set, so there is then nothing remote to cancel
                // and nothing local to delete.
                if (!string.IsNullOrEmpty(payOrdId))
                {
                    // The cancel request identifies the order by PayOrdId and PayToken and carries
                    // the scanned patient's IDNo, Name and IDType under the keys Birctrl, BusiTyp
                    // and CertType.
                    var data1 = new Dictionary<string, object>()
                    {
                        {"PayOrdId", payOrdId},
                        {"AdmdvsStyl", His.his.PointOrgCode},
                        {"PayToken", payToken},
                        {"Birctrl", ybPatient.IDNo},
                        {"BusiTyp", ybPatient.Name},
                        {"CertType", ybPatient.IDType},
                        {"Remark", ""},
                    };
                    postData = new Dictionary<string, object>();
                        postData["inputParams"] = data1;
                    ex = null; result = null; method = "CancelOrder";
                    // Cancellation is tried once. On a call error, or when Successfulmark comes
                    // back false, the operator gets an alert naming the order id and exception is
                    // replaced by that cancel failure.
                    ex = CallService(context, method, "CancelOrder", postData, ref result, "", false, "", false);
                    if (ex != null)
                    {
                        WdWinUtils.Alert("处方取消申报失败" + id, "撤销申报请求失败");
                        exception = ex;
                    }
                    else
                    {
                        var resultObj1 = JsonConvert.DeserializeObject<JObject>(result);
                        var resultData1 = resultObj1.Value<JObject>("outputParams");
                        var ret1 = resultData1.Value<bool>("Successfulmark");
                        if (!ret1)
                        {
                            WdWinUtils.Alert("处方取消申报失败" + id, "撤销申报请求失败");
                            exception = new Exception("处方取消申报失败" + id);
                        }
                    }
                    // The local record is deleted whether or not the cancel succeeded. If the
                    // delete throws, a new YBException with the order id and the delete error's
                    // message replaces every earlier error and leaves the method at once.
                    try
                    {
                        global::RenneZa.Api.V2.His.Api.YbMobilePaymentApi.DeleteSync(id);
                    }
                    catch (Exception e)
                    {
                        throw new YBException("处方撤销成功，本地数据库删除失败：" + id + "，本地报错：" + e.Message, context);
                    }
                }

                // throw; rethrows the exception this block caught, keeping its stack trace. The
                // test, however, checks the current value of exception, which the cancel handling
                // above may have replaced.
                if (exception is YBException)
                {
                    throw;
                }

                // Any other error is stored on context and raised again as a YBException with the
                // same message, so errors from inside the try reach callers as YBException.
                context.Exception = exception;
                throw new YBException(exception.Message, context);
            }
        }
    }
}
