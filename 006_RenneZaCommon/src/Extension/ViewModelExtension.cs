using System;
using RenneZa.Common.Constant;
using RenneZa.Common.Model.View;

namespace RenneZa.Common.Extension
{
    /// <summary>
    /// 视图模型扩展
    /// </summary>
    public static class ViewModelExtension
    {
        /// <summary>
        /// Validates the model; when it fails, its first error becomes the model's warning message.
        /// </summary>
        /// <returns>true:通过:false:不通过</returns>
        public static bool ValidateWithMessage(this ViewModelModule model)
        {
            if (model.Validate())
            {
                return true;
            }
            model.Message = model.ErrorMessage;
            model.MessageType = IconType.Warning;
            return false;
        }

        /// <summary>
        /// Shows the text in the model's message bar.
        /// </summary>
        public static void ShowMessage(this ViewModelModule model, string message, IconType type = IconType.Info)
        {
            model.Message = message;
            model.MessageType = type;
        }

        /// <summary>
        /// Shows the exception's message in the model's message bar, after the title when one is given.
        /// </summary>
        public static void ShowMessage(this ViewModelModule model, Exception ex, string title = null, IconType type = IconType.Error)
        {
            model.Message = (title == null ? "" : title + "：") + ex.GetMessage();
            model.MessageType = type;
        }
    }
}
