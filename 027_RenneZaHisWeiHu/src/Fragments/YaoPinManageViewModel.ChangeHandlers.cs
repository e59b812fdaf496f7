/*
 * Drug-maintenance screen logic for moving between drug rows, reacting to field edits, and calling
 * several backend APIs. NameLostFocus and YaoPinTypeChanged work on YaoPinEditRow when IsSuperAdd
 * is set and on YaoPinDataRow otherwise. From the current names and classification they fill in
 * the spell code, WuBi code, fee category and finance type. IdentificationChanged works only on
 * YaoPinEditRow and cuts each identification code to the row's allowed length.
 * CmdSoldevexInitDrug, UpdateSoldevexDrugId and DeleteBakOrder each await a backend post before
 * they change the local row or reload the drug list.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Util;
using RenneZa.His.Common.Views;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using Microsoft.Win32;
using SqlSugar;
using System;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.His.Common.Fragments;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
        public async void OnCommandSaveDuiMa(object obj)
        {
        }

        internal async void ShowDuiMaErrorInfo()
        {
        }


        /// <summary>
        /// 改变药房行  上一条  下一条  [行绑定调用]
        /// </summary>
        /// <param name="obj"></param>
        public void OnCommandNext(object obj)
        {
            // A null argument gives a null value, so neither branch matches and nothing moves. If
            // YaoPinDataRow is not in YaoPinDatas, IndexOf returns -1.
            var value = obj?.ToString();
            var index = YaoPinDatas.IndexOf(YaoPinDataRow);
            //向下
            if ("1".Equals(value))
            {
                // With 5 rows and index 4, 5 is not less than 5, so the last-row message is sent.
                // With index -1, the move goes to row 0.
                if (index + 1 < YaoPinDatas.Count)
                {
                    YaoPinDataRow = YaoPinDatas[index + 1];
                }
                else
                {
                    Messager?.Send("已是最后一条", IconType.Error);
                }
            }
            //向上
            else if ("上一条".Equals(value))
            {
                // An index of 0, or -1 for a row not in the list, reports the first-row message
                // instead of moving.
                if (index > 0)
                {
                    YaoPinDataRow = YaoPinDatas[index - 1];
                }
                else
                {
                    Messager?.Send("已是第一条", IconType.Error);
                }
            }
        }

        public async void SynchronizationData(object obj)
        {
        }

        internal async Task LoadYpYbMatchDatas(string ypType)
        {
        }



        /// <summary>
        /// 自动生成拼音，五笔编码
        /// </summary>
        /// <param name="obj"></param>
        internal void NameLostFocus(object obj)
        {
            // During a super-add the separate edit row is the target; otherwise the selected grid
            // row is changed in place.
            var itemRow = IsSuperAdd ? YaoPinEditRow : YaoPinDataRow;
            if (itemRow == null)
            {
                return;
            }
            // An argument of "1" derives both codes from OtherName, and any other value uses
            // DrugName. The argument must be non-null because ToString is called on it.
            itemRow.SpellCode = RenneZa.Common.Util.PyWbCode.getPyCode("1".Equals(obj.ToString()) ? itemRow.OtherName : itemRow.DrugName);
            itemRow.WuBiCode = RenneZa.Common.Util.PyWbCode.getWbCode("1".Equals(obj.ToString()) ? itemRow.OtherName : itemRow.DrugName);
        }
        //药品类型改变
        internal void YaoPinTypeChanged(object obj)
        {
            // Classification changes only drive derived fields while editing, so browsing rows
            // leaves stored values as they are.
            if (!IsEditing)
            {
                return;
            }
            var itemRow = IsSuperAdd ? YaoPinEditRow : YaoPinDataRow;
            if (itemRow == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(itemRow.DrugClassify))
            {
                return;
            }
            var feiYongValue = "";
            var ypKey = itemRow.DrugClassify;
            //是否基药
            SetBaseType(ypKey);
            var ypTypeText = YaoPinTypeMap[ypKey].ToString();
            // The display text of the classification picks a fee name. For example, "材料" gives
            // "材料费", and any unlisted text leaves feiYongValue empty, so no fee fields change.
            if ("药品".Equals(ypTypeText))
            {
                feiYongValue = "药费";
            }
            else if ("材料".Equals(ypTypeText))
            {
                feiYongValue = "材料费";
            }
            else if ("非药品".Equals(ypTypeText))
            {
                feiYongValue = "诊疗费";
            }
            //设置费用类型
            if (IsEditing && !string.IsNullOrEmpty(feiYongValue))
            {
                // Both maps are searched by value, and the key of the first entry whose value
                // equals the fee name is stored as a string.
                itemRow.CostCategoryId = FeiYongTypeMap.FirstOrDefault(v => feiYongValue.Equals(v.Value)).Key.ToString();
                itemRow.HisFinanceType = CaiWuTypeMap.FirstOrDefault(v => feiYongValue.Equals(v.Value)).Key.ToString();
            }
        }

        internal async void YaoPinCommonEnable(object obj)
        {
        }

        internal async void SameSpec(object obj)
        {
        }

        private async void LoadDrugSameSpecs(WdYaoPin yaoPin) {
        }


        /// <summary>
        /// 原因表行变化，同时更新同规格药品信息
        /// </summary>
        private void SameSpecsRowChanged()
        {
            try
            {
                // Reading SameSpecDrugRow once means every lookup below works on the same row.
                var sameSpecDrug = SameSpecDrugRow;
                if (sameSpecDrug == null)
                {
                    SameSpecsInfo = "";
                    return;
                }
                // Any exception, such as a missing map key, is swallowed, and SameSpecsInfo then
                // keeps its previous text.
                var stock = StockMap[sameSpecDrug.ItemCode].ToString();
                var createUser = DoctorMap[sameSpecDrug.CreateUserId].ToString();
                var upDelUser = "";
                // A Status of 0 adds a further segment, giving text such as "库房:A,添加人:B ,删除人:C".
                if (sameSpecDrug.Status == 0)
                {
                    upDelUser = ",删除人:" + DoctorMap[sameSpecDrug.CreateUserId].ToString();
                }
                SameSpecsInfo = "库房:" + stock
                + ",添加人:" + createUser + " " + upDelUser;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 处理编码列表
        /// </summary>
        /// <param name="obj"></param>
        internal void IdentificationChanged(object obj)
        {
            var yaoPinEditRow = YaoPinEditRow;
            if (yaoPinEditRow == null)
            {
                return;
            }

            //设置编码允许长度
            int codeLength = yaoPinEditRow.IdentyCodeLength;
            //配置编码
            string identificationCode = yaoPinEditRow.IdentificationCode;
            if (!string.IsNullOrWhiteSpace(identificationCode))
            {
                //多编码
                if (identificationCode.Contains("|"))
                {
                    // With codeLength 3, "ABCDE||XY" splits into "ABCDE", "" and "XY". The blank
                    // part is dropped, the loop builds "|ABC|XY", and trimming gives "ABC|XY".
                    var codeArrs = identificationCode.Split('|');
                    string newIntenCode = "";
                    foreach (var item in codeArrs)
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            if (item.Length > codeLength)
                            {
                                newIntenCode += "|" + item.Substring(0, codeLength);
                            }
                            else
                            {
                                newIntenCode += "|" + item;
                            }
                        }
                    }
                    yaoPinEditRow.IdentificationCode = newIntenCode.Trim('|');
                }
                //单编码
                else
                {
                    // A single code is only cut when it is too long; a shorter code is left
                    // unchanged.
                    if (identificationCode.Length > codeLength)
                    {
                        yaoPinEditRow.IdentificationCode = identificationCode.Substring(0, codeLength);
                    }

                }
            }
        }

        //初始化
        internal async void CmdSoldevexInitDrug(object obj)
        {
            try
            {
                // The init call runs only when its API name is in YfManageApiList; otherwise the
                // command does nothing.
                if (YfManageApiList.Contains(APINames.GE_SOLDEVEX_DRUG_INIT))
                {
                    var result = await ApiDataTools.Post(new ParamsBase()
                    {
                        ApiName = APINames.GE_SOLDEVEX_DRUG_INIT,
                        Entity = new
                        {
                            HisYpId = YaoPinDataRow.YpId
                        }
                    });
                    // A null response clears the linked row, so the screen shows no partner drug.
                    if (result == null) {
                        YaoPinDataRow.SoldeVexDrugRow = null;
                        return;
                    }
                    // The linked row is a copy of the current row whose YpId is replaced by
                    // SoldevexDrugId, or "0" when that is null.
                    var soldevexYaoPin = YaoPinDataRow.ClassTo<WdYaoPin>();
                    soldevexYaoPin.YpId = soldevexYaoPin.SoldevexDrugId ?? "0";
                    YaoPinDataRow.SoldeVexDrugRow = soldevexYaoPin;
                }
            }
            catch (Exception e)
            {
                // Any failure, including a null YaoPinDataRow, is reported only as a generic
                // data-error message.
                Messager.Send("数据异常！", IconType.Info);
            }
        }

        private async Task UpdateSoldevexDrugId(WdYaoPin ypRow, string soldevexDrugId,bool isOnlyOne=true) {
            // The local fields are updated only after the post has been awaited. The post sends
            // the old partner id before it is overwritten below.
            await ApiDataTools.Post(value: new
            {
                Api = APINames.GE_SOLDEVEX_DRUG_UPDATE_DRUGID,
                IsOnlyOne = isOnlyOne,
                SoldevexDrugId = soldevexDrugId,
                YpId = ypRow.YpId,
                DrugCategory = ypRow.DrugClassify,
                OldSoldevexDrugId = ypRow.OldSoldevexDrugId,
            });
            // The new id goes through ToInt64 and back to a string before it is stored on the row.
            ypRow.SoldevexDrugId = soldevexDrugId.ToInt64().ToString();
            ypRow.OldSoldevexDrugId = 2;
        }

        private async Task DeleteBakOrder(object rowData)
        {
            // The Id is read dynamically from the row object and sent with OrderCode "1". The drug
            // list is then reloaded so the grid reflects the deletion.
            await ServiceRequestV2.Post(APINames.GE_YP_ADD_BAK_ORDER_DEL)
                .Add("RowData", (string)((dynamic)rowData).Id, false)
                .Add("OrderCode", "1", false)
                .RequestAsync("", true, 1);
            await LoadYaoPinDatas(null, 0, "");
        }
    }
}
