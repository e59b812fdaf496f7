using Microsoft.Win32;
using System.Windows;
using RenneZa.Common;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.Emr.View;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Predicate run against one document node at a time. The shown code does not define what a
    /// true result means, so every filter and every caller has to agree on it.
    /// </summary>
    public delegate bool DocFilter(BingLiDocNode doc);

    /// <summary>
    /// 编辑病历页面模式
    /// </summary>
    public enum EditPatientBLMode
    {
        /// <summary>
        /// 新建空白病历
        /// </summary>
        NewEmpty,

        /// <summary>
        /// 从模板新建病历
        /// </summary>
        NewFromTemplate,

        /// <summary>
        /// 新建日常病程
        /// </summary>
        NewDaily,

        /// <summary>
        /// 从病历拷贝
        /// </summary>
        CopyFromDoc,

        /// <summary>
        /// 编辑病历
        /// </summary>
        Edit

    }
}
