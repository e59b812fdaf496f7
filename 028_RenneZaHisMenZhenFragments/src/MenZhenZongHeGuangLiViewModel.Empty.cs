using System;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊综合收费查询窗体碎片
    /// </summary>
    public partial  class MenZhenZongHeGuangLiViewModel : ListViewModel<Object>  
    {
    }
}
