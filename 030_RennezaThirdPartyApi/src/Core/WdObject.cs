/*
 * Empty serializable abstract base class; derived types add all members.
 */
using System;

namespace RenneZa.ThirdParty.Api.Core
{
    [Serializable]
    public abstract class WdObject
    {
    }
}
