/*
 * A TDataField with no members of its own, so it stores and serializes exactly the same settings
 * under its own type name.
 */
using Newtonsoft.Json;

using System.Runtime.CompilerServices;

namespace BribeFen.TDataWork.Model
{
    public class TTargetField : TDataField
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TTargetField() : base()
        {
        }
    }
}
