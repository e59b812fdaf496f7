/*
 * Validates a sample container record and adds two keyed properties for a third party's code and
 * name for the sample type.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 样本容器信息 TB_EXEMPLAR_INFO
    /// </summary>
    public class ExemplarInfo : DbExemplarInfo
    {
        public override bool Validate()
        {
            // Base checks run first here; Name is checked only if they pass, and whitespace-only
            // names fail.
            if (!base.Validate())
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(Name))
            {
                SetError("Name", "样本名称不能为空");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 对照编码：第三方（信息回溯）对该样本类型的编码
        /// </summary>
        public string SchemaKey { get => GetString("SchemaKey"); set => SetValue(value, "SchemaKey"); }

        /// <summary>
        /// 对照转换值：第三方（信息回溯）对该样本类型的名称
        /// </summary>
        public string SchemConvert { get => GetString("SchemConvert"); set => SetValue(value, "SchemConvert"); }
    }
}
