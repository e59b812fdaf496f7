/*
 * Backs a modal screen for managing case templates: a tree of template types on one side and an
 * editable set of case fields on the other. Init calls LoadTree, which fetches the flat type and
 * template list, adds three fixed top-level types and nests everything by parent ID into BLTypes.
 * Selecting a node through OnSelectedItem records it in currTreeItem, which every command then
 * reads, and loads that template's detail fields. The commands validate the selection and post
 * add, edit, delete or save requests, reloading the tree after each success. Progress and
 * follow-up panels go through the Fragment reference, which the owner must set before any command
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Controls.Component;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// View model bound to the template-management screen; all bindable values live in the base
    /// class's keyed store, not in fields.
    /// </summary>
    public class MzCaseTemplateManageVM : ModalViewModel
    {
        /// <summary>
        /// Flat list of every tree node built by the last LoadTree; BuildTree searches it by PID to
        /// nest the nodes.
        /// </summary>
        List<WDTreeItem> BLList;
        /// <summary>
        /// Owning fragment, used for the loading indicator, pushing input panels, raising
        /// ActionSubmited and closing; it is dereferenced without a null check.
        /// </summary>
        public MzCaseTemplateManageFgm Fragment;

        /// <summary>
        /// Top-level nodes shown in the tree; LoadTree replaces the whole collection rather than
        /// refilling it.
        /// </summary>
        public ObservableCollection<WDTreeItem> BLTypes
        {
            get { return (ObservableCollection<WDTreeItem>)GetValue("BLTypes"); }
            set { SetValue(value, "BLTypes"); }
        }

        /// <summary>
        /// Like the other string properties, this reads and writes the base store under a key equal
        /// to its own name, so renaming the key string breaks the binding.
        /// </summary>
        public string TemplateName
        {
            get { return GetString("TemplateName"); }
            set { SetValue(value, "TemplateName"); }
        }

        public string ZhuSu
        {
            get { return GetString("ZhuSu"); }
            set { SetValue(value, "ZhuSu"); }
        }

        public string BingShi
        {
            get { return GetString("BingShi"); }
            set { SetValue(value, "BingShi"); }
        }

        public string JiWangShi
        {
            get { return GetString("JiWangShi"); }
            set { SetValue(value, "JiWangShi"); }
        }

        public string GuoMingShi
        {
            get { return GetString("GuoMingShi"); }
            set { SetValue(value, "GuoMingShi"); }
        }

        public string TiWen
        {
            get { return GetString("TiWen"); }
            set { SetValue(value, "TiWen"); }
        }

        public string MaiBo
        {
            get { return GetString("MaiBo"); }
            set { SetValue(value, "MaiBo"); }
        }

        public string HuXi
        {
            get { return GetString("HuXi"); }
            set { SetValue(value, "HuXi"); }
        }

        public string XueYang
        {
            get { return GetString("XueYang"); }
            set { SetValue(value, "XueYang"); }
        }

        public string XueTang
        {
            get { return GetString("XueTang"); }
            set { SetValue(value, "XueTang"); }
        }

        public string CanHouXueTang
        {
            get { return GetString("CanHouXueTang"); }
            set { SetValue(value, "CanHouXueTang"); }
        }

        public string XueYaDi
        {
            get { return GetString("XueYaDi"); }
            set { SetValue(value, "XueYaDi"); }
        }

        public string XueYaGao
        {
            get { return GetString("XueYaGao"); }
            set { SetValue(value, "XueYaGao"); }
        }

        public string PingJunYa
        {
            get { return GetString("PingJunYa"); }
            set { SetValue(value, "PingJunYa"); }
        }

        public string TiJian
        {
            get { return GetString("TiJian"); }
            set { SetValue(value, "TiJian"); }
        }

        public string ChuLi
        {
            get { return GetString("ChuLi"); }
            set { SetValue(value, "ChuLi"); }
        }

        public bool IsGuoMingShi
        {
            get { return GetBool("IsGuoMingShi"); }
            set { SetValue(value, "IsGuoMingShi"); }
        }

        /// <summary>
        /// Set true by the add and edit commands; cleared after a successful save and by every
        /// LoadTree unless IsAsSave is set.
        /// </summary>
        public bool IsPreview
        {
            get { return GetBool("IsPreview"); }
            set { SetValue(value, "IsPreview"); }
        }

        public string ShenGao
        {
            get { return GetString("ShenGao"); }
            set
            {
                SetValue(value, "ShenGao");
                // Changing ShenGao or TiZhong recomputes BMI immediately, so BMI never needs to be
                // set by hand when either of them changes.
                CalculateBMI();
            }
        }

        public string TiZhong
        {
            get { return GetString("TiZhong"); }
            set
            {
                SetValue(value, "TiZhong");
                CalculateBMI();
            }
        }

        /// <summary>
        /// Computes BMI from ShenGao taken as hundredths and TiZhong, e.g. "170" and "65" give 65 /
        /// (1.7 × 1.7) = 22.491…, stored as "22.49". If either is blank, not positive or the
        /// conversion throws, BMI keeps its previous value.
        /// </summary>
        private void CalculateBMI()
        {
            if (!string.IsNullOrWhiteSpace(this.ShenGao) && !string.IsNullOrWhiteSpace(this.TiZhong))
            {
                try
                {
                    // Dividing by 100 turns the entered value into the unit the formula squares,
                    // so "170" becomes 1.7.
                    decimal shengao = NumberUtil.ToDecimal(this.ShenGao) / 100;
                    decimal tizhong = NumberUtil.ToDecimal(this.TiZhong);

                    // Skipping zero or negative values avoids a division by zero and a meaningless
                    // result.
                    if (shengao > 0 && tizhong > 0)
                    {
                        decimal bmi = tizhong / (shengao * shengao);
                        // Math.Round on decimal rounds half to even by default, so a value such as
                        // 22.485 becomes "22.48".
                        this.BMI = Math.Round(bmi, 2).ToString();
                    }
                }
                catch
                {
                    // 忽略计算错误
                }
            }
        }

        public string XinLv
        {
            get { return GetString("XinLv"); }
            set { SetValue(value, "XinLv"); }
        }

        public string SuiJiXueTang
        {
            get { return GetString("SuiJiXueTang"); }
            set { SetValue(value, "SuiJiXueTang"); }
        }

        /// <summary>
        /// Written by CalculateBMI and by the self-assignment in ClearView; it is not sent in the
        /// saved detail model.
        /// </summary>
        public string BMI
        {
            get { return GetString("BMI"); }
            set { SetValue(value, "BMI"); }
        }

        public string YouYanShiLi
        {
            get { return GetString("YouYanShiLi"); }
            set { SetValue(value, "YouYanShiLi"); }
        }

        public string YouYanJiaoZhengShiLi
        {
            get { return GetString("YouYanJiaoZhengShiLi"); }
            set { SetValue(value, "YouYanJiaoZhengShiLi"); }
        }

        public string YouYanYanYa
        {
            get { return GetString("YouYanYanYa"); }
            set { SetValue(value, "YouYanYanYa"); }
        }

        public string ZuoYanShiLi
        {
            get { return GetString("ZuoYanShiLi"); }
            set { SetValue(value, "ZuoYanShiLi"); }
        }

        public string ZuoYanJiaoZhengShiLi
        {
            get { return GetString("ZuoYanJiaoZhengShiLi"); }
            set { SetValue(value, "ZuoYanJiaoZhengShiLi"); }
        }

        public string ZuoYanYanYa
        {
            get { return GetString("ZuoYanYanYa"); }
            set { SetValue(value, "ZuoYanYanYa"); }
        }

        /// <summary>
        /// Starts with an empty tree collection and the edit panel hidden; no data is loaded until
        /// Init runs.
        /// </summary>
        public MzCaseTemplateManageVM()
        {
            this.BLTypes = new ObservableCollection<WDTreeItem>();
            this.IsPreview = false;
        }

        /// <summary>
        /// Must be called once after Fragment is assigned, because LoadTree's callers then rely on
        /// the tree being filled.
        /// </summary>
        public void Init()
        {
            this.LoadTree();
        }

        #region 左侧
        /// <summary>
        /// Each read of this property builds a new ActionCommand. Renaming is refused for no
        /// selection, for Type 1 nodes and for the three fixed top-level types.
        /// </summary>
        public ActionCommand CommandEditType => new ActionCommand(param =>
        {
            try
            {
                if (currTreeItem == null)
                {
                    throw new Exception("请先选择一个类型");
                }

                if(currTreeItem.Type == 1)
                    throw new Exception("无法修改文件夹的名称");

                // IDs "-1", "-2" and "-3" are the synthetic nodes LoadTree adds; they do not exist
                // on the server, so they cannot be renamed.
                if(string.Equals(currTreeItem.ID, "-1") || string.Equals(currTreeItem.ID, "-2") || string.Equals(currTreeItem.ID, "-3"))
                    throw new Exception("无法修改默认的文件夹名称");

                var input = new TextInputPanel("编辑文件夹名称", "请输入名称", currTreeItem.Name)
                {
                    Task = txt =>
                    {
                        // The lambda reads the currTreeItem field when the panel submits, so a
                        // selection changed while the panel is open is what gets renamed.
                        return EditTempType(txt, currTreeItem);
                    }
                };

                // The input panel is pushed on the fragment stack and EditTempType runs only when
                // it submits.
                this.Fragment.FragmentStackPush(new FragmentHolder(input, false));
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
        });

        /// <summary>
        /// Adds a child type under the selected node; only Type 0 nodes, including the fixed
        /// top-level ones, can be parents.
        /// </summary>
        public ActionCommand CommandAddType => new ActionCommand(param =>
        {
            try
            {
                if (currTreeItem == null)
                {
                    throw new Exception("请先选择一个类型");
                }

                if(currTreeItem.Type == 1)
                    throw new Exception("无法修改文件夹的名称");

                var input = new TextInputPanel("编辑文件夹名称", "请输入名称", "")
                {
                    Task = txt =>
                    {
                        // As in the edit command, the selection is read when the panel submits,
                        // and SaveTempType uses it as the new type's parent.
                        return SaveTempType(txt, currTreeItem);
                    }
                };

                this.Fragment.FragmentStackPush(new FragmentHolder(input, false));
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
        });

        /// <summary>
        /// Deletes the selected type on the server with the same guards as renaming, then reloads
        /// the tree.
        /// </summary>
        public ActionCommand CommandDelType => new ActionCommand(async param =>
        {
            try
            {
                // The indicator is shown before validation; the finally block hides it on every
                // path, including the guard exceptions.
                this.Fragment.Loading?.Show();

                if (currTreeItem == null)
                {
                    throw new Exception("请先选择一个类型");
                }

                if (currTreeItem.Type == 1)
                {
                    throw new Exception("无法修改文件夹的名称");
                }

                if (string.Equals(currTreeItem.ID, "-1") || string.Equals(currTreeItem.ID, "-2") || string.Equals(currTreeItem.ID, "-3"))
                {
                    throw new Exception("无法删除默认的文件夹");
                }

                var res = await ServiceRequestV2.Post("EmrCaseTemplate/DelType")
                    .Json()
                    .Add("Id", currTreeItem.ID)
                    .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync();

                // When the server reports failure nothing is shown and the tree is left as it was.
                if (res.Status)
                {
                    this.ShowInfoMsg("操作完成");
                    this.LoadTree();
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
            finally
            {
                this.Fragment.Loading?.Hide();
            }
        });

        /// <summary>
        /// Starts a new template under the selection: it opens the edit panel in add mode and
        /// clears the text fields.
        /// </summary>
        public ActionCommand CommandAddTemplate => new ActionCommand(param =>
        {
            try
            {
                if (currTreeItem == null)
                {
                    throw new Exception("请先选择一个类型");
                }

                this.IsPreview = true;
                this.isEdit = false;

                // isEdit is false here, so the next save sends detail Id 0.
                this.ClearView();
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
        });

        /// <summary>
        /// Blanks the text and history fields. The vital-sign and eye fields from ShenGao onward
        /// are reassigned to themselves and keep their values.
        /// </summary>
        private void ClearView()
        {
            this.TemplateName = "";
            this.ZhuSu = "";
            this.BingShi = "";
            this.JiWangShi = "";
            this.IsGuoMingShi = false;
            this.GuoMingShi = "";
            this.TiWen = "";
            this.MaiBo = "";
            this.HuXi = "";
            this.XueYang = "";
            this.XueTang = "";
            this.CanHouXueTang = "";
            this.XueYaDi = "";
            this.XueYaGao = "";
            this.PingJunYa = "";
            this.TiJian = "";
            this.ChuLi = "";
            // Reassigning ShenGao and TiZhong also reruns CalculateBMI through their setters.
            this.ShenGao = this.ShenGao;
            this.TiZhong = this.TiZhong;
            this.XinLv = this.XinLv;
            this.SuiJiXueTang = this.SuiJiXueTang;
            this.BMI = this.BMI;
            this.YouYanShiLi = this.YouYanShiLi;
            this.YouYanJiaoZhengShiLi = this.YouYanJiaoZhengShiLi;
            this.YouYanYanYa = this.YouYanYanYa;
            this.ZuoYanShiLi = this.ZuoYanShiLi;
            this.ZuoYanJiaoZhengShiLi = this.ZuoYanJiaoZhengShiLi;
            this.ZuoYanYanYa = this.ZuoYanYanYa;
        }
        #endregion

        #region 右侧
        /// <summary>
        /// Only a Type 1 node (a template) can be edited; its fields were already filled by
        /// OnSelectedItem, so this only switches the panel into edit mode.
        /// </summary>
        public ActionCommand CommandEditTemplate => new ActionCommand(param =>
        {
            if (currTreeItem == null || currTreeItem.Type == 0)
            {
                this.ShowErrorMsg("请先选中一个病例模板后再进行编辑");
                return;
            }

            this.IsPreview = true;
            this.isEdit = true;
        });

        /// <summary>
        /// Validates the form, builds a template model and a detail model from the selection and
        /// the fields, and posts both in a single request.
        /// </summary>
        public ActionCommand CommandSaveTemplate => new ActionCommand(async param =>
        {
            try
            {
                this.Fragment.Loading?.Show();

                if (currTreeItem == null)
                {
                    throw new Exception("请先选择一个类型");
                }

                // In edit mode the selection must still be a template, since currCaseDetailID
                // belongs to it.
                if (isEdit && currTreeItem.Type == 0)
                {
                    throw new Exception("请先选中一个病例模板后再进行编辑");
                }

                if (string.IsNullOrWhiteSpace(this.TemplateName))
                {
                    throw new Exception("请输入病例模板名称");
                }

                // Numeric fields are optional: a blank value passes and is sent as null, and a
                // non-blank value must parse as the stated kind.
                if (!string.IsNullOrWhiteSpace(this.TiWen) && !NumberUtil.StrIsDecimal(this.TiWen))
                {
                    throw new Exception("体温必须为数字");
                }

                if (!string.IsNullOrWhiteSpace(this.MaiBo) && !NumberUtil.StrIsInt(this.MaiBo))
                {
                    throw new Exception("脉搏必须为整数");
                }

                if (!string.IsNullOrWhiteSpace(this.HuXi) && !NumberUtil.StrIsInt(this.HuXi))
                {
                    throw new Exception("呼吸必须为整数");
                }

                if (!string.IsNullOrWhiteSpace(this.XueYang) && !NumberUtil.StrIsInt(this.XueYang))
                {
                    throw new Exception("血氧必须为整数");
                }

                if (!string.IsNullOrWhiteSpace(this.XueTang) && !NumberUtil.StrIsDecimal(this.XueTang))
                {
                    throw new Exception("空腹血糖必须为数字");
                }
                
                if (!string.IsNullOrWhiteSpace(this.CanHouXueTang) && !NumberUtil.StrIsDecimal(this.CanHouXueTang))
                {
                    throw new Exception("空腹血糖必须为数字");
                }

                if (!string.IsNullOrWhiteSpace(this.XueYaDi) && !NumberUtil.StrIsInt(this.XueYaDi))
                {
                    throw new Exception("血压低必须为整数");
                }

                if (!string.IsNullOrWhiteSpace(this.XueYaGao) && !NumberUtil.StrIsInt(this.XueYaGao))
                {
                    throw new Exception("血压低必须为整数");
                }

                if (!string.IsNullOrWhiteSpace(this.PingJunYa) && !NumberUtil.StrIsInt(this.PingJunYa))
                {
                    throw new Exception("平均压必须为整数");
                }                

                var temp = currTreeItem;
                // Id always comes from the selected node. Pid is the node's PID for a template and
                // the node's own ID for a type. For example, a type "12" gives Id 12, Pid 12,
                // while a template "40" under "12" gives Id 40, Pid 12. DpetId is null only when
                // the selection is "-1", and UseRange is copied from the selected node's data.
                var model = new MzCaseTemplate()
                {
                    Id = NumberUtil.ToLong(temp.ID),
                    Pid = (currTreeItem.Type == 1) ? NumberUtil.ToLong(temp.PID) : NumberUtil.ToLong(temp.ID),

                    Name = this.TemplateName,
                    IsDir = true,
                    DpetId = (temp.ID != "-1") ? NumberUtil.ToLong(RenneZa.His.Common.His.his.DepartmentId) : null,
                    UserId = RenneZa.His.Common.His.his.UserId,
                    UseRange = NumberUtil.ToInt(((MzCaseTemplate)temp.Data).UseRange),
                    HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                    OrderNo = 0
                };

                // 保存病例
                var model2 = new MzCaseTemplateDetail()
                {
                    HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                    ZhuSu = this.ZhuSu,
                    BingShi = this.BingShi,
                    JiWangShi = this.JiWangShi,
                    IsGuoMingShi = IsGuoMingShi,
                    GuoMingShi = GuoMingShi,
                    TiWen = string.IsNullOrWhiteSpace(this.TiWen) ? null : NumberUtil.ToDecimal(this.TiWen),
                    MaiBo = string.IsNullOrWhiteSpace(this.MaiBo) ? null : NumberUtil.ToInt(this.MaiBo),
                    HuXi = string.IsNullOrWhiteSpace(this.HuXi) ? null : NumberUtil.ToInt(this.HuXi),
                    XueYang = string.IsNullOrWhiteSpace(this.XueYang) ? null : NumberUtil.ToInt(this.XueYang),
                    XueTang = this.XueTang,
                    CanHouXueTang = this.CanHouXueTang,

                    XueYaDi = string.IsNullOrWhiteSpace(this.XueYaDi) ? null : NumberUtil.ToInt(this.XueYaDi),
                    XueYaGao = string.IsNullOrWhiteSpace(this.XueYaGao) ? null : NumberUtil.ToInt(this.XueYaGao),
                    PingJunYa = string.IsNullOrWhiteSpace(this.PingJunYa) ? null : NumberUtil.ToInt(this.PingJunYa),

                    TiJian = this.TiJian,
                    ChuLi = this.ChuLi,
            
                    Id = isEdit ? currCaseDetailID : 0,
                    TemplateId = model.Id
                };

                // The IsEdit flag goes with both models, so the server side decides between insert
                // and update; the detail Id is currCaseDetailID when editing and 0 otherwise.
                var res = await ServiceRequestV2.Post("EmrCaseTemplate/SaveTemplate")
                    .Json()
                    .Add("Model", model, true)
                    .Add("CaseModel", model2, true)
                    .Add("IsEdit", isEdit)
                    .RequestAsync();

                // A successful save leaves edit mode, clears IsAsSave and reloads the tree.
                // Because IsAsSave is cleared first, the reload also hides the panel.
                if (res.Status)
                {
                    this.ShowInfoMsg("保存模板成功");
                    this.isEdit = false;
                    this.IsPreview = false;
                    this.IsAsSave = false;
                    this.LoadTree();
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
            finally
            {
                this.Fragment.Loading?.Hide();
            }
        });

        /// <summary>
        /// Deletes the selected template by its node ID; types are refused here and go through
        /// CommandDelType instead.
        /// </summary>
        public ActionCommand CommandDelTemplate => new ActionCommand(async param =>
        {
            try
            {
                this.Fragment.Loading?.Show();

                if (currTreeItem == null)
                {
                    throw new Exception("请先选择一个类型");
                }

                if (currTreeItem.Type == 0)
                {
                    throw new Exception("请先选择一个病例模板");
                }

                var res = await ServiceRequestV2.Post("EmrCaseTemplate/DelByCaseID")
                    .Json()
                    .Add("Id", currTreeItem.ID)
                    .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync();

                if (res.Status)
                {
                    this.ShowInfoMsg("操作完成");
                    this.LoadTree();
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
            finally
            {
                this.Fragment.Loading?.Hide();
            }
        });

        /// <summary>
        /// These checks throw outside any local try, so the message reaches whatever runs the
        /// command rather than ShowErrorMsg.
        /// </summary>
        public ActionCommand CommandImportTemplate => new ActionCommand(param =>
        {
            if (currTreeItem == null)
            {
                throw new Exception("请先选择一个类型");
            }

            if (currTreeItem.Type == 0)
            {
                throw new Exception("请先选择一个想要导入到的文件夹");
            }

            // The owner receives this view model through ActionSubmited before the modal closes,
            // so it reads the selection and fields at that moment.
            this.Fragment.ActionSubmited?.Invoke(this);
            this.Fragment.FragmentClose(Fragment);
        });
        #endregion

        #region 实际内容部分
        /// <summary>
        /// Rebuilds the whole tree from the server list plus three fixed types; each add, edit,
        /// delete or save success calls it again.
        /// </summary>
        private async void LoadTree()
        {
            List<MzCaseTemplate> list = await ServiceRequestV2.Get("EmrCaseTemplate/GetTypeTree")
                .Arg("UserId", RenneZa.His.Common.His.his.UserId.ToString())
                .Arg("DepartmentId", RenneZa.His.Common.His.his.DepartmentId)
                .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestList<MzCaseTemplate>();

            // The three synthetic types use Pid -999, which maps to an empty PID so they become
            // top-level nodes, and they carry UseRange 0, 1 and 2 for children to inherit.
            MzCaseTemplate temp;
            temp = new MzCaseTemplate()
            {
                Pid = -999,
                Id = -1,
                Name = "个人类型",
                UseRange = 0,
                IsDir = false
            };
            list.Add(temp);
            temp = new MzCaseTemplate()
            {
                Pid = -999,
                Id = -2,
                Name = "科室类型",
                UseRange = 1,
                IsDir = false
            };
            list.Add(temp);
            temp = new MzCaseTemplate()
            {
                Pid = -999,
                Id = -3,
                Name = "系统类型",
                UseRange = 2,
                IsDir = false
            };
            list.Add(temp);

            // Each node keeps its source MzCaseTemplate in Data; the save and add-type code casts
            // Data back to that type.
            BLList = new List<WDTreeItem>();
            for (int i = 0; i < list.Count; i++)
            {
                var bl = list[i];
                var item = new WDTreeItem();
                item.Name = bl.Name;
                item.ID = bl.Id.ToString();
                // -999 is mapped to "" so it matches the root's empty ID in BuildTree.
                item.PID = bl.Pid == -999 ? "" : bl.Pid.ToString();
                // IsDir true maps to Type 1 and false to Type 0. IsDir.Value throws if a server
                // item has no IsDir value.
                item.Type = bl.IsDir.Value == true ? 1 : 0;
                item.Data = bl;

                BLList.Add(item);
            }

            // Temporary root with an empty ID, used only to collect the top-level nodes.
            var root = new WDTreeItem()
            {
                ID = "",
                Name = "病例模板",
                Type = 1
            };

            // Nodes whose PID matches no ID in BLList are never attached and do not appear.
            BuildTree(root);
            // Clearing Parent on the top-level nodes keeps the temporary root out of their parent
            // chain once they are shown directly.
            foreach(var ch in root.Children)
            {
                ch.Parent = null;
            }

            // The old collection is cleared and then replaced by root.Children, so BLTypes ends up
            // as a different collection object.
            this.BLTypes.Clear();
            this.BLTypes = root.Children;

            // While IsAsSave is set, a reload keeps the panel open.
            if(!this.IsAsSave)
                this.IsPreview = false;
        }

        /// <summary>
        /// Recursively attaches to the given node every BLList entry whose PID equals its ID, depth
        /// first; the parent links must not form a cycle, or the recursion never ends.
        /// </summary>
        private void BuildTree(WDTreeItem root)
        {
            // PID and ID are compared as strings, so "12" and "012" do not match.
            foreach (var deb in BLList.FindAll(deb => deb.PID.Equals(root.ID)))
            {
                if (deb != null)
                {
                    WDTreeItem Tdeb = deb;
                    BuildTree(Tdeb);
                }
                root.Children.Add(deb);
                deb.Parent = root;
            }
        }

        /// <summary>
        /// Node last passed to OnSelectedItem; every command reads it, and nothing resets it after
        /// a reload.
        /// </summary>
        WDTreeItem currTreeItem;
        /// <summary>
        /// True between the edit command and a successful save; it picks the detail Id and the
        /// IsEdit flag sent on save.
        /// </summary>
        bool isEdit;
        /// <summary>
        /// Server Id of the detail last loaded; it is kept when a later load returns no content.
        /// </summary>
        long currCaseDetailID;
        /// <summary>
        /// When true, selection only updates currTreeItem without reloading fields, and reloads
        /// keep the panel open.
        /// </summary>
        public bool IsAsSave;

        /// <summary>
        /// Tree selection handler. It records the node, clears the form and puts the node name into
        /// TemplateName. Only for a template node (Type 1) does it fetch and fill the detail
        /// fields.
        /// </summary>
        public async void OnSelectedItem(WDTreeItem treeItem)
        {
            try
            {
                if (treeItem == null)
                {
                    return;
                }

                this.currTreeItem = treeItem;

                // The early return still runs the finally block, which calls Hide although Show
                // was never called.
                if (this.IsAsSave)
                {
                    return;
                }

                // Clearing first means a node without stored content shows blank fields instead of
                // the previous template's values.
                this.ClearView();
                this.TemplateName = treeItem.Name;

                // Types have no detail content, so only the name is shown.
                if (treeItem.Type == 0)
                {
                    return;
                }

                this.Fragment.Loading?.Show();

                // The request uses the template node's ID; content for another node can arrive if
                // the selection changes during the await.
                var content = await ServiceRequestV2.Get("EmrCaseTemplate/GetCaseTemplate")
                    .Arg("Id", treeItem.ID)
                    .Arg("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestOne<MzCaseTemplateDetail>();

                #region 中间部分
                // With no content, the fields stay cleared and currCaseDetailID keeps its earlier
                // value.
                if (content == null)
                {
                    return;
                }

                this.ZhuSu = content.ZhuSu;
                this.BingShi = content.BingShi;
                this.JiWangShi = content.JiWangShi;
                // A null flag is treated as false.
                this.IsGuoMingShi = (content.IsGuoMingShi.HasValue && content.IsGuoMingShi.Value) ? true : false;
                this.GuoMingShi = content.GuoMingShi;
                // ToString on a nullable number with no value gives "", so missing numbers show as
                // blank text.
                this.TiWen = content.TiWen.ToString() ?? "";
                this.MaiBo = content.MaiBo.ToString() ?? "";
                this.HuXi = content.HuXi.ToString() ?? "";
                this.XueYang = content.XueYang.ToString() ?? "";
                this.XueTang = content.XueTang;
                this.CanHouXueTang = content.CanHouXueTang;

                this.XueYaDi = content.XueYaDi.ToString() ?? "";
                this.XueYaGao = content.XueYaGao.ToString() ?? "";
                this.PingJunYa = content.PingJunYa.ToString() ?? "";

                this.TiJian = content.TiJian;
                this.ChuLi = content.ChuLi;
                #endregion

                // Saved so that an edit-mode save updates this detail row instead of adding one.
                this.currCaseDetailID = content.Id;
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
            finally
            {
                this.Fragment.Loading?.Hide();
            }
        }

        /// <summary>
        /// Creates a type under the given parent node. The new item's Pid is the parent's ID, it
        /// inherits the parent's UseRange, and DpetId is null only under "-1". It reloads the tree
        /// on success.
        /// </summary>
        async Task SaveTempType(string typeName, WDTreeItem treeItem)
        {
            try
            {
                this.Fragment.Loading?.Show();

                // 保存类型
                var model = new MzCaseTemplate()
                {
                    Pid = NumberUtil.ToLong(treeItem.ID),

                    Name = typeName,
                    IsDir = false,
                    DpetId = (treeItem.ID != "-1") ? NumberUtil.ToLong(RenneZa.His.Common.His.his.DepartmentId) : null,
                    UserId = RenneZa.His.Common.His.his.UserId,
                    UseRange = NumberUtil.ToInt(((MzCaseTemplate)treeItem.Data).UseRange),
                    HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                    OrderNo = 0
                };

                // The model's values go into the request body through AddDataValues rather than
                // being wrapped under a named key as in the template save.
                var res = await ServiceRequestV2.Post("EmrCaseTemplate/SaveTemplateType")
                    .Json()
                    .AddDataValues(model)
                    .RequestAsync();

                if (res.Status)
                {
                    this.ShowInfoMsg("保存模板成功");
                    this.LoadTree();
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
            finally
            {
                this.Fragment.Loading?.Hide();
            }
        }
        /// <summary>
        /// Renames a type by its node ID and reloads the tree on success; the guards are in
        /// CommandEditType, not here.
        /// </summary>
        async Task EditTempType(string typeName, WDTreeItem treeItem)
        {
            try
            {
                this.Fragment.Loading?.Show();

                var res = await ServiceRequestV2.Post("EmrCaseTemplate/EditTemplateType")
                    .Json()
                    .Add("Name", typeName)
                    .Add("Id", treeItem.ID)
                    .Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync();

                if (res.Status)
                {
                    this.ShowInfoMsg("操作完成");
                    this.LoadTree();
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg(ex.Message);
            }
            finally
            {
                this.Fragment.Loading?.Hide();
            }
        }
        #endregion
    }
}
