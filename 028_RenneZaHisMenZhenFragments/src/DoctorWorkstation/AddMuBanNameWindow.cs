/*
 * Backs a modal dialog that names a doctor-order template and either creates it, edits it, or
 * hands it back to the caller when the window's TemplateSaveAs callback is set. The window
 * constructor links Model.Window to itself and, when given a tree node, calls InitData to pre-fill
 * the fields and pick UseRange. CommandSave checks three fields, builds a MzDictYzTemplateInfo
 * stamped with the current department, hospital and user, then either calls the callback or posts
 * the template to the save endpoint behind a loading indicator. The scope choices are built at
 * construction and trimmed by a permission check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Util;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public class AddMuBanNameModel : ModalViewModel
    {
        /// <summary>
        /// Set by the window constructor; both commands close through it and the save command reads
        /// TemplateSaveAs from it, so it must be set before any command runs.
        /// </summary>
        public AddMuBanNameWindow Window; //方法回调需要
        /// <summary>
        /// The node passed to InitData: when editing, its ID is the template Id and Parent.ID the
        /// scope; when adding, its own ID is the scope.
        /// </summary>
        private WDTreeItem treeItem; //判断是新增还是编辑用
        private string doctorZhiWu;
        /// <summary>
        /// 是否是编辑
        /// </summary>
        public bool IsEdit
        {
            get
            {
                return GetBool();
            }

            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 适用对象
        /// </summary>
        public Dictionary<object, object> UseRangeDatas
        {
            get
            {
                return GetValue<Dictionary<object, object>>();
            }

            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 适用对象选择
        /// </summary>
        public string UseRange
        {
            get
            {
                return GetString();
            }

            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName
        {
            get
            {
                return GetString();
            }

            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 诊断名称
        /// </summary>
        public string DiseaseName
        {
            get
            {
                return GetString();
            }

            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return GetString();
            }

            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 保存按钮
        /// </summary>
        public ICommand CommandSave
        {
            get { return new ActionCommand(async param =>
            {
                // Checks run in order scope, name, diagnosis; the first that is null, empty or
                // whitespace shows an alert and stops before anything is built.
                if (string.IsNullOrWhiteSpace(UseRange))
                {
                    WdWinUtils.Alert("适用对象未选择","提示");
                    return;
                }
                if (string.IsNullOrWhiteSpace(TemplateName))
                {
                    WdWinUtils.Alert("模板名称未输入", "提示");
                    return;
                }
                if (string.IsNullOrWhiteSpace(DiseaseName))
                {
                    WdWinUtils.Alert("诊断信息未输入", "提示");
                    return;
                }
                var model = new MzDictYzTemplateInfo();
                model.Name = TemplateName;
                // Search codes are derived from the template name, so they follow any rename.
                model.PyCode = PyWbCode.getPyCode(TemplateName, 9);
                model.WbCode = PyWbCode.getWbCode(TemplateName, 9);
                model.DeptId = RenneZa.His.Common.His.his.DepartmentIdInt;
                model.DiseaseName = DiseaseName;
                model.Memo = Remark;
                model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                model.OrderNo = 0;
                model.OperatorId = RenneZa.His.Common.His.his.UserId;
                model.OperatorName = RenneZa.His.Common.His.his.UserName;
                // With a TemplateSaveAs callback the template goes to the caller with the scope
                // picked in the dialog and no Id set; nothing is posted and the window closes.
                if (Window.TemplateSaveAs != null) //收藏功能
                {
                    model.UsePlace = NumberUtil.ToInt(UseRange);       //收藏用到的模板就是修改后的保存位置
                    Window.TemplateSaveAs(model);
                    Window.Close();
                    return;
                }
                
                // Edit takes the scope from the node's parent and the Id from the node, so the
                // UseRange selection is not used; add sends Id 0 with the selected scope.
                if (IsEdit)
                {
                    model.UsePlace = NumberUtil.ToInt(treeItem.Parent.ID);
                    model.Id = NumberUtil.ToLong(treeItem.ID);
                }
                else //新增
                {
                    model.Id = 0;
                    model.UsePlace = NumberUtil.ToInt(UseRange);
                }

                try
                {

                    // Loading is hidden in finally, so it goes away on success, server failure or
                    // exception alike.
                    Loading.Show("提交数据中");
                    var res = await Renneza.Service.Client.ServiceRequestV2.Post("api/v2/his/template/name/save").Json().AddDataValues(model).RequestAsync();
                    if (res.Status)
                    {
                        ShowInfoMsg("保存成功");
                        Window.Close();
                    }
                    else
                    {
                        // A failed status becomes an exception so the catch shows the server
                        // message in the same alert as transport errors; the window stays open.
                        throw new Exception(res.Message);
                    }

                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message, "提示");
                }
                finally
                {
                    Loading.Hide();
                }

            }); }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public ICommand CommandCancel
        {
            get { return new ActionCommand(param =>
            {
                // Closes without saving or calling TemplateSaveAs.
                Window.Close();
            }); }
        }

        public AddMuBanNameModel()
        {
            // Scope choices exist before InitData sets UseRange to one of their keys.
            InitUseRange();
        }

        internal void InitData(WDTreeItem templateObj, bool isEdit)
        {
            treeItem = templateObj;
            IsEdit = isEdit;
            // Edit reads treeItem.Data as MzDictYzTemplateInfo to pre-fill the text fields and
            // preselects the parent folder; add treats the node itself as the scope folder.
            if (IsEdit)
            {
                var entity = treeItem.Data as MzDictYzTemplateInfo;
                TemplateName = entity.Name;
                DiseaseName = entity.DiseaseName;
                Remark = entity.Memo;
                UseRange = treeItem.Parent.ID;
            }
            else
            {
                UseRange = treeItem.ID;
            }

        }

        /// <summary>
        /// 平台字典参考base:医嘱模板来源 HIS 为 11:住院医生 12:住院护士 13:门诊医生 14:科室  15:门诊护士 16:医技医生 17:医技护士
        /// </summary>
        private void InitUseRange()
        {
            // Keys are string codes so they compare with UseRange, which is assigned from tree
            // node IDs.
            Dictionary<object, object> useRange = new Dictionary<object, object>()
            {
                { "13", "门诊医生" },
                { "14", "本科室模板" },
                { "11","住院医生"},
                { "15","门诊护士"},
                { "12","住院护士"},
                { "16","医技室模板"}
            };
            // Without this right the "14" and "16" entries are dropped, leaving four choices.
            if (!RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000002))
            {
                useRange.Remove("14");
                useRange.Remove("16");
            }

            UseRangeDatas = useRange;
            this.Title = "新建模板";
        }
    }

    /// <summary>
    /// AddMuBanNameWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddMuBanNameWindow : FragmentModal
    {
        /// <summary>
        /// 通知医生站另存为指令
        /// </summary>
        public Action<MzDictYzTemplateInfo> TemplateSaveAs;

        public static int MODULE_ID = 102001;
        public AddMuBanNameWindow()
        {
            InitializeComponent();
            // Window is assigned before any command can run, since save and cancel close through
            // it.
            Model.ModuleId = MODULE_ID;
            Model.Window = this;
        }

        public AddMuBanNameWindow(WDTreeItem templateObj, bool isEdit) : this()
        {
            Model.InitData(templateObj, isEdit);
        }
    }
}
