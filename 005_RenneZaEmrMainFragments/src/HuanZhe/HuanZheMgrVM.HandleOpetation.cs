/*
 * Runs one menu action on a patient's document-directory node. In the four sign and audit cases,
 * the user picks documents from a filtered list dialog and confirms a yes/no prompt. The code then
 * sends a comma-joined id string to CaseInfoApi and flips the flags on the matching child nodes in
 * place, without reloading. The delete and edit cases change the directory itself through
 * CaseTypeApi and then reload the patient's whole tree through LoadData. A true result means a
 * picker or edit dialog was not confirmed, a deletion was declined, or a standard directory was
 * refused; every other path, including a declined sign or audit prompt and an unknown option,
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.His.Common;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public partial class HuanZheMgrVM : ListViewModel<Object>, ILoadNodeDetail
    {

        /// <summary>
        /// The option is matched against constants in Common; any option with no matching case
        /// falls through to return false with no side effects.
        /// </summary>
        public async Task<bool> HandleOpetation(string option, DocTypeNode type)
        {
            switch (option)
            {
                case Common.按项目签名:

                    var picker = new PatientBLDocListFgm();
                    // The filter argument decides which of the directory's documents the picker
                    // offers for signing.
                    picker.Model.LoadData(type, Common.DocToSignGangWeiFilter);

                    bool? signConfirmed = new FragmentDialog(picker, Application.Current.MainWindow).ShowDialog();


                    // ShowDialog returns null or false when the dialog is closed without
                    // confirming, and both are treated as a cancel.
                    if (signConfirmed != true) return true;

                    // docs collects ids with a leading comma each, e.g. ids 12 and 15 give
                    // ",12,15"; ids keeps the same ids as strings for matching tree nodes
                    // afterwards.
                    string docs = "";
                    string alertDocs = "";
                    var ids = new HashSet<string>();
                    picker.Model.SelectedItems.ForEach(entry =>
                    {
                        // Each selected entry is cast to BingLiDocNode to read its Id and Title.
                        var item = entry as BingLiDocNode;
                        docs += "," + item.Id;
                        ids.Add(item.Id + "");
                        alertDocs += $"\r\n《{item.Title}》";
                    });

                    // Drops the leading comma, turning ",12,15" into "12,15"; with an empty
                    // selection docs is "" and Substring(1, -1) throws
                    // ArgumentOutOfRangeException.
                    docs = docs.Substring(1, docs.Length-1);

                    var r = WdWinUtils.AskYesNo(
                         "您确定要签名这些文档吗？\r\n签名：" + alertDocs +
                         "\r\n锁定后您和病人都不可再修改此文档"
                      ,"操作提示"
                   );
                    if (r == MessageBoxResult.Yes)
                    {
                        // The third argument false means sign; the cancel case passes true to the
                        // same call.
                        await CaseInfoApi.Sign(type.Patient.Id, docs, false);
                        // Only children whose id was selected are marked signed, so the tree
                        // matches the server without a reload.
                        foreach (var item in type.Children)
                        {
                            // Both sides are turned into strings with + "", so the match works
                            // whatever type Id has.
                            if (ids.Contains(item.Id + ""))
                            {
                                item.SetQianZi(true);
                            }
                        }

                    }

                    break;
                // Same pattern as signing, with the cancel-sign filter, the flag true and
                // SetQianZi(false).
                case Common.按项目取消签名:
                    var picker2 = new PatientBLDocListFgm();
                    picker2.Model.LoadData(type, Common.ShowDocToCancelSignFilter);

                    bool? cancelSignConfirmed = new FragmentDialog(picker2, Application.Current.MainWindow).ShowDialog();

                    if (cancelSignConfirmed != true) return true;

                    string docs1 = "";
                    string alertDocs1 = "";
                    var ids1 = new HashSet<string>();

                    picker2.Model.SelectedItems.ForEach(entry =>
                    {
                        var item = entry as BingLiDocNode;
                        docs1 += "," + item.Id;
                        ids1.Add(item.Id + "");
                        alertDocs1 += $"\r\n《{item.Title}》";
                    });

                    docs1 = docs1.Substring(1, docs1.Length - 1);


                    var r1 = WdWinUtils.AskYesNo(
                         "您确定要取消签名这些文档吗？\r\n取消签名：" + alertDocs1
                      ,"操作提示"
                   );
                    if (r1 == MessageBoxResult.Yes)
                    {
                        await CaseInfoApi.Sign(type.Patient.Id, docs1, true);
                        foreach (var item in type.Children)
                        {
                            if (ids1.Contains(item.Id + ""))
                            {
                                item.SetQianZi(false);
                            }
                        }
                    }

                    break;
                // Same pattern again, calling CaseInfoApi.Audit with false and setting the
                // approval flag on matched children.
                case Common.按项目审核:
                    var picker3 = new PatientBLDocListFgm();
                    picker3.Model.LoadData(type, Common.ShowDocToAuditFilter);

                    bool? auditConfirmed = new FragmentDialog(picker3, Application.Current.MainWindow).ShowDialog();

                    if (auditConfirmed != true) return true;

                    string docs3 = "";
                    string alertDocs3 = "";
                    var ids3 = new HashSet<string>();

                    picker3.Model.SelectedItems.ForEach(entry =>
                    {
                        var item = entry as BingLiDocNode;
                        docs3 += "," + item.Id;
                        ids3.Add(item.Id + "");
                        alertDocs3 += $"\r\n《{item.Title}》";
                    });

                    docs3 = docs3.Substring(1, docs3.Length - 1);


                    var r3 = WdWinUtils.AskYesNo(
                         "您确定要审核这些文档吗？\r\n审核：" + alertDocs3
                      ,"操作提示"   );
                    
                    if (r3 == MessageBoxResult.Yes)
                    {
                        await CaseInfoApi.Audit(type.Patient.Id, docs3, false);
                        foreach (var item in type.Children)
                        {
                            if (ids3.Contains(item.Id + ""))
                            {
                                item.SetApproval(true);
                            }
                        }
                    }

                    break;
                // Mirrors the audit case: the cancel-audit filter, Audit with true, and
                // SetApproval(false).
                case Common.按项目取消审核:
                    var picker4 = new PatientBLDocListFgm();
                    picker4.Model.LoadData(type, Common.ShowDocToCancelAuditFilter);

                    bool? cancelAuditConfirmed = new FragmentDialog(picker4, Application.Current.MainWindow).ShowDialog();

                    if (cancelAuditConfirmed != true) return true;

                    string docs4 = "";
                    string alertDocs4 = "";
                    var ids4 = new HashSet<string>();

                    picker4.Model.SelectedItems.ForEach(entry =>
                    {
                        var item = entry as BingLiDocNode;
                        docs4 += "," + item.Id;
                        ids4.Add(item.Id + "");
                        alertDocs4 += $"\r\n《{item.Title}》";
                    });

                    docs4 = docs4.Substring(1, docs4.Length - 1);


                    var r4 = WdWinUtils.AskYesNo(
                         "您确定要取消审核这些文档吗？\r\n取消审核：" + alertDocs4
                      ,"操作提示"
                    );
                    if (r4 == MessageBoxResult.Yes)
                    {
                        await CaseInfoApi.Audit(type.Patient.Id, docs4, true);
                        foreach (var item in type.Children)
                        {
                            if (ids4.Contains(item.Id + ""))
                            {
                                item.SetApproval(false);
                            }
                        }
                    }

                    break;
                case Common.删除文档目录:
                    // A directory with a StandardId counts as standard and is refused before any
                    // prompt.
                    if (type.Info.StandardId != null) { ShowErrorMsg("此为标准目录，不允许删除。");return true; }

                    if (WdWinUtils.AskYesNo("您确定要删除文档目录“" + type.Title + "”及其下的所有历史文档吗？",
                   "操作提示") != MessageBoxResult.Yes) return true;

                    // Deletion removes the node and its documents, so the whole patient tree is
                    // reloaded rather than patched.
                    await CaseTypeApi.Delete(type.Patient.Id, type.Id);
                    await LoadData(type.Patient);
                    break;
                case Common.批量修改文档目录属性:
                    // The edit dialog is prefilled from the node; IsEdit is false for standard
                    // directories, i.e. when StandardId is set.
                    var p = new EditDocTypeFgm();
                    p.Model.PatientName = $"患者姓名：{type.Patient.Name}，唯一号：{type.Patient.Id}";
                    p.Model.Name = type.Title;
                    p.Model.IsCaldaBex = type.Info.IsXd;
                    p.Model.IsDoctor = type.Info.AllowDoctor;
                    p.Model.Remark = type.Info.Remark;
                    p.Model.IsEdit = type.Info.StandardId == null;

                    // Unlike the picker dialogs, this one is shown with a null owner.
                    bool? flag = new FragmentDialog(p, null).ShowDialog();
                    if (flag != true) return true;

                    var model = p.Model;

                    // `!= false` sends 1 for true, and also for null if the property is nullable;
                    // only false sends 0. deptId and deptName carry the current HIS user's id and
                    // name, and editTime is local time.
                    await CaseTypeApi.Edit(new Dictionary<string, object>
                    {
                        {"pid",type.Patient.Id},
                        {"typeId",type.Id},
                        {"title",model.Name},
                        {"IsXd",model.IsCaldaBex!=false?1:0},
                        {"IsDoctor",model.IsDoctor!=false?1:0},
                        {"remark",model.Remark},
                        {"deptId",RenneZa.His.Common.His.his.UserId},
                        {"deptName",RenneZa.His.Common.His.his.UserName},
                        {"editTime",DateTime.Now}
                    });
                    // The tree is reloaded so the edited title and flags appear.
                    await LoadData(type.Patient);
                    break;
            }

            // Reached after every completed case, after a declined sign or audit prompt, and for
            // unknown options.
            return false;
        }
    }
}
