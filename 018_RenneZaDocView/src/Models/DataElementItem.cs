/*
 * Option entry for a data element. Name goes through the inherited DictionaryModel accessors,
 * while Idx and DeId are plain fields whose internal setters keep them read-only outside this
 * assembly.
 */
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 数据元选项
    /// </summary>
    public class DataElementItem : DictionaryModel
    {
        #region 属性

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get => this.GetValue<string>();
            set => this.SetValue(value);
        }

        private string idx;
        public string Idx
        {
            get => this.idx;
            internal set => this.idx = value;
        }

        private string deId;
        public string DeId
        {
            get => this.deId;
            internal set => this.deId = value;
        }

        #endregion
    }
}
