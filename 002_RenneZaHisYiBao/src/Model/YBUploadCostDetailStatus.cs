/*
 * Pairs a cost-upload record with old and new status values held as untyped objects.
 */
using System;
using RenneZa.Api.V2;

namespace RenneZa.His.YiBao.Model
{
    public class YBUploadCostDetailStatus : YBObject
    {
        public YBUploadCostDetail CostDetail { get; set; }

        public Object OldStatus { get; set; }

        public Object NewStatus { get; set; }
    }
}
