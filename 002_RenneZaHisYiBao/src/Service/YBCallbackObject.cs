using RenneZa.His.YiBao.Exceptions;

namespace RenneZa.His.YiBao.Service
{
    /// <summary>
    /// 医保命令回调对象：what a menu command reports to its caller's callback. A command that ends
    /// without an error leaves IsOk true.
    /// </summary>
    public class YBCallbackObject
    {
        /// <summary>
        /// The command parameter (or the plug-in) that raised the callback.
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// BeginCommand and EndCommand frame a command; None carries its outcome.
        /// </summary>
        public YBCallbackEvent Event { get; set; }

        public bool IsOk { get; set; } = true;

        /// <summary>
        /// The failure when IsOk is false; IsCancel marks a dialog the user closed.
        /// </summary>
        public YBException Exception { get; set; }
    }
}
