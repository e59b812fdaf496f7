/*
 * Backs a modal picker dialog. Its model holds a JArray of entries and a separately stored JObject
 * for the chosen entry, both in the ModalViewModel keyed store. Its control copies the class-wide
 * module id into the model after building its XAML.
 */
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Model.View;

    /// <summary>
    /// Model of <see cref="GzOrgGongJiXianZhongFgm"/>
    /// </summary>
    public class GzOrgGongJiXianZhongFgmVM : ModalViewModel
    {
        public GzOrgGongJiXianZhongFgmVM()
        {
            // Set in the constructor, so every new model starts with this caption until the caller
            // replaces it.
            this.Title = "来源";
        }
        /// <summary>
        /// 险种类型信息
        /// </summary>
        public JArray INSUINFO
        {
            get
            {
                // A direct cast: the entry must be a JArray or null, and any other token type,
                // such as a JObject, throws InvalidCastException.
                return (JArray)(this.GetValue("INSUINFO"));
            }
            set
            {
                this.SetValue(value, "INSUINFO");
            }
        }




        /// <summary>
        /// 已选条目
        /// </summary>
        public JObject SelectedINSUINFO
        {
            get
            {
                // Stored on its own, so nothing here checks that the selection is one of the
                // INSUINFO items.
                return (JObject)(this.GetValue("SelectedINSUINFO"));
            }
            set
            {
                this.SetValue(value, "SelectedINSUINFO");
            }
        }

    }

    /// <summary>
    /// GzOrgGongJiXianZhongFgm.xaml 的交互逻辑
    /// </summary>
    public partial class GzOrgGongJiXianZhongFgm : DialogFragmentModal
    {
        #region code for model of this user control

        /// <summary>
        /// The model id of this user control
        ///</summary>
        public static int MODULE_ID = -1;
        public GzOrgGongJiXianZhongFgm()
        {
            InitializeComponent();
            // MODULE_ID is read once here and stays -1 unless it is assigned before construction.
            this.Model.ModuleId = GzOrgGongJiXianZhongFgm.MODULE_ID;
        }

        #endregion
    }
}
