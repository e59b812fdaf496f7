/*
 * The view model handles three commands on a list of named value entries: deleting the selected
 * entry, adding a new one through a text panel, and renaming a column that was added by hand. Each
 * command checks its preconditions first and shows an error message if one fails. Delete and
 * rename keep a string set held on DataInfo in step with the rows in ShuZhongList.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi { public partial class PatientAnesthesiaRecordMgrFgmVM { 

  [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDeleteItemCommand(object obj) { 
            if ((SelectedShuZhong == null)) { base.ShowErrorMsg("请先选择一个数值"); return; }

  // Only entries whose Type equals this fixed string can be deleted. Any other type stops here
  // with an error.
  if (!(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3452).Equals(SelectedShuZhong.Type))) { base.ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29632)); return; }

            if (WdWinUtils.AskYesNo("确定要删除该列？", btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6576)) == MessageBoxResult.Yes)
            {
  // The cast throws if dataDict holds anything other than a HashSet<string>.
  var dataDict = (HashSet<string>)DataInfo.dataDict;
  dataDict.Remove(SelectedShuZhong.Name);

  ShuZhongList.Remove(SelectedShuZhong);
    // Assigning a copy gives the property a new list instance, which the in-place Remove above
    // does not.
    ShuZhongList = new List<object>(ShuZhongList); 
    //更新显示视图
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnAddTimeCommand(object obj)
        {

            if ((DataInfo == null)) { base.ShowErrorMsg("病历类型错误"); return; }



            var textPanel = new RenneZa.Controls.Component.TextInputPanel("添加数值", "请输入数值名称（例如：术中最低血压）", "");
            // Nothing is added until the panel submits; the entered text goes to AddCustomTime.
            textPanel.ActionSubmited += AddCustomTime;
            Fragment.FragmentStackPush(new RenneZa.Common.Fragments.FragmentHolder(textPanel));
        }



   //添加统一按钮更改数值名称
   [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEditTimeCommand(object obj)
        {

            if ((DataInfo == null)) { base.ShowErrorMsg("病历类型错误"); return; }
            if (string.IsNullOrEmpty(CurrentShuZhongColumn)) { base.ShowErrorMsg("请先选择列名"); return; }
            string old =CurrentShuZhongColumn;

            // This set is both the permission check below and the store the rename edits.
            var userXFields = (HashSet<string>)DataInfo.ShouZhongAddedColumns;

// Renaming is allowed only for a name already in the entries added by hand.
if (!(userXFields.Contains(CurrentShuZhongColumn)))
            {
                base.ShowErrorMsg("列名输入错误,请重新输入");
                return;
            }


            var textPanel = new RenneZa.Controls.Component.TextInputPanel("添加数值", "请输入数值名称（例如：术中最低血压）",old);
            textPanel.ActionSubmited += (d) =>
            {
                // If the new name equals the old one, Remove followed by Add leaves the set
                // unchanged.
                userXFields.Remove(old);//移除此元素
userXFields.Add(d);//添加值
                // Each row's value moves to the new key; taken out first, so an unchanged name keeps it. The entry's
                // own row (FstrDataTime = old name, which the rebuild matches rows by) takes the new name too.
                ShuZhongList.ForEach(sz =>
                {
                    IDictionary<string, object> dict = sz;
                    object value = dict[old];
                    dict.Remove(old);
                    dict[d] = value;
                    if (old.Equals(dict["FstrDataTime"])) dict["FstrDataTime"] = d;
                });
                BuildShuZhong();
            };
            Fragment.FragmentStackPush(new RenneZa.Common.Fragments.FragmentHolder(textPanel));
        }

 


  }  }
