using RenneZa.Common.Constant;

namespace RenneZa.His.YiBao.Model
{
    public interface IYbProcessMessage
    {
        /// <summary>
        /// The icon defaults to Info when the caller gives none.
        /// </summary>
        void ShowMessage(string message, IconType iconType = IconType.Info);

        void ShowLoading(string message);

        /// <summary>
        /// Told when a cost-detail upload has finished successfully.
        /// </summary>
        void OnYBUploadCostDetailOk();

        /// <summary>
        /// Told of a progress message of the insurance processing.
        /// </summary>
        void OnYBMessageProcess(string msg);
    }
}
