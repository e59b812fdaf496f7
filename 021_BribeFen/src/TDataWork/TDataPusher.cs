/*
 * Declares a subclass of TDataWorkObjectBase that adds nothing to it.
 */
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork
{
    public class TDataPusher : TDataWorkObjectBase
    {
        public TDataPusher() : base()
        {

        }
    }
}
