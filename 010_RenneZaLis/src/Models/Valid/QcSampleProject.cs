/*
 * Adds three per-row flags and the linked DbExamineProject to QcProject, all read and written
 * through the inherited key-value store under their own property names. The flags hold plain bool
 * state; nothing here sets them, so their meaning comes from the code that uses them.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Models.Valid
{
    public class QcSampleProject : QcProject
    {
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

        /// <summary>
        /// The getter casts the stored value directly, so a value of another type under
        /// "ProjectInfo" throws instead of returning null.
        /// </summary>
        public DbExamineProject ProjectInfo
        {
            get
            {
                return (DbExamineProject)GetValue("ProjectInfo");
            }
            set
            {
                SetValue(value, "ProjectInfo");
            }
        }
    }
}
