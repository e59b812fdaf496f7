namespace BribeFen.TMapping
{
    using System.Collections.Generic;

    /// <summary>
    /// 映射接口的上下文，在执行映射接口时的数据交换。
    /// </summary>
    public class TMappingInterfaceContenxt : TMappingBaseObject
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="mInterface"></param>
        /// <param name="baseTable"></param>
        public TMappingInterfaceContenxt(TMappingInterface mInterface, TMappingBaseTable baseTable)
        {
            // The base constructor has already created SourceData. SearchParams is not set here
            // and stays null until a caller assigns it.
            this.Interface = mInterface;
            this.BaseTable = baseTable;
        }

        /// <summary>
        /// 参照的映射接口对象。
        /// </summary>
        public TMappingInterface Interface { get; set; }

        /// <summary>
        /// 查询的基础表格。
        /// </summary>
        public TMappingBaseTable BaseTable { get; set; }

        /// <summary>
        /// 查询映射系统的参数。
        /// </summary>
        public IDictionary<string, object> SearchParams { get; set; }
    }
}
