/*
 * Swaps an element with the element a given offset away in the same list. The list stays unchanged
 * when the element is absent or the target index falls outside it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RenneZa.BribeFen.Utils
{

    /// <summary>
    /// 列表类
    /// </summary>
    public class ListUtil
    {

        /// <summary>
        /// 移动集合对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="fromObj"></param>
        /// <param name="moveOffset"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Move<T>(List<T> list, T fromObj, int moveOffset)
        {
            var fromPos = list.IndexOf(fromObj);
            if (fromPos == -1)
            {
                return;
            }

            var toPos = fromPos + moveOffset;
            if (toPos < 0 || toPos >= list.Count)
            {
                return;
            }

            // This is a swap, not a shift: in [A,B,C,D], moving B by 2 gives toPos 3 and
            // [A,D,C,B]. With duplicates, IndexOf uses the first match.
            var fromObjAtTmp = list[toPos];
            list[toPos] = fromObj;
            list[fromPos] = fromObjAtTmp;
        }
    }
}
