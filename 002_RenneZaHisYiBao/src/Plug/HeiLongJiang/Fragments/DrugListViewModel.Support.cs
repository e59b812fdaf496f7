using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// Members the 3505 tab's pieces call that stand in no piece, written from their callers.
    /// </summary>
    public partial class DrugListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// The last page read: setting it lists its rows (DataList, filtered into RecList) and takes
        /// its total for the pager.
        /// </summary>
        public Paged<object> PageData
        {
            get
            {
                return (Paged<object>)GetValue(nameof(PageData));
            }
            set
            {
                SetValue(value, nameof(PageData));
                DataList = value?.DataList ?? new List<object>();
                PageTotal = value?.Total ?? 0;
            }
        }

        /// <summary>
        /// The rows the tab shows (the filtered list); never null.
        /// </summary>
        private List<object> GetList()
        {
            return RecList ?? new List<object>();
        }

        /// <summary>
        /// Posts a saved sale reply to the file service; answers the stored file's reference.
        /// </summary>
        private static string UploadFile(Renneza.Service.Client.WebClient client, string filePath)
        {
            return client.UploadFile(filePath);
        }

        /// <summary>
        /// Reloads the current patient's sale detail with its uploaded trace codes.
        /// </summary>
        private Task LoadUploadedTCData()
        {
            return ListPatientXiaoShouDetail((object)Patient);
        }
    }
}
