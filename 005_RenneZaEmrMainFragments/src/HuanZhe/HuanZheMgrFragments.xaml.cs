/*
 * Drives a paged tree list of patients, document-type folders and case documents. Right-clicking a
 * row makes it the view model's selected item. Double-clicking opens the node through
 * Model.LoadNodeDetail. An advanced-search fragment and the keyword box both reload the list from
 * page 0. BingLiDocNode wraps one CaseInfo record. From the document type, the patient's status,
 * the current His user and the previous sibling in its parent folder, it works out who may act on
 * the record and which context-menu entries are visible. ChildHuLiRange parses a "min,max" day
 * range. MenuParamConverter bundles two bound values into one menu command parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Emr.Main.ViewModel;
using System.Windows;
using RenneZa.Emr.Models.Db;
using RenneZa.Common.Attach;
using RenneZa.Common.Controls;
using RenneZa.His.Common;
using System.Windows.Input;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using RenneZa.Emr.Main.Fragments.DIP;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    using His = RenneZa.His.Common.His;
    public partial class HuanZheMgrFragments : FragmentList
    {
        /// <summary>
        /// 当前模块ID
        /// </summary>
        public static int MODULE_ID = 904001;

        public HuanZheMgrFragments()
        {
            InitializeComponent();
            // The pager offers sizes from 20 to 1000 rows. The view model gets the module id and a
            // reference back to this fragment before Init is called, so both are already set when
            // Init runs.
            this.pageStatus.PageSizies = new int[] { 20, 30, 50, 100, 200, 300, 500, 1000 };
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Init();
        }

        /// <summary>
        /// Walks up from the clicked visual to its row, focuses that row and hands its bound node
        /// to the view model as the selection. The event is marked handled so the click goes no
        /// further.
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject obj = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (obj != null)
            {
                (obj as TreeViewItem).Focus();
                e.Handled = true;
                Model.SetSelectItem((obj as TreeViewItem).DataContext);
            }
        }


        /// <summary>
        /// Climbs the visual tree until it reaches an element whose exact runtime type is T,
        /// reaches null, or meets a non-Visual. It returns whichever element stopped the loop.
        /// Subclasses of T do not match, because the test compares types for equality.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source) where T : DependencyObject
        {
            while (source != null && source.GetType() != typeof(T) && source is System.Windows.Media.Visual)
            {
                source = System.Windows.Media.VisualTreeHelper.GetParent(source);
            }

            return source;
        }

        /// <summary>
        /// 高级检索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            var page = new HuanZheAdvancedSearchFragment();
            ParentFragment?.FragmentStackPush(new FragmentHolder(page, false), -1);
            // The callback is attached after the page is pushed; it only runs later, when the user
            // submits. It then reloads from page 0 using the search page's view model as the
            // criteria.
            page.ActionSubmited = (model) =>
            {
                Model.LoadData(0, model as HuanZheAdvancedSearchVM);
            };
        }

        private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject obj = VisualUpwardSearch<TreeViewItem>(e.Source as DependencyObject);
            if (obj != null)
            {
                // Leaving the event unhandled lets it keep routing to ancestors after the node is
                // opened.
                e.Handled = false;
                // BingLiDocNode derives from BaseNode, so it has to be tested before the BaseNode
                // fallback below, or documents would take the generic path.
                BingLiDocNode bingLiDocNode = (obj as TreeViewItem).DataContext as BingLiDocNode;
                if (bingLiDocNode != null)
                {
                    Model.LoadNodeDetail(bingLiDocNode, HuanZheMgrOperation.OPEN);
                    return;
                }
                DocTypeNode child = ((obj as TreeViewItem).DataContext as DocTypeNode);
                if (child != null)
                {
                    Model.LoadNodeDetail(child, HuanZheMgrOperation.OPEN);
                    return;
                }
                // Double-clicking a patient row opens nothing.
                PatientNode patient = ((obj as TreeViewItem).DataContext as PatientNode);
                if (patient != null)
                {
                    return;
                }
                BaseNode node = ((obj as TreeViewItem).DataContext as BaseNode);
                if (node != null)
                {
                    Model.LoadNodeDetail(node, HuanZheMgrOperation.OPEN);
                    return;
                }
            }
        }

        /// <summary>
        /// 显示排序标记
        /// </summary>
        /// <param name="sortField"></param>
        public void ShowSortField(string sortField)
        {
            // Finds the column bound to sortField and moves it to position 1, shifting the columns
            // in between one place right. A match at index 4, for example, ends at index 1 and the
            // old columns 1 to 3 become 2 to 4. A match already at 0 or 1 stays where it is.
            foreach (var col in gvTree.Columns)
            {
                var name = col.GetValue(GridViewSort.PropertyNameProperty) as string;
                if (name != null && sortField.Equals(name))
                {
                    int oldPos = gvTree.Columns.IndexOf(col);
                    if (oldPos > 1)
                    {
                        gvTree.Columns.Move(oldPos, 1);
                    }
                    break;
                }
            }
        }

        private void txtKeyword_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter reloads from the first page with no advanced-search criteria.
            if (e.Key == Key.Return)
            {
                Model.LoadData(0, null);
            }
        }
    }

    /// <summary>
    /// Tree node for one case document. It holds the owning patient, a permission map keyed by
    /// permission id, and sign and approval flags that feed the context menu.
    /// </summary>
    public class BingLiDocNode : BaseNode
    {
        /// <summary>
        /// 权限表
        /// </summary>
        public Dictionary<string, string> PowerMap
        {
            get;set;
        }

        /// <summary>
        /// 患者文件
        /// </summary>
        public CaseInfo Info { get; set; }
        /// <summary>
        /// 所属患者
        /// </summary>
        public PatientNode Patient { get; set; }

        /// <summary>
        /// 类型 doc-正常文件  dir-文件夹   SearchResult-查询结果
        /// </summary>
        public string DocType { get; set; }

        /// <summary>
        /// 病历ID
        /// </summary>
        public int Id
        {
            get
            {
                if (Info != null)
                {
                    return Info.DocId;
                }
                // Without a CaseInfo the id is -999.
                return -999;
            }
        }

        /// <summary>
        /// 病历名称
        /// </summary>
        public string Name
        {
            get
            {
                return Info.Name;
            }
        }
        /// <summary>
        /// 创建人
        /// </summary>
        public long CreateUserId
        {
            get
            {
                return Info.CreateUserId;
            }
        }
        /// <summary>
        /// 是否签字
        /// </summary>
        public bool IsQianZi
        {
            get
            {
                return GetBool("IsQianZi");
            }
            set
            {
                SetValue(value, "IsQianZi");
            }
        }

        /// <summary>
        /// 是否审批
        /// </summary>
        public bool IsApproval
        {
            get
            {
                return GetBool("IsApproval");
            }
            set
            {
                SetValue(value, "IsApproval");
            }
        }

        public BingLiDocNode()
        {
            PowerMap = new Dictionary<string, string>();
        }

        public BingLiDocNode(CaseInfo file, PatientNode patient, BaseNode parent, string docType = "Doc") : this()
        {
            this.Info = file;
            this.Patient = patient;
            DocType = docType;
            Parent = parent;
            Title = file.Name;
            // When system parameter SYS_PA_100172 of this module is "1", the title also shows the
            // creation date.
            if ("1".Equals(HisModule.HisParam(HuanZheMgrFragments.MODULE_ID, HisSysParam.SYS_PA_100172, "", false)))
            {
                Title = file.Name + string.Format(" {0}", file.CreateDate);
            }
            // The document counts as signed or approved simply when a signer or auditor id is
            // present.
            IsQianZi = file.SignUserId != null;
            IsApproval = file.AuditUserId != null;
            // Ids are wrapped in angle brackets so that HasPower matches whole ids. With
            // CreateUserId 15 and NurseIds "3, 7" under a folder with StandardId 2 or 9, the entry
            // is "<15><3><7>". HasPower("7") is then true, while HasPower("1") is false even
            // though "15" contains a 1.
            string powerrids = string.Format("<{0}>", file.CreateUserId);
            var p = parent as DocTypeNode;
            if (p != null && p.Info != null)
            {
                if (p.Info.StandardId == 2 || p.Info.StandardId == 9)
                {
                    // A null NurseIds becomes an empty string. Split then yields one empty part,
                    // which appends "<>".
                    powerrids += string.Concat((patient.Info.NurseIds ?? string.Empty).Split(',').Select(id => "<" + id.Trim() + ">"));
                }
            }
            PowerMap["default"] = powerrids;
            // The menu is built at the end, after the flags and the permission map it reads are
            // set.
            ShowMenu();
        }

        /// <summary>
        /// 决定菜单显示
        /// </summary>
        public void ShowMenu()
        {
            // Sets the menu flags by DocType. Search results hide Open and show Revert and
            // History; folders show Open. Any other type builds the full document menu.
            if ("SearchResult".Equals(DocType))
            {
                IsShowOpen = false;
                IsShowRevert = true;
                IsShowHistory = true;
            }
            else if ("dir".Equals(DocType))
            {
                IsShowOpen = true;
            }
            else
            {
                // The editing entries below are only considered when the patient's status is not
                // 2.
                if (this.Patient.Info.PatientStatus != 2)
                {
                    IsShowSeparator1 = true;
                    IsShowQianZi = false;
                    IsShowCancelQianZi = false;
                    // Delete and sign or unsign depend on the current user's id or doctor id being
                    // in the default permission entry. Unsigning is offered only while the
                    // document is signed but not yet approved.
                    if (HasPower(His.his.UserId.ToString()) || HasPower(His.his.DoctorIdString))
                    {
                        IsShowDelete = true;
                        if (IsQianZi)
                        {
                            IsShowQianZi = false;
                            if (!IsApproval)
                            {
                                IsShowCancelQianZi = true;
                                IsShowSeparator2 = true;
                            }
                        }
                        else
                        {
                            IsShowQianZi = true;
                            IsShowCancelQianZi = false;
                            IsShowSeparator2 = true;
                        }
                    }
                    IsShowApproval = false;
                    IsShowCancelApproval = false;
                    if (IsQianZi)
                    {
                        // Approve or cancel approval appears only on signed documents, and only
                        // when the patient allows approval by the current doctor. Which of the two
                        // appears depends on whether an auditor is already recorded.
                        if (this.Patient.CanApprovalBy(His.his.DoctorId))
                        {
                            if (Info.AuditUserId == null)
                            {
                                IsShowApproval = true;
                                IsShowCancelApproval = false;
                            }
                            else
                            {
                                IsShowApproval = false;
                                IsShowCancelApproval = true;
                            }
                            IsShowSeparator2 = true;
                        }
                    }
                    IsShowSeparator4 = true;
                    IsShowProperty = true;
                    IsShowHistory = true;
                    IsShowSeparator3 = true;
                    // The insert entries depend on the current user's DoctorPostId and on the
                    // parent folder's AllowDoctor flag. Insert-daily is offered only when that
                    // folder's StandardId is 1.
                    if((GetParent().Info.AllowDoctor && His.his.DoctorPostId == 2) ||  (His.his.DoctorPostId == 1)|| (His.his.DoctorPostId == 3))
                    {
                        IsShowInsertFromTemplate = true;
                        IsShowInsertEmpty = true;
                        if (GetParent().Info.StandardId == 1)
                        {
                            IsShowInsertRiChang = true;
                        }
                    }
                }
                if (His.his.UserId == Info.CreateUserId)
                {
                    IsShowMove = true;
                    IsShowSaveAs = true;
                }
                var parent = GetParent();
                // During construction the node is not yet in its parent's Children, so the index
                // falls back to Count and the previous sibling is the current last child. With
                // three children, for example, index 3 compares this node with Children[2]. If
                // that sibling's DocType equals "doc" ignoring case (the constructor default "Doc"
                // qualifies), it gains Move-down and this node gains Move-up.
                int index = parent.Children.Count;
                if (parent.Children.IndexOf(this) > -1)
                {
                    index = parent.Children.IndexOf(this);
                }
                if (index > 0)
                {
                    var lastChildNode = parent.Children[index - 1];
                    var lastChildDocNode = lastChildNode;
                    if (lastChildDocNode != null && "doc".Equals(lastChildDocNode.DocType, StringComparison.OrdinalIgnoreCase))
                    {
                        IsShowSeparator3 = true;
                        lastChildNode.IsShowMoveDown = true;
                        IsShowMoveUp = true;
                    }
                }
            }
        }

        private DocTypeNode GetParent()
        {
            return Parent as DocTypeNode;
        }

        public void SetQianZi(bool isQianZi)
        {
            // Signing records the document's creator as signer, not the current user. The menu is
            // then rebuilt to match the new state.
            Info.SignUserId = isQianZi ? CreateUserId : null;
            IsQianZi = isQianZi;
            ShowMenu();
        }
        public void SetApproval(bool isApproval)
        {
            if (isApproval)
            {
                // Approval records the current user as auditor. Clearing it removes the auditor,
                // and the menu is rebuilt to match.
                Info.AuditUserId = His.his.UserId;
            }
            else
            {
                Info.AuditUserId = null;
            }
            IsApproval = isApproval;
            ShowMenu();
        }

        /// <summary>
        /// 是否具有权限操作
        /// </summary>
        /// <param name="rId"></param>
        /// <returns></returns>
        public bool HasPower(string rId, string pId = "default")
        {
            // Checks whether the bracketed id appears in the permission string stored under pId,
            // which defaults to "default".
            return PowerMap[pId].Contains("<" + rId + ">");
        }
    }

    /// <summary>
    /// Day range taken from a "min,max" string. Null or empty input keeps the defaults of 2 and 14.
    /// </summary>
    public class ChildHuLiRange
    {
        /// <summary>
        /// 儿内护理开始日龄必须大于等于该天数
        /// </summary>
        public int MinAge { set; get; }
        /// <summary>
        /// 儿内护理开始日龄必须小于该天数
        /// </summary>
        public int MaxAge { set; get; }

        public ChildHuLiRange(string range)
        {
            int max = 14;//默认14天
            int min = 2;//默认2天
            if (!string.IsNullOrEmpty(range))
            {
                var rs = range.Split(',');
                if (rs.Length > 1)
                {
                    // Both parts are parsed only when there are at least two. A part that does not
                    // parse becomes 0, because int.TryParse writes 0 on failure.
                    int.TryParse(rs[0], out min);
                    int.TryParse(rs[1], out max);
                }
                // Reversed bounds are swapped, so "10,3" gives MinAge 3 and MaxAge 10.
                if (min > max)
                {
                    var m = max;
                    max = min;
                    min = m;
                }
            }
            MinAge = min;
            MaxAge = max;
        }
    }

    public class MenuParamConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Packs the first two bound values into an array so one command parameter can carry
            // both.
            return new object[] { values[0], values[1] };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
