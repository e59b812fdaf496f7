using System;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client.Data;

namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// The key and text selectors the charging screen's initialisation (MenZhenShouFeiViewModel.Init)
    /// builds its look-up dictionaries with: cached rows give their value/text fields, base
    /// dictionary entries their Id and Name.
    /// </summary>
    internal sealed class wx
    {
        internal static readonly wx iat = new wx();

        private static object Value(object row) => DataUtil.GetItemValue(row, "value");

        private static object Text(object row) => DataUtil.GetItemValue(row, "text");

        /// <summary>病人类型</summary>
        internal readonly Func<object, object> ich = Value, ici = Text;

        /// <summary>性别、证件类型、年龄单位</summary>
        internal readonly Func<CachedBaseDict, object> icj = d => d.Id, ick = d => d.Name,
            icl = d => d.Id, icm = d => d.Name, icn = d => d.Id, ico = d => d.Name;

        /// <summary>科室、单位、费用类别、剂型</summary>
        internal readonly Func<object, object> icp = Value, icq = Text, icr = Value, ics = Text,
            ict = Value, icu = Text, icv = Value, icw = Text;
    }
}
