using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.His.Common;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {
        #region 药品选择
        /// <summary>
        /// 删除一项药品
        /// </summary>
        /// <param name="obj"></param>
        internal void DeleteChuFangRow(object obj)
        {
            if (YaoPinDgRowItem != null)
            {
                dynamic ypRow = YaoPinDgRowItem;
                // A row with no ItemCode (the priced rows' item code) is a blank entry. It is removed
                // without asking, and nothing is taken off ChuFangJinE.
                if (string.IsNullOrEmpty(ypRow.ItemCode?.ToString()))
                {
                    YaoPinDgDatas.Remove(YaoPinDgRowItem);
                    if (YaoPinDgDatas.Count > 0)
                    {
                        YaoPinDgRowItem = YaoPinDgDatas[0];
                    }
                    return;
                }

                if (WdWinUtils.AlertConfirm(string.Format("当前处方中没有{0}项目,删除失败", ypRow.ItemName), "提示"))
                    return;

                // Only an empty zuhao takes the single-row path below; the priced rows carry no group
                // number, which reads as empty here.
                if (!"".Equals(Renneza.Service.Client.Data.DataUtil.GetItemValue((object)ypRow, "zuhao")))
                {
                    // The setting value "1" removes only the selected row. Any other value removes
                    // every row with the same zuhao.
                    string delFs = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100012, "", false);
                    if ("1".Equals(delFs))
                    {
                        ChuFangJinE -= decimal.Parse(ypRow.Money?.ToString());
                        YaoPinDgDatas.Remove(YaoPinDgRowItem);
                    }
                    else
                    {
                        // Matches are copied into a list first, so removing them does not change
                        // the sequence being searched.
                        List<object> groupRows = YaoPinDgDatas.ToList<object>().FindAll(item => Renneza.Service.Client.Data.DataUtil.GetItemValue(item, "zuhao") == Renneza.Service.Client.Data.DataUtil.GetItemValue((object)ypRow, "zuhao"));
                        for (int i = 0; i < groupRows.Count; i++)
                        {
                            dynamic row = groupRows[i];
                            ChuFangJinE -= decimal.Parse(row.Money?.ToString());
                            YaoPinDgDatas.Remove(row);
                        }
                    }
                }
                else
                {
                    ChuFangJinE -= decimal.Parse(ypRow.Money?.ToString());
                    YaoPinDgDatas.Remove(YaoPinDgRowItem);
                }

                CalcTotalMoeny();
                return;
            }

            Messager.Info("请选择要删除的数据行");
        }
        #endregion
    }
}
