using Newtonsoft.Json;

using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Models;


using RenneZa.His.Common;
using Renneza.Service.Client;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Input;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        private HuaXinMgrPanelVM panelVm;

        public HuaXinMgrPanelVM MgrPanelVm
        {
            get { return panelVm; }
            set { panelVm = value; }
        }
        public LiaoNingListViewModel()
        {
            Begin = DateTime.Now.Date.AddMonths(-1);
            // End is 23:59:59 of today, so the whole current day falls inside the range. Begin is
            // midnight one month earlier.
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            UploadStatusMap = new Dictionary<object, object>()
                {
                    {"","全部"},
                    {"补传","补传"},
                    {"远程补传","远程补传"},
                };
            // The "" key is the 全部 entry, so an empty selection means no filter. MzOrZy and
            // PatientCostType start the same way.
            UploadStatus = "";
            UploadStatusMap1 = new Dictionary<object, object>()
                {
                    {"补传","补传"},
                    {"远程补传","远程补传"},
                };
            MzOrZyMap = new Dictionary<object, object>()
                {
                    {"","全部"},
                    {"1","门诊"},
                    {"2","住院"},
                };
            MzOrZy = "";
            SETL_STATUSMap = new Dictionary<object, object>()
            {
                {"补传","补传"},
                {"远程补传","远程补传"},
            };
            PageSize = 50;
            // Matches the default of onlyUploadBindingTRC in UploadXiaoShou.
            OnlyUploadBindingTRC = true;
            PatientCostTypeMap = new Dictionary<object, object>()
            {
                {"","全部"},
                {"补传","补传"},
                {"远程补传","远程补传"},
            };
            PatientCostType = "";
            // All categories start switched on. DataList is still null here, so each refilter just
            // stores null.
            IsXiYao = true;
            IsZhongChengYao = true;
            IsZhongCaoYao = true;
            IsCaiLiao = true;
        }

        private static Dictionary<string, int> YaoPingTranCountMap = new Dictionary<string, int>();
        private static Dictionary<string, int> MinPrepareCountMap = new Dictionary<string, int>();

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 结束事件
        /// </summary>
        public DateTime? End
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 标识符
        /// </summary>
        public string Key
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string MzOrZy
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 上传状态选择框列表
        /// </summary>
        public Dictionary<object, object> UploadStatusMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public string UploadStatus
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 患者列表
        /// </summary>
        public List<object> DataList
        {
            get { return (List<object>)GetValue(); }
            set
            {
                SetValue(value);
                // Setting DataList also rebuilds the filtered RecList.
                RecList = value;
            }
        }

        /// <summary>
        /// 左边门诊患者列表
        /// </summary>
        public List<object> RecList
        {
            get { return (List<object>)GetValue(); }
            set
            {
                if (value != null)
                {
                    // FindAll returns a new list, so DataList keeps every record and a filter can
                    // be widened again later.
                    value = value.FindAll(MatchesDrugFilter);
                }
                SetValue(value);
            }
        }

        /// <summary>
        /// 选中的电子处方信息
        /// </summary>
        public dynamic SelectedRec
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelectedRec));
            }
        }

        /// <summary>
        /// 选中患者的链路码
        /// </summary>
        public dynamic SelectedTracingCode
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelectedTracingCode));
            }
        }

        /// <summary>
        /// 病人列表
        /// </summary>
        public List<object> PatientList
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的病人
        /// </summary>
        public dynamic Patient
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(Patient)); }
        }

        /// <summary>
        /// 医保门诊住院列表
        /// </summary>
        public Dictionary<object, object> MzOrZyMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> SETL_STATUSMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 上传状态选择框列表1
        /// </summary>
        public Dictionary<object, object> UploadStatusMap1
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public bool OnlyUploadBindingTRC
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> PatientCostTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public string PatientCostType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public bool IsXiYao
        {
            get { return GetBool(); }
            // The flag is stored before RecList is rebuilt from the unfiltered DataList, so the
            // filter sees the new value. The other filter properties below follow the same order.
            set { SetValue(value); RecList = DataList; }
        }

        public bool IsZhongChengYao
        {
            get { return GetBool(); }
            set { SetValue(value); RecList = DataList; }
        }

        public bool IsZhongCaoYao
        {
            get { return GetBool(); }
            set { SetValue(value); RecList = DataList; }
        }

        public bool IsCaiLiao
        {
            get { return GetBool(); }
            set { SetValue(value); RecList = DataList; }
        }

        public bool IsAllRefund
        {
            get { return GetBool(); }
            set { SetValue(value); RecList = DataList; }
        }

        public string DrugKey
        {
            get { return GetString(); }
            set { SetValue(value); RecList = DataList; }
        }

        /// <summary>
        /// A new command object is built on every read of this property.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new ActionCommand(StartFirstAsyncOperation, 500);
            }
        }
        public ICommand UploadCommand
        {
            get
            {
                return new ActionCommand(StartParamAsyncOperation, 500);
            }
        }
        public ICommand CheckUploadCommand
        {
            get
            {
                return new ActionCommand(StartSecondAsyncOperation, 500);
            }
        }

        public ICommand SelectPatientCommand
        {
            get
            {
                return new ActionCommand(ApplyPatientFlags, 500);
            }
        }

