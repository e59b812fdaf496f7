/*
 * Runs one menu action on a record document node. The option string picks a switch branch, which
 * checks the current user's rights through His.his, may ask for a confirmation or a target record
 * type in a dialog, then calls one CaseInfoApi operation. Sign and audit branches change only the
 * node's own flags. Delete, recover, move and save-as reload the patient with
 * LoadData(doc.Patient) after the API call. Early exits return true; a branch that breaks returns
 * privilegesNotMatched, so an option that matches no case returns false.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    using His = RenneZa.His.Common.His;
    public partial class HuanZheMgrVM : ListViewModel<object>, ILoadNodeDetail
    {
        public async Task<bool> ExecuteNodeOption(BingLiDocNode doc, string option)
        {
            // Full edit right holds when either the numeric user id as a string or DoctorIdString
            // has Config.ButtonPower_EditAll on this node. Every branch except the two audit
            // branches is gated on this value.
            var isAllowAll = doc.HasPower(His.his.UserId.ToString(), Config.ButtonPower_EditAll) ||
                      doc.HasPower(His.his.DoctorIdString, Config.ButtonPower_EditAll);

            // Only the sign branch can set this. It becomes the return value for every branch that
            // reaches the end of the switch.
            var privilegesNotMatched = false;
            switch (option)
            {
                case "签字":
                    // A node that is already signed needs no server call, so the branch returns at
                    // once.
                    if (doc.IsQianZi)
                        return true;

                    if (isAllowAll == false)
                    {
                        ShowErrorMsg("您没有权限进行此操作", IconType.Warning);
                        return true;
                    }

                    if (WdWinUtils.AlertConfirm("确定要对【" + doc.Title + "】进行签字么？一经签字后将无法手动撤销", "询问") ==
                    true)
                    {
                        privilegesNotMatched = true;
                        break;
                    }
                    // The trailing false here and true in the revoke branch choose between signing
                    // and revoking in the same API. The node flag is set only after the await
                    // completes, so an exception from Sign leaves the node unchanged.
                    await CaseInfoApi.Sign(doc.Patient.Id, doc.Id.ToString(), false);
                    doc.SetQianZi(true);
                    break;
                case "取消签字":
                    if (isAllowAll == false)
                    {
                        ShowErrorMsg("只有上级医师才可以取消签字", IconType.Warning);
                        return true;
                    }
                    await CaseInfoApi.Sign(doc.Patient.Id, doc.Id.ToString(), true);
                    doc.SetQianZi(false);
                    break;
                case "审核":
                    // Audit rights come from the patient's CanApprovalBy with the doctor id, not
                    // from the EditAll power used by the other branches.
                    if (doc.Patient.CanApprovalBy(His.his.DoctorId) == false)
                    {
                        ShowErrorMsg("当前病历不是您的或您的下级医师的病历", IconType.Warning);
                        return true;
                    }
                    if (doc.IsApproval)
                    {
                        ShowErrorMsg("当前病历已经被审核，无需重复审核", IconType.Warning);
                        return true;
                    }
                    if (WdWinUtils.AlertConfirm("确定要对【" + doc.Title + "】标记为审核状态么？审核后将无法进行编辑。",
                            "询问") == true)
                        break;
                    await CaseInfoApi.Audit(doc.Patient.Id, doc.Id.ToString(), false); ;

                    doc.SetApproval(true);
                    break;
                case "取消审核":
                    if (doc.Patient.CanApprovalBy(His.his.DoctorId) == false)
                    {
                        ShowErrorMsg("审核失败，当前病历已经被取消审核。可能审核人不在签字权限范围内", IconType.Warning);
                        return true;
                    }
                    if (doc.IsApproval == false)
                    {
                        ShowErrorMsg("当前病历还未审核，不能取消审核。可能审核人不在签字权限范围内", IconType.Warning);
                        return true;
                    }
                    // The check above guarantees the node is currently audited, so this call only
                    // ever revokes an existing audit.
                    await CaseInfoApi.Audit(doc.Patient.Id, doc.Id.ToString(), true);
                    doc.SetApproval(false);
                    break;
                case "删除":
                    if (isAllowAll == false)
                    {
                        ShowErrorMsg("您没有权限进行此操作", IconType.Warning);
                        return true;
                    }
                    // Any answer other than Yes leaves the record in place and falls through to
                    // the shared return value.
                    if (WdWinUtils.AskYesNo("确定要删除病历【" + doc.Title + "】么？", "提醒") != MessageBoxResult.Yes)
                        break;

                    await CaseInfoApi.Delete(doc.Info.PatientId, doc.Info.DocId);
                    await LoadData(doc.Patient);
                    break;
                case "还原":
                    if (isAllowAll == false)
                    {
                        ShowErrorMsg("您没有权限进行此操作", IconType.Warning);
                        return true;
                    }

                    // Unlike delete, a non-Yes answer here returns true instead of breaking.
                    if (WdWinUtils.AskYesNo("确定要还原病历【" + doc.Title + "】么？", "提醒") != MessageBoxResult.Yes)
                        return true;

                    int? dirId = null;
                    // If the patient already has a child whose Info.DirId is 0, dirId stays null
                    // and Recover gets no type. Otherwise the user must pick one, and cancelling
                    // or choosing nothing returns true. For example, children with DirIds 5 and 7
                    // bring up the picker, while one child with DirId 0 skips it.
                    if (doc.Patient.Children.ToList().Find(t => t.Info.DirId == 0) == null)
                    {
                        var dlg = new PatientBLDocTypeListFgm();
                        dlg.Model.LoadData(doc.Patient.HospCode, doc.Patient.Id);
                        if (new FragmentDialog(dlg, Application.Current.MainWindow).ShowDialog() != true)
                            return true;

                        var flag = dlg.Model.SelectedDataItem;
                        if (flag == null)
                        {
                            ShowErrorMsg("您没有选择病历类型", IconType.Info);
                            return true;
                        }
                        dirId = flag.DirId;
                    }

                    await CaseInfoApi.Recover(doc.Info.PatientId, doc.Info.DocId, dirId);
                    await LoadData(doc.Patient);
                    break;
                case "上移":
                    if (isAllowAll == false)
                    {
                        ShowErrorMsg("您没有权限进行此操作", IconType.Warning);
                        return true;
                    }

                    var parent0 = doc.Parent as DocTypeNode;
                    if (parent0 == null)
                        return true;
                    // IndexOf gives -1 when the node is absent and 0 when it is first; both stop
                    // here. For children [A,B,C], doc B gives index 1 and the call receives (1,
                    // B).
                    var index = parent0.Children.IndexOf(doc);
                    if (index <= 0)
                        return true;

                    MoveBingLiDocAsync(parent0, index, doc);


                    break;
                case "下移":
                    if (isAllowAll == false)
                    {
                        ShowErrorMsg("您没有权限进行此操作", IconType.Warning);
                        return true;
                    }

                    var parent = doc.Parent as DocTypeNode;
                    if (parent == null)
                        return true;
                    var index2 = parent.Children.IndexOf(doc);
                    // The last child cannot move down. For [A,B,C], doc C has index 2, which
                    // equals Count - 1, so the branch returns.
                    if (index2 == parent.Children.Count - 1)
                        return true;

                    // Moving down is expressed as the next sibling at its own index. For [A,B,C]
                    // and doc B the call gets (2, C), which is exactly what the move-up branch
                    // passes when C itself moves up.
                    MoveBingLiDocAsync(parent, index2 + 1, parent.Children[index2 + 1]);

                    break;
                case "移动":
                    if (isAllowAll == false)
                    {
                        ShowErrorMsg("您没有权限进行此操作", IconType.Warning);
                        return true;
                    }
                    // A signed document is refused here before any dialog opens.
                    if (doc.IsQianZi)
                    {
                        ShowErrorMsg("当前病历已签字，无法移动", IconType.Warning);
                        return true;
                    }
                    var parent4 = doc.Parent as DocTypeNode;

                    var dlg4 = new PatientBLDocTypeListFgm();
                    // The picker also receives the document's current directory id, which the
                    // recover and save-as pickers are not given.
                    dlg4.Model.LoadData(doc.Patient.HospCode, doc.Patient.Id, parent4.Info.DirId);
                    if (new FragmentDialog(dlg4, Application.Current.MainWindow).ShowDialog() != true)
                    {
                        break;
                    }
                    var moveTargetType = dlg4.Model.SelectedDataItem;
                    if (moveTargetType == null)
                    {
                        ShowErrorMsg("您没有选择目标病历类型", IconType.Info);
                        return true;
                    }

                    // An extra warning appears only when the target allows doctors and
                    // DoctorPostId is 3, or does not allow them and it is 2. Only an explicit No
                    // stops the move; any other answer, or any other post id, continues without
                    // asking.
                    if (moveTargetType.AllowDoctor)
                    {
                        if (His.his.DoctorPostId == 3)
                        {
                            if (WdWinUtils.AskYesNo("目标目录是医师可以编辑的病历目录，病历欲从护士目录移动到该目录可能引起医师病历的数据变化，是否继续吗？", "提醒") == MessageBoxResult.No)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        if (His.his.DoctorPostId == 2)
                        {
                            if (WdWinUtils.AskYesNo("目标目录是护士可以编辑的病历目录，病历欲从医师目录移动到该目录可能引起护士病历的数据变化，是否继续吗？", "提醒") == MessageBoxResult.No)
                            {
                                return true;
                            }
                        }
                    }

                    // Move receives the target DirId converted to a string, whereas SaveAs
                    // receives it unconverted.
                    await CaseInfoApi.Move(doc.Patient.Id, doc.Id, moveTargetType.DirId.ToString());
                    await LoadData(doc.Patient);
                    break;
                case "另存为模板":
                    if (isAllowAll == false)
                    {
                        ShowErrorMsg("您没有权限进行此操作", IconType.Warning);
                        return true;
                    }
                    var dlg5 = new PatientBLDocTypeListFgm();
                    dlg5.Model.LoadData(doc.Patient.HospCode, doc.Patient.Id);
                    if (new FragmentDialog(dlg5, Application.Current.MainWindow).ShowDialog() != true)
                    {
                        break;
                    }
                    var templateTargetType = dlg5.Model.SelectedDataItem;
                    if (templateTargetType == null)
                    {
                        ShowErrorMsg("您没有选择目标病历类型", IconType.Info);
                        return true;
                    }
                    // A second dialog collects the template name and starts it with the document
                    // title. The user must pick the target type first, because a cancelled type
                    // picker breaks before this point.
                    var dlg52 = new NormalEditFragment();
                    dlg52.Model.Title = "另存为【" + doc.Title + "】病历";
                    dlg52.Model.InputName = "模板名称";
                    dlg52.Model.SubmitButtonName = "确定";
                    dlg52.Model.CanNull = false;
                    dlg52.Model.Name = doc.Title;
                    // Closing the name dialog without confirming is reported as a missing name and
                    // returns true. Nothing has been sent to the server at this point.
                    if (new FragmentDialog(dlg52).ShowDialog() != true)
                    {
                        ShowErrorMsg("您没有输入模板名称", IconType.Info);
                        return true;
                    }

                    // The confirmed name is read back from the dialog model, so an edited title
                    // replaces the document title given above.
                    var title5 = dlg52.Model.Name;

                    // This is the same post-id check as in the move branch, applied to the
                    // template's target directory.
                    if (templateTargetType.AllowDoctor)
                    {
                        if (His.his.DoctorPostId == 3)
                        {
                            if (WdWinUtils.AskYesNo("目标目录是医师可以编辑的病历模板目录，拷贝的病历内容模板欲从护士目录到该目录可能引起医师模板的数据变化，是否继续吗？", "提醒") == MessageBoxResult.No)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        if (His.his.DoctorPostId == 2)
                        {
                            if (WdWinUtils.AskYesNo("目标目录是护士可以编辑的病历模板目录，拷贝的病历内容模板欲从医师目录到该目录可能引起护士模板的数据变化，是否继续吗？", "提醒") == MessageBoxResult.No)
                            {
                                return true;
                            }
                        }
                    }

                    // The hospital code comes from the session rather than the patient. The last
                    // argument is 1 when quality control is enabled and 0 otherwise.
                    await CaseInfoApi.SaveAs(His.his.HospitalCode, doc.Patient.Id, doc.Id, templateTargetType.DirId, title5, Commons.EmrCommon.IsQualityControlEnable ? 1 : 0);
                    await LoadData(doc.Patient);
                    break;
            }

            // Every branch that breaks rather than returns ends here, as does an option that
            // matches no case.
            return privilegesNotMatched;
        }
    }
}
