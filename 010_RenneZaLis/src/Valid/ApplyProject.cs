/*
 * Extends DbApplyProject with three per-row bool flags, a Validate override and a set of
 * request-line fields, all kept in the inherited key-value store under their own property names.
 * The flags repeat the IsGotFocus, IsValueChanged and IsRowEdit flags of QcSampleProject. Validate
 * adds no rule of its own, so validity comes entirely from DbApplyProject. Values of int type come
 * from GetInt and bool values come from GetBool, so the fallback for a missing key depends on
 * those helpers. The reference-typed Project property is cast directly from the stored value.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class ApplyProject : DbApplyProject
    {
        /// <summary>
        /// Only plain state is held here; this class neither sets nor reads it.
        /// </summary>
        public bool IsGotFocus
        {
            get
            {
                return GetBool("IsGotFocus");
            }
            set
            {
                SetValue(value, "IsGotFocus");
            }
        }

        /// <summary>
        /// Stored under "IsValueChanged", the same key name that QcSampleProject uses, so code that
        /// works with either model by key sees the same flag name.
        /// </summary>
        public bool IsValueChanged
        {
            get
            {
                return GetBool("IsValueChanged");
            }
            set
            {
                SetValue(value, "IsValueChanged");
            }
        }

        /// <summary>
        /// Like the other two flags, this goes through GetBool, so its default for a missing key is
        /// whatever that helper returns.
        /// </summary>
        public bool IsRowEdit
        {
            get
            {
                return GetBool("IsRowEdit");
            }
            set
            {
                SetValue(value, "IsRowEdit");
            }
        }
        #region 编辑项目
        /// <summary>
        /// The override returns exactly what base.Validate returns. New project checks belong here
        /// and should run after the base call, so that base errors are found first.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// 申请单 Id
        /// </summary>
        public string ApplyId { get => GetString("ApplyId"); set => SetValue(value, "ApplyId"); }

        /// <summary>
        /// 申请项目名称
        /// </summary>
        public string ApplyItemName { get => GetString("ApplyItemName"); set => SetValue(value, "ApplyItemName"); }

        /// <summary>
        /// 仪器通道码
        /// </summary>
        public string ChannelCode { get => GetString("ChannelCode"); set => SetValue(value, "ChannelCode"); }

        /// <summary>
        /// 仪器处理信息
        /// </summary>
        public string EngineInfo { get => GetString("EngineInfo"); set => SetValue(value, "EngineInfo"); }

        /// <summary>
        /// 执行科室
        /// </summary>
        public string Execdept { get => GetString("Execdept"); set => SetValue(value, "Execdept"); }

        /// <summary>
        /// 组合编码
        /// </summary>
        public string GroupCode { get => GetString("GroupCode"); set => SetValue(value, "GroupCode"); }

        /// <summary>
        /// 组合项目编码
        /// </summary>
        public string GroupItemCode { get => GetString("GroupItemCode"); set => SetValue(value, "GroupItemCode"); }

        /// <summary>
        /// 操作类型（2 不参与报告排版）
        /// </summary>
        public int OptType { get => GetInt("OptType"); set => SetValue(value, "OptType"); }

        /// <summary>
        /// 病人申请 Id
        /// </summary>
        public string PatientApplyId { get => GetString("PatientApplyId"); set => SetValue(value, "PatientApplyId"); }

        /// <summary>
        /// 病人 Id
        /// </summary>
        public string PatientId { get => GetString("PatientId"); set => SetValue(value, "PatientId"); }

        /// <summary>
        /// 病人姓名
        /// </summary>
        public string PatientName { get => GetString("PatientName"); set => SetValue(value, "PatientName"); }

        /// <summary>
        /// 病人类型
        /// </summary>
        public int PatientType { get => GetInt("PatientType"); set => SetValue(value, "PatientType"); }

        /// <summary>
        /// 收费项目
        /// </summary>
        public ProjectItem Project { get => (ProjectItem)GetValue("Project"); set => SetValue(value, "Project"); }

        /// <summary>
        /// 挂号 Id
        /// </summary>
        public string RegId { get => GetString("RegId"); set => SetValue(value, "RegId"); }

        /// <summary>
        /// 报告类型
        /// </summary>
        public int ReportType { get => GetInt("ReportType"); set => SetValue(value, "ReportType"); }
    }
}
