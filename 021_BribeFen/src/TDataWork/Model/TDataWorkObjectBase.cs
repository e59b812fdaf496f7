/*
 * Marks the data-work models serializable and gives them a parameterless constructor, adding no
 * members over TModelBase.
 */
using System;

using BribeFen.Model;
using System.Runtime.CompilerServices;

namespace BribeFen.TDataWork.Model
{
    [Serializable]
    public class TDataWorkObjectBase : TModelBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TDataWorkObjectBase() : base()
        {
        }
    }
}