#if false // the sale upload of another version (DrugMainModel, SaleDetailModel, TranModel, YiBaoConfig, RetCallHelper, HisDbServer, ...: a framework the program does not have); nothing calls LiaoNingListViewModel.UploadXiaoShou
        /// <summary>
        /// Processes recList strictly in order, awaiting each record's transfer and database writes
        /// before starting the next.
        /// </summary>
        public static async Task<int> UploadXiaoShou(string mzOrZy, List<object> recList, bool onlyUploadBindingTRC = true, Action<int, Object> uploadPreCall = null, bool errContinu = false)
        {
            var i = -1;
            // The index is advanced at the top of the loop, so every continue below moves to the
            // next record instead of repeating the current one. An empty list runs no iteration,
            // and a null list throws.
            while (i < recList.Count - 1)
            {
                i += 1;
                // Every element must be a VelsaTo_PatientIdModel; any other type throws here.
                var recDrug = (VelsaTo_PatientIdModel)recList[i];
                var drugOpType = recDrug.DrugOpType;
                // Only sale and return records go on. Any other type gets RetCode -1 and a
                // message, is reported through uploadPreCall with its index, and is skipped.
                // uploadPreCall is called for no other record.
                switch (drugOpType)
                {
                    case YiBaoInterfaceType.药品交易_销售:
                    case YiBaoInterfaceType.药品交易_退货:
                        break;
                    default:
                        recDrug.TransferRet.RetCode = -1;
                        recDrug.TransferRet.RetMsg = "不得销售外的数据不得上传";
                        uploadPreCall?.Invoke(i, recDrug);
                        continue;
                }
                if (recDrug.UPLOADSTATUS == "2")
                {
                    // Records with UPLOADSTATUS "2" are sent as the opposite operation. The
                    // swapped type is written back to DrugOpType, so a later pass over the same
                    // record with the same status swaps it back.
                    drugOpType = drugOpType == YiBaoInterfaceType.药品交易_销售
                        ? YiBaoInterfaceType.药品交易_退货
                        : YiBaoInterfaceType.药品交易_销售;
                    recDrug.DrugOpType = drugOpType;
                }

                var yaoPingHaoLiangHuaInfo = JsonConvert.SerializeObject(recDrug.MappingDrugInfo);
                // The digest is taken from the plain JSON before encryption, while the saved info
                // is the encrypted text.
                recDrug.YaoPingHaoLiangHuaDwzm = yaoPingHaoLiangHuaInfo.MDCompress().MDDigest();
                recDrug.YaoPingHaoLiangHuaInfo = yaoPingHaoLiangHuaInfo.EncryptAES();

                recDrug.Tran.TRDC = BribeFen.Common.Utils.Newtonsoft.JsonDic.ToJson(recDrug.RecipeInfo);

                var temp = recDrug.Tran;
                temp.JYFS = "3";
                temp.SJLSH = recDrug.DrugMainNo;
                temp.SBZTYEDBZ = "0";
                temp.TYBZ = "0";
                temp.QLBZ = "0";
                string recipeId = recDrug.RecipeInfo.recipeId;
                // Both stay empty unless the status is "2" and the 1111 lookup succeeds.
                var qclx = "";
                var delSessionId = "";
                if (recDrug.UPLOADSTATUS == "2")
                {
                    using (var txRc3 = new WebServiceVisitRc<YiBaoWebServiceInterface>(YiBaoConfig.WebSerViceUrl))
                    {
                        var fqWjBaseModular = new RenneZa.His.YiBao.Common.WebSerVice._1101_1110.FqWjBaseModular
                        {
                            ChuFangLiuShuiH = recipeId
                        };
                        var fqWjModular1111 = new RenneZa.His.YiBao.Common.WebSerVice._1101_1110.FqWjModular1111(fqWjBaseModular);
                        fqWjModular1111.CommonData.Add("PatientID", recDrug.PatientId);

                        // Only an mzOrZy containing the text 门诊 selects "1". Any other value, null
                        // included, selects "2".
                        var ret1 = await YiBaoDllAction.Do1111OutpatientPrescription1InTask(txRc3.Conn, txRc3.Tx, fqWjModular1111, (mzOrZy ?? "").Contains("门诊") ? "1" : "2", YiBaoDllAction._3501YiBaoPrivateKey1, false);
                        if (ret1.RetCode == 0)
                        {
                            var fqWjBaseModular1111Response = (RenneZa.His.YiBao.Common.WebSerVice._1101_1110.FqWjBaseModular1111Response)ret1.RetVal;
                            qclx = fqWjBaseModular1111Response.FqWjlx;
                            delSessionId = fqWjBaseModular1111Response.FqWjlsh;
                        }
                        else
                        {
                            // When the 1111 lookup fails, the record is skipped with the lookup
                            // result on TransferRet and Error, and nothing is saved.
                            recDrug.TransferRet.RetCode = ret1.RetCode;
                            recDrug.TransferRet.RetMsg = ret1.RetMsg;
                            recDrug.Error = ret1.RetMsg;
                            continue;
                        }
                    }
                }
                temp.QCLX = qclx;
                temp.DelSessionid = delSessionId;
                if (recDrug.UPLOADSTATUS == "2")
                {
                    temp.ZfSerialNumber = recDrug.YaoPingHaoLiangHuaDwzm.TRC1();
                    temp.ThreeJsonVerify = recipeId.Md5();
                }

                var itemRet = new TransferItem(temp, TransferTypes.UploadSale);
                recDrug.TransferRet = itemRet.Result;
                // With onlyUploadBindingTRC set, which is the default, a result whose TRS() is not
                // 2 is never saved. Pass false to save every result, failures included.
                if (onlyUploadBindingTRC && recDrug.TransferRet.RetVal.TRS() != 2) { continue; }
                // This check comes after the transfer, so a record without DrugMainNo has been
                // transferred but gets no local row.
                if (temp.SJLSH.hasNoValue()) continue;
                var kvsList = new List<Kv>() { new Kv() { { nameof(DrugMainModel.MainNo), recDrug.DrugMainNo } } };
                if (recDrug.TransferRet.RetCode != 0)
                {
                    recDrug.Error = recDrug.TransferRet.RetMsg;
                    kvsList.Add(new Kv
                    {
                        {nameof(AccessoryExportErrorModel.MainNo), recDrug.DrugMainNo},
                        {nameof(AccessoryExportErrorModel.DetailNo), recDrug.DrugDetailNo},
                        {nameof(AccessoryExportErrorModel.PatientId),recDrug.PatientId},
                        {nameof(AccessoryExportErrorModel.RecipeNo),recDrug.RecipeInfo.recipeId},
                        {nameof(AccessoryExportErrorModel.ErrorCode), recDrug.TransferRet.RetCode},
                        {nameof(AccessoryExportErrorModel.ErrorMessage), recDrug.TransferRet.RetMsg},
                        {nameof(AccessoryExportErrorModel.BizType), "3505"},
                        {
                            nameof(AccessoryExportErrorModel.BizData), new
                            {
                                PatientId = recDrug.PatientId,
                                temp.DelSessionid,
                                temp.QCLX,
                            }
                        },
                        { "C", DateTime.Now.ToDB() },
                        { "U", DateTime.Now.ToDB() },
                    });
                    // A -1 result sets Edbz on the main-number map and any other failure sets
                    // Tybz. kvsList[0] is always that map.
                    if (recDrug.TransferRet.RetCode == -1)
                    {
                        kvsList.First().Add(nameof(DrugMainModel.Edbz), "1");
                    }
                    else
                    {
                        kvsList.First().Add(nameof(DrugMainModel.Tybz), "1");
                    }
                }
                else
                {
                    var tybz = "0";
                    var recipeInfo = recDrug.RecipeInfo;
                    // Searching from the end, this looks for the detail whose recipeDetailId
                    // equals the list count and takes the integer part of its amount as Tybz. For
                    // example, three drugs where detail "3" has amount 2.5 give "2". No match, or
                    // an empty list, leaves "0".
                    for (var j = recipeInfo.drugList.Count - 1; j > -1; j--)
                    {
                        Drug drug = recipeInfo.drugList[j];
                        if (drug.recipeDetailId != recipeInfo.drugList.Count.ToString()) continue;
                        tybz = drug.amount.ToString().Split(new[] { '.' })[0];
                        break;
                    }
                    kvsList.First().Add(nameof(DrugMainModel.Tybz), tybz);
                }

                // The save context is disposed on every continue and break, since both leave the
                // using block.
                using (var txRc1 = await HisDbServer.WaitSaveFormRc("3505"))
                {
                    // The transfer at 397 has already run here. When the 3504 status carries Tybz
                    // or Edbz, the record is marked -2 and skipped before any local row is
                    // written.
                    if (recDrug.TransferRet.RetCode == 0)
                    {
                        var opPmiStatus = await HisDbServer.GetDrugOpStatus(recDrug.PatientId, "3504");
                        if (opPmiStatus.Tybz == "1" || opPmiStatus.Edbz == "1")
                        {
                            recDrug.TransferRet.RetCode = -2;
                            recDrug.Error = "登记传输状态出错，请稍后再试";
                            continue;
                        }
                    }
                    txRc1.BackUpCurryLog = recDrug.YaoPingHaoLiangHuaInfo;
                    txRc1.CreateTableOrViewName = "DataTransfer00";
                    var drugKvs = new Kv();
                    recDrug.SaveTime = DateTime.Now;

                    drugKvs.Add(nameof(DrugMainModel.MainNo), recDrug.DrugMainNo);
                    drugKvs.Add(nameof(DrugMainModel.PatientId), recDrug.PatientId);
                    drugKvs.Add(nameof(DrugMainModel.FixMedInsCode), YiBaoConfig.FixMedInsCode);
                    // This column hashes the encrypted text with MD5, which is a different value
                    // from the Dwzm kept on the record at 351.
                    drugKvs.Add(nameof(DrugMainModel.YaoPinHaoLiangHuaDwzm), MD5.Create().ComputeHash(recDrug.YaoPingHaoLiangHuaInfo.MDUTF8String()).MDBytesToString());

                    drugKvs.Add(nameof(DrugMainModel.YaoPinHaoLiangHuaInfo), recDrug.YaoPingHaoLiangHuaInfo);
                    drugKvs.Add(nameof(DrugMainModel.DrugOpType), drugOpType);
                    drugKvs.Add(nameof(DrugMainModel.DrugOpDate), recDrug.DrugOpDate);
                    drugKvs.Add(nameof(DrugMainModel.TranNo), (recDrug.TransferRet.RetVal ?? "").TRC4());
                    drugKvs.Add(nameof(DrugMainModel.OpOrg), YiBaoConfig.FixMedInsCode);
                    drugKvs.Add(nameof(DrugMainModel.PrescribingDoctor), recDrug.DoctorCode);
                    drugKvs.Add(nameof(DrugMainModel.DrugOpOperator), YiBaoConfig.OptCode);
                    drugKvs.Add(nameof(DrugMainModel.PatientCostType), recDrug.PatientCostType);
                    drugKvs.Add(nameof(DrugMainModel.DrugKind), recDrug.PATTR);
                    drugKvs.Add(nameof(DrugMainModel.DrugKindCode), recDrug.DrugKindCode);
                    drugKvs.Add(nameof(DrugMainModel.DrugUseType), recDrug.DrugUseType);
                    drugKvs.Add(nameof(DrugMainModel.DrugCount), recDrug.DrugCountOrMoney);
                    drugKvs.Add(nameof(DrugMainModel.AuthDrugStore), recDrug.FQBYZCYP);
                    drugKvs.Add(nameof(DrugMainModel.AbnormalSaleMark), recDrug.TransferRet.RetCode == 0 ? "0" : "1");
                    drugKvs.Add(nameof(DrugMainModel.DwzmAlg), "MD5");
                    drugKvs.Add(nameof(DrugMainModel.WarnInfo), recDrug.TransferRet.RetCode != 0 ? recDrug.TransferRet.RetMsg : "");
                    drugKvs.Add(nameof(DrugMainModel.BussinessOrderId), "");
                    drugKvs.Add(nameof(DrugMainModel.RecipeInfo), JsonDic.ToJson(recDrug.RecipeInfo));
                    drugKvs.Add(nameof(DrugMainModel.SellWindowId), YiBaoConfig.SellWindowId);
                    drugKvs.Add(nameof(DrugMainModel.OpManId), YiBaoConfig.OptCode);
                    recDrug.UPLOAD_YYYYMMDDHHMMSS = DateTime.Now;
                    recDrug.UPLOAD_WYSJ = DateTime.Now;
                    drugKvs.Add(nameof(DrugMainModel.HisMdlVer), "1.0.0");
                    drugKvs.Add(nameof(DrugMainModel.C), DateTime.Now.ToDB());
                    drugKvs.Add(nameof(DrugMainModel.U), DateTime.Now.ToDB());
                    drugKvs.Add("QingLiBz", recDrug.TransferRet.RetCode == 0 ? "0" : "1");

                    var tybzV = "0";
                    var rcipe = recDrug.RecipeInfo;
                    for (var j = rcipe.drugList.Count - 1; j > -1; j--)
                    {
                        Drug drug = rcipe.drugList[j];
                        if (drug.recipeDetailId != rcipe.drugList.Count.ToString()) continue;
                        tybzV = drug.amount.ToString().Split(new[] { '.' })[0];
                        break;
                    }
                    drugKvs.Add("tybzV", tybzV);
                    drugKvs.Add(nameof(DrugMainModel.TuiHuoDJH), recDrug.TuiHuoDJH);
                    drugKvs.Add(nameof(DrugMainModel.TuiHuoMark), recDrug.TuiHuoMark);
                    drugKvs.Add(nameof(DrugMainModel.IsAllRefund), recDrug.IsAllRefund ? "1" : "0");
                    drugKvs.Add(nameof(DrugMainModel.OutPrescriptionNo), recDrug.OutPrescriptionNo);
                    drugKvs.Add(nameof(DrugMainModel.OutDoctorNo), recDrug.OutDoctorNo);
                    drugKvs.Add(nameof(DrugMainModel.OutFixmedinsCode), recDrug.OutFixmedinsCode);
                    drugKvs.Add(nameof(DrugMainModel.OutOrgBka), recDrug.OutOrgBka);
                    drugKvs.Add(nameof(DrugMainModel.OutFixmedinsName), recDrug.OutFixmedinsName);

                    drugKvs.Add(nameof(DrugMainModel.IsIndependent), "N");
                    drugKvs.Add(nameof(DrugMainModel.ValidFlag), "0");
                    drugKvs.Add(nameof(DrugMainModel.DisabledReason), "");
                    // The main row is written here and again at 576 once the sale-list fields are
                    // added. InsertOrReplace lets the second write overwrite the first.
                    await txRc1.Conn.InsertOrReplaceAsync(drugKvs, txRc1.Tx);

                    // TRDC is blanked for the sale-list call and restored at 580, so the self-pay
                    // call and the retry at 783 send the recipe JSON again.
                    recDrug.Tran.TRDC = "";
                    recDrug.Tran.ZXH = recDrug.DrugMainNo;
                    // On success, the sale call is keyed by the serial from the transfer result.
                    // On failure, it falls back to DrugMainNo.
                    recDrug.Tran.JSLSH = recDrug.TransferRet.RetCode == 0 ? recDrug.TransferRet.RetVal.TRC1() : recDrug.DrugMainNo;
                    recDrug.Tran.TYBZ = recDrug.TransferRet.RetCode == 0 ? "0" : "1";
                    recDrug.Tran.QLBZ = "0";

                    var saleDetailRet = new Return();
                    // The sale-list call only runs after a successful transfer; otherwise the
                    // default Return is kept.
                    if (recDrug.TransferRet.RetCode == 0)
                    {
                        saleDetailRet = await RetCallHelper.CallDoSale(new Return { }, recDrug.Tran, recDrug.LastShouFeiJiLu);
                    }
                    recDrug.SaleDetailRet = saleDetailRet;
                    if (saleDetailRet.RetCode != 0)
                    {
                        // A failed sale-list call replaces TransferRet, so the self-pay step, the
                        // error row and the retry below all treat the record as failed even though
                        // the transfer itself succeeded.
                        recDrug.TransferRet = saleDetailRet;
                    }

                    txRc1.CreateTableOrViewName = "DataTransfer00";
                    recDrug.SaleDetailJSLSH = (saleDetailRet.RetVal ?? "").TRC1();

                    //销售清单
                    var kvs = new Kv();
                    if (recDrug.SaleDetailRet.RetCode == 0)
                    {
                        kvs.Add(nameof(SaleDetailModel.CFMX00Id), recDrug.DrugDetailNo);
                        kvs.Add(nameof(SaleDetailModel.PatientId), recDrug.PatientId);
                        kvs.Add(nameof(SaleDetailModel.OpManId), YiBaoConfig.OptCode);
                        kvs.Add(nameof(SaleDetailModel.SaleListNo), saleDetailRet.RetVal.TRC1());
                        kvs.Add(nameof(SaleDetailModel.SaleListDetailNo), saleDetailRet.RetVal.TRC2());
                        kvs.Add(nameof(SaleDetailModel.RuleMoney), recDrug.DrugRuleMoney);
                        kvs.Add(nameof(SaleDetailModel.ManMadeMoney), recDrug.DrugManMadeMoney);
                        kvs.Add(nameof(SaleDetailModel.Price), recDrug.Price);
                        kvs.Add(nameof(SaleDetailModel.Amount), recDrug.Amount);
                        kvs.Add(nameof(SaleDetailModel.FlowAmount), "0");
                        kvs.Add(nameof(SaleDetailModel.FixBalCode), recDrug.PatientCode);
                        // Keeps at most the first six characters; a null expiry becomes empty.
                        kvs.Add(nameof(SaleDetailModel.ExpiryDate), new string((recDrug.ExpiryDate ?? "").Take(6).ToArray()));
                        kvs.Add(nameof(SaleDetailModel.DrugStorehouseOrBatchNo), recDrug.BatchNumber);
                        kvs.Add(nameof(SaleDetailModel.Quantity), recDrug.Quantity);
                        kvs.Add(nameof(SaleDetailModel.ChargeIndicator), recDrug.ChargeIndicator);
                        kvs.Add(nameof(SaleDetailModel.OwnTakeIndicator), "");
                        kvs.Add(nameof(SaleDetailModel.MainNo), recDrug.DrugMainNo);
                        kvs.Add(nameof(SaleDetailModel.C), DateTime.Now.ToDB());
                        kvs.Add(nameof(SaleDetailModel.U), DateTime.Now.ToDB());
                        await txRc1.Conn.InsertOrReplaceAsync(kvs, txRc1.Tx);
                        drugKvs.Add("SaleDetailQDJson", Json.ToJson(kvs));
                        // The signature covers the same JSON stored in SaleDetailQDJson, so both
                        // must be built from the same kvs.
                        drugKvs.Add("SaleDetailQDJsonSign", Json.ToJson(kvs).DSA(YiBaoDllAction._3501YiBaoPrivateKey1).BinToHexString());
                    }

                    drugKvs.Add(nameof(TranModel.EdbzDJ), recDrug.SaleDetailRet.RetCode == MsgRetCode.SaleDetailSImiliarMoney ? "1" : "0");
                    drugKvs.Add(nameof(TranModel.ThHxcpEdbzDJ), recDrug.SaleDetailRet.RetCode == MsgRetCode.ReturnMoneyOutOrSImiliarMoney ? "1" : "0");
                    drugKvs.Add(nameof(TranModel.SaleTransferCode), recDrug.SaleDetailRet.RetCode == 0 ? "0" : "1");
                    drugKvs.Add(nameof(TranModel.SaleTransferMsg), recDrug.SaleDetailRet.RetMsg ?? "");
                    drugKvs.Add(nameof(TranModel.RetInfo), Json.ToJson(recDrug.TransferRet));
                    drugKvs.Add(nameof(TranModel.SaleDetailRetInfo), Json.ToJson(recDrug.SaleDetailRet));
                    drugKvs.Add(nameof(TranModel.SaleDetailJSLSH), recDrug.SaleDetailRet.RetVal ?? "");
                    await txRc1.Conn.InsertOrReplaceAsync(drugKvs, txRc1.Tx);
                    txRc1.BackUpCurryLog = drugKvs.Get(nameof(DrugMainModel.YaoPinHaoLiangHuaInfo)).ToStringX();
                    await txRc1.JiluBackUp();
                    txRc1.CreateTableOrViewName = "DataTransfer00";
                    recDrug.Tran.TRDC = BribeFen.Common.Utils.Newtonsoft.JsonDic.ToJson(recDrug.RecipeInfo);

                    #region 自费药清单划价

                    // Self-pay pricing runs only for cost type "2", and only when both the
                    // transfer and the sale-list call succeeded.
                    if (recDrug.TransferRet.RetCode == 0 && recDrug.PatientCostType == "2")
                    {
                        //自费药划价
                        var medPresList = new List<object>();
                        // The list always opens with pre-types "4" and "5", followed by one entry
                        // per YGPresList item. A null YGPresList throws here.
                        medPresList.Add(new
                        { PreType = "4" });
                        medPresList.Add(new
                        { PreType = "5" });
                        foreach (var tt in recDrug.YGPresList)
                        {
                            medPresList.Add(new
                            {
                                PreType = tt.PreType,
                            });
                        }
                        // Without any YGPresList entry, the status lookup uses an empty FangHao.
                        var fangHao = recDrug.YGPresList.FirstOrDefault()?.FangHao ?? "";
                        using (var txRc2 = await HisDbServer.WaitSaveFormRc("3505"))
                        {
                            var opPmiStatus = await HisDbServer.GetDrugOpStatus(recDrug.PatientId, "自费0{0}", fangHao);
                            if (opPmiStatus.Tybz == "1" || opPmiStatus.Edbz == "1")
                            {
                                // This continue, and those at 637 and 642, leave both save
                                // contexts. They skip the backup at 737, the error row and the
                                // retry for this record, although its main and sale-list rows were
                                // already written.
                                continue;
                            }
                            // Marks only the newest row for this patient that has no Edbz and
                            // whose Ygcfbz matches the second parameter. @0 is the patient ID.
                            var exObj1 = await txRc2.Conn.ExecuteObjectAsync(
                                "update DataTransfer00 set Edbz ='1',U=sysdate where ZXH=@0 and Edbz is null and Ygcfbz=@1 and ROWID=(select max(ROWID) from DataTransfer00 where ZXH=@0 and Edbz is null and Ygcfbz=@1)",
                                recDrug.PatientId, "");
                            // On a null result nothing is priced, and the record's remaining steps
                            // are skipped.
                            if (exObj1 != null)
                            {
                                txRc2.CreateTableOrViewName = "DataTransfer00";
                                var context = new Kv();
                                context.Add(nameof(MedicalAffordableDrugListModel.SelfdedManualNo), recDrug.DrugMainNo);
                                context.Add(nameof(MedicalAffordableDrugListModel.PatientId), recDrug.PatientId);
                                context.Add(nameof(MedicalAffordableDrugListModel.PrescriptionNo), recDrug.PrescriptionNo);
                                context.Add(nameof(MedicalAffordableDrugListModel.DataAccDate), Convert.ToDateTime(recDrug.PresDate).ToString("yyyyMMdd"));
                                context.Add(nameof(MedicalAffordableDrugListModel.IfSplitOrder), "0");
                                context.Add(nameof(MedicalAffordableDrugListModel.InsuplcAdmdvs), recDrug.Tran.JZDJ);
                                context.Add(nameof(MedicalAffordableDrugListModel.MedcasNo), recDrug.YGPresList.FirstOrDefault()?.MedcasNo);
                                context.Add(nameof(MedicalAffordableDrugListModel.OpenDrugPreListInsert), Json.ToJson(medPresList));
                                var ret1 = await YiBaoDllAction.Do5902In(txRc2.Conn, txRc2.Tx, context);
                                if (ret1.RetCode == 0)
                                {
                                    var retVal4529 = ret1.RetVal;
                                    recDrug.YGJSLSH = retVal4529.TRC2();
                                    var getRetVal = (List<Kv>)retVal4529.Get("ReScfydfyjsqbHsrMxxx");
                                    var js1 = JsonDic.ToJson(getRetVal);
                                    txRc2.BackUpCurryLog = js1;
                                }
                                else
                                {
                                    recDrug.Error = recDrug.YGJSLSH;
                                    // Clears Edbz and Jbzt on the newest matching row, undoing the
                                    // mark set at 607 so the patient can be priced again.
                                    await txRc2.Conn.ExecuteObjectAsync(
                                        "update DataTransfer00 set Edbz = null,Jbzt=null,U=sysdate where ZXH=@0 and Ygcfbz=@1 and ROWID=(select max(ROWID) from DataTransfer00 where ZXH=@0 and Ygcfbz=@1)",
                                        recDrug.PatientId, "");
                                    continue;
                                }
                            }
                            else
                            {
                                continue;
                            }
                            txRc2.CreateTableOrViewName = "DataTransfer00";
                            var drugKvs1 = new Kv();
                            drugKvs1.Add(nameof(DrugMainModel.MainNo), recDrug.DrugMainNo);
                            drugKvs1.Add(nameof(DrugMainModel.PatientId), recDrug.PatientId);
                            drugKvs1.Add(nameof(DrugMainModel.FixMedInsCode), YiBaoConfig.FixMedInsCode);
                            drugKvs1.Add(nameof(DrugMainModel.YaoPinHaoLiangHuaDwzm), MD5.Create().ComputeHash(recDrug.YaoPingHaoLiangHuaInfo.MDUTF8String()).MDBytesToString());

                            drugKvs1.Add(nameof(DrugMainModel.YaoPinHaoLiangHuaInfo), recDrug.YaoPingHaoLiangHuaInfo);
                            drugKvs1.Add(nameof(DrugMainModel.DrugOpType), drugOpType);
                            drugKvs1.Add(nameof(DrugMainModel.DrugOpDate), recDrug.DrugOpDate);
                            drugKvs1.Add(nameof(DrugMainModel.TranNo), (recDrug.TransferRet.RetVal ?? "").TRC4());
                            drugKvs1.Add(nameof(DrugMainModel.OpOrg), YiBaoConfig.FixMedInsCode);
                            drugKvs1.Add(nameof(DrugMainModel.PrescribingDoctor), recDrug.DoctorCode);
                            drugKvs1.Add(nameof(DrugMainModel.DrugOpOperator), YiBaoConfig.OptCode);
                            drugKvs1.Add(nameof(DrugMainModel.PatientCostType), recDrug.PatientCostType);
                            drugKvs1.Add(nameof(DrugMainModel.DrugKind), recDrug.PATTR);
                            drugKvs1.Add(nameof(DrugMainModel.DrugKindCode), recDrug.DrugKindCode);
                            drugKvs1.Add(nameof(DrugMainModel.DrugUseType), recDrug.DrugUseType);
                            drugKvs1.Add(nameof(DrugMainModel.DrugCount), recDrug.DrugCountOrMoney);
                            drugKvs1.Add(nameof(DrugMainModel.AuthDrugStore), recDrug.FQBYZCYP);
                            drugKvs1.Add(nameof(DrugMainModel.AbnormalSaleMark), recDrug.TransferRet.RetCode == 0 ? "0" : "1");
                            drugKvs1.Add(nameof(DrugMainModel.DwzmAlg), "MD5");
                            drugKvs1.Add(nameof(DrugMainModel.WarnInfo), recDrug.TransferRet.RetCode != 0 ? recDrug.TransferRet.RetMsg : "");
                            drugKvs1.Add(nameof(DrugMainModel.BussinessOrderId), "");
                            drugKvs1.Add(nameof(DrugMainModel.RecipeInfo), JsonDic.ToJson(recDrug.RecipeInfo));
                            drugKvs1.Add(nameof(DrugMainModel.SellWindowId), YiBaoConfig.SellWindowId);
                            drugKvs1.Add(nameof(DrugMainModel.OpManId), YiBaoConfig.OptCode);
                            recDrug.UPLOAD_YYYYMMDDHHMMSS = DateTime.Now;
                            recDrug.UPLOAD_WYSJ = DateTime.Now;
                            drugKvs1.Add(nameof(DrugMainModel.HisMdlVer), "1.0.0");
                            drugKvs1.Add(nameof(DrugMainModel.C), DateTime.Now.ToDB());
                            drugKvs1.Add(nameof(DrugMainModel.U), DateTime.Now.ToDB());
                            drugKvs1.Add("QingLiBz", recDrug.TransferRet.RetCode == 0 ? "0" : "1");
                            drugKvs1.Add("MainNoY", recDrug.YGJSLSH);
                            drugKvs1.Add("DataTransfer00Edbz", "0");//保证药品销售可以登记传输
                            drugKvs1.Add(nameof(DrugMainModel.IsIndependent), "N");
                            drugKvs1.Add(nameof(DrugMainModel.ValidFlag), "0");
                            drugKvs1.Add(nameof(DrugMainModel.DisabledReason), "");
                            drugKvs1.Add("Ygcfbz", "");
                            drugKvs1.Add("tybzV", tybzV);
                            drugKvs1.Add("jbztV", "1");
                            await txRc2.Conn.InsertOrReplaceAsync(drugKvs1, txRc2.Tx);
                            await txRc2.JiluBackUp();
                            // JSLSH is switched to the self-pay serial returned by 5902 before the
                            // preview call.
                            recDrug.Tran.JSLSH = recDrug.YGJSLSH;

                            //加入自费药预览数据
                            {
                                // Ygcfbz marks the self-pay preview call. It has to be reset at
                                // 731 because the same Tran is reused by the retry at 783.
                                recDrug.Tran.Ygcfbz = "1";
                                saleDetailRet = await RetCallHelper.CallDoSale(new Return { }, recDrug.Tran, recDrug.LastShouFeiJiLu);
                                recDrug.QCVo = saleDetailRet;
                                txRc2.CreateTableOrViewName = "DataTransfer00";
                                var kvs1 = new Kv();
                                if (saleDetailRet.RetCode == 0)
                                {
                                    kvs1.Add(nameof(SaleDetailModel.CFMX00Id), recDrug.DrugDetailNo);
                                    kvs1.Add(nameof(SaleDetailModel.PatientId), recDrug.PatientId);
                                    kvs1.Add(nameof(SaleDetailModel.OpManId), YiBaoConfig.OptCode);
                                    kvs1.Add(nameof(SaleDetailModel.SaleListNo), saleDetailRet.RetVal.TRC1());
                                    kvs1.Add(nameof(SaleDetailModel.SaleListDetailNo), saleDetailRet.RetVal.TRC2());
                                    kvs1.Add(nameof(SaleDetailModel.RuleMoney), recDrug.DrugRuleMoney);
                                    kvs1.Add(nameof(SaleDetailModel.ManMadeMoney), recDrug.DrugManMadeMoney);
                                    kvs1.Add(nameof(SaleDetailModel.Price), recDrug.Price);
                                    kvs1.Add(nameof(SaleDetailModel.Amount), recDrug.Amount);
                                    kvs1.Add(nameof(SaleDetailModel.FlowAmount), "0");
                                    kvs1.Add(nameof(SaleDetailModel.FixBalCode), recDrug.PatientCode);
                                    kvs1.Add(nameof(SaleDetailModel.ExpiryDate), new string((recDrug.ExpiryDate ?? "").Take(6).ToArray()));
                                    kvs1.Add(nameof(SaleDetailModel.DrugStorehouseOrBatchNo), recDrug.BatchNumber);
                                    kvs1.Add(nameof(SaleDetailModel.Quantity), recDrug.Quantity);
                                    kvs1.Add(nameof(SaleDetailModel.ChargeIndicator), recDrug.ChargeIndicator);
                                    // The self-pay list row carries OwnTakeIndicator "1" and is
                                    // filed under the self-pay serial instead of DrugMainNo.
                                    kvs1.Add(nameof(SaleDetailModel.OwnTakeIndicator), "1");
                                    kvs1.Add(nameof(SaleDetailModel.MainNo), recDrug.YGJSLSH);
                                    kvs1.Add(nameof(SaleDetailModel.C), DateTime.Now.ToDB());
                                    kvs1.Add(nameof(SaleDetailModel.U), DateTime.Now.ToDB());
                                    await txRc2.Conn.InsertOrReplaceAsync(kvs1, txRc2.Tx);
                                    drugKvs1.Add("SaleDetailQDJson", Json.ToJson(kvs1));
                                    drugKvs1.Add("SaleDetailQDJsonSign", Json.ToJson(kvs1).DSA(YiBaoDllAction._3501YiBaoPrivateKey1).BinToHexString());
                                }
                                drugKvs1.Add(nameof(TranModel.EdbzDJ), saleDetailRet.RetCode == MsgRetCode.SaleDetailSImiliarMoney ? "1" : "0");
                                drugKvs1.Add(nameof(TranModel.ThHxcpEdbzDJ), saleDetailRet.RetCode == MsgRetCode.ReturnMoneyOutOrSImiliarMoney ? "1" : "0");
                                drugKvs1.Add(nameof(TranModel.SaleTransferCode), saleDetailRet.RetCode == 0 ? "0" : "1");
                                drugKvs1.Add(nameof(TranModel.SaleTransferMsg), saleDetailRet.RetMsg ?? "");
                                drugKvs1.Add(nameof(TranModel.RetInfo), Json.ToJson(recDrug.TransferRet));
                                drugKvs1.Add(nameof(TranModel.SaleDetailRetInfo), Json.ToJson(saleDetailRet));
                                drugKvs1.Add(nameof(TranModel.SaleDetailJSLSH), saleDetailRet.RetVal ?? "");
                                await txRc2.Conn.InsertOrReplaceAsync(drugKvs1, txRc2.Tx);
                                await txRc2.JiluBackUp();
                            }
                            recDrug.Tran.Ygcfbz = "";
                        }
                    }

                    #endregion

                    txRc1.BackUpCurryLog = (recDrug.YaoPingHaoLiangHuaInfo ?? "").Q(nameof(kvs));
                    await txRc1.JiluBackUp();
                    txRc1.CreateTableOrViewName = "DataTransfer00";

                    Kv kv1;
                    // Only failed sales get this error row; failed returns do not.
                    if (recDrug.TransferRet.RetCode != 0 && recDrug.DrugOpType == YiBaoInterfaceType.药品交易_销售)
                    {
                        kv1 = new Kv();
                        kv1.Add(nameof(AccessoryExportErrorModel.PatientId), recDrug.PatientId);
                        kv1.Add(nameof(AccessoryExportErrorModel.ErrorCode), recDrug.TransferRet.RetCode);
                        kv1.Add(nameof(AccessoryExportErrorModel.ErrorMessage), recDrug.TransferRet.RetMsg);
                        kv1.Add(nameof(AccessoryExportErrorModel.BizType), "3505");
                        kv1.Add(nameof(AccessoryExportErrorModel.BizData), new
                        {
                            PatientId = recDrug.PatientId,
                            DrugInfoList = recDrug.Prescription2.DrugInfoList ?? new List<DrugInfo>(),
                            DrugList = recDrug.Prescription3.DrugList ?? new List<Drug>(),
                            temp.DelSessionid,
                            temp.QCLX,
                        });
                        kv1.Add("C", DateTime.Now.ToDB());
                        kv1.Add("U", DateTime.Now.ToDB());
                        await txRc1.Conn.InsertOrReplaceAsync(kv1, txRc1.Tx);
                    }
                    var bizDatObj = new
                    {
                        PatientId = recDrug.PatientId,
                        DrugInfoList = recDrug.Prescription2.DrugInfoList ?? new List<DrugInfo>(),
                        DrugList = recDrug.Prescription3.DrugList ?? new List<Drug>(),
                        temp.DelSessionid,
                        temp.QCLX,
                    };
                    foreach (var map in kvsList)
                    {
                        map.Add(nameof(AccessoryExportErrorModel.BizType), "3505");
                        // Only maps carrying an ErrorCode, which means the one added at 405, get
                        // BizData replaced with the fuller object holding both drug lists.
                        if (map.TryGet(nameof(AccessoryExportErrorModel.ErrorCode)) == null) continue;
                        map.Set(nameof(AccessoryExportErrorModel.BizData), bizDatObj);
                    }

                    // -1 failures are excluded here. The -2 case never reaches this point because
                    // it left at 457.
                    if (recDrug.TransferRet.RetCode != 0 && recDrug.TransferRet.RetCode != -1)
                    {
                        // Sets Tybz on the newest matching row, then resends the sale with the
                        // refund flag and DrugMainNo as the serial.
                        var statusBookOpOut = await txRc1.Conn.ExecuteObjectAsync(
                            $"update DataTransfer00 set Jbzt=null,Tybz ='1',U=sysdate where ZXH=@0 and Tybz=@1 and Edbz is null and YaoPingHaoLiangHuaInfo=@2 and ClientRfid=@3 and ROWID=(select max(ROWID) from DataTransfer00 where ZXH=@0 and Tybz=@1 and Edbz is null and YaoPingHaoLiangHuaInfo=@2 and ClientRfid=@3)",
                            recDrug.PatientId, recDrug.RecipeInfo.recipeId, recDrug.YaoPingHaoLiangHuaInfo, recDrug.RecipeInfo.hospWindowsId);
                        recDrug.Tran.TYBZ = "1";
                        recDrug.Tran.JSLSH = recDrug.DrugMainNo;
                        saleDetailRet = await RetCallHelper.CallDoSale(new Return { }, recDrug.Tran, recDrug.LastShouFeiJiLu);
                        if (saleDetailRet.RetCode == 0 || errContinu) continue;
                        // A successful retry, or a failed one with errContinu set, moves the loop
                        // on to the next record. Only a failed retry without errContinu ends the
                        // whole batch here, so later records in recList are neither transferred
                        // nor saved.
                        break;
                    }
                }
            }
            // Always returns 0. The outcome of each record is left on its TransferRet,
            // SaleDetailRet and Error.
            return 0;
        }

#endif

        public ICommand CommandPage
        {
            get
            {
                return new ActionCommand(StartThirdAsyncOperation, 500);
            }
        }
    }
}
