using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class NurseWorkstationViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 获取频率的分子值
        /// </summary>
        /// <param name="plCode">频率代码</param>
        /// <returns></returns>
        private decimal GetPlCount(string plCode)
        {
            // The cache's frequency rows (cGiveCode, cGiveName, dRate) give the times a day, as the order entry reads them.
            var model = PinLvDatas.FirstOrDefault(k => Convert.ToString(k.cGiveCode) == plCode);

            if (model == null)
            {
                // An unknown frequency code counts as one dose.
                return 1;
            }
            else
            {
                // Rounded up, as the count below is: a fraction counts as a whole dose.
                return Math.Ceiling(NumberUtil.ToDecimal(model.dRate, 0));
            }
        }

        private decimal GetPlCount(int plTimes, int plSpace, string spaceUnit)
        {
            // A zero spacing counts as 1 so the divisions below cannot divide by zero.
            if (plSpace == 0)
            {
                plSpace = 1;
            }

            // A unit other than the three below leaves the count at 1.
            decimal num = 1;
            if ("天".Equals(spaceUnit))
            {
                // Example: plSpace 8, plTimes 1 gives 24 / 8 * 1 = 3.
                num = 24m / plSpace * plTimes;
            }
            else if ("周".Equals(spaceUnit))
            {
                num = (decimal)plTimes / plSpace;
            }
            else if ("月".Equals(spaceUnit))
            {
                // Example: plTimes 1, plSpace 4 gives 1 / 28, which rounds up to 1.
                num = (decimal)plTimes / (plSpace * 7);
            }


            // Rounds up, so any fraction counts as a whole dose, e.g. 0.25 becomes 1. A zero
            // plTimes gives 0.
            return Math.Ceiling(num);
        }


        /// <summary>
        /// 打印医嘱单
        /// </summary>
        /// <param name="obj"></param>
        private void PrintYzShuYeDan(object obj)
        {
            try
            {
                this.Reporter.Print(false);
            }
            catch (Exception ex)
            {
                // A print failure is shown to the user and not rethrown.
                WdWinUtils.Alert(ex.Message, "操作失败");
            }
        }
    }

}
