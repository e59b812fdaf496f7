using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// Adds grid editing flags to a requested project; they live in the property bag beside the
    /// database fields.
    /// </summary>
    public class ApplyProject : DbApplyProject
    {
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
        /// Adds no checks of its own; returns exactly what base validation returns.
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
    }
}
