/*
 * Holds a section header, a text naming what to copy, and the command that copies it; each value
 * is read and written through the DictionaryModel base store rather than through fields.
 */
using System.Windows.Input;
using RenneZa.Common.Model;

namespace RenneZa.His.Common.Fragments.Report
{
    public class CopyFromModel : DictionaryModel
    {
        /// <summary>
        /// 分区标题
        /// </summary>
        public string Header { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 复制什么
        /// </summary>
        public string CopyFrom { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// The read casts the stored value to ICommand, so a value of another type would throw.
        /// </summary>
        public ICommand CopyFromCommand { get { return (ICommand)GetValue(); } set { SetValue(value); } }

        public CopyFromModel() : base()
        {
        }
    }
}
