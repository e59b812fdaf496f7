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
    }
}
