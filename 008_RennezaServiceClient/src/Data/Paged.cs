/*
 * Pairs a list of items with a total count. Nothing ties Total to DataList.Count, so Total can
 * exceed the items held. The parameterless constructor leaves DataList null.
 */
using System;
using System.Collections.Generic;

namespace Renneza.Service.Client.Data
{
    public class Paged<T>
    {
        private Int32 total;
        public Int32 Total
        {
            get { return total; }
            set { total = value; }
        }
        private List<T> dataList;
        public List<T> DataList
        {
            get { return dataList; }
            set { dataList = value; }
        }

        public Paged()
        {
        }

        public Paged(Int32 total, List<T> list)
        {
            this.Total = total;
            this.DataList = list;
        }

    }
}
