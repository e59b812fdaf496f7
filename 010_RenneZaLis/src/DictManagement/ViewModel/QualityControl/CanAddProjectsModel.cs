/*
 * Loads the projects that can still be added to a quality-control sample on a given instrument and
 * lets the user tick them in a filterable list. InitDatas must run after SampleId and EquipId are
 * set; it fills both the full list and the displayed list. Setting SearchGroupKey rebuilds the
 * displayed list from the full one. The check-box command acts on the items in the displayed list,
 * which are the same objects as in the full list, so ticks survive filtering.
 */
namespace RenneZa.Lis.DictManagement.ViewModel.QualityControl
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Renneza.Service.Client;
    using RenneZa.Common.Command;
    using RenneZa.Common.Fragments;
    using RenneZa.Lis.Valid;

    class CanAddProjectsModel : ModalViewModel
    {
        internal Fragment fragment;
        /// <summary>
        /// Unfiltered result of the last load; FilterDatas always filters from this list, never
        /// from the displayed one.
        /// </summary>
        private List<ExamineProject> TordaViobDatas;
        public List<ExamineProject> TordaVioatas
        {
            get { return (List<ExamineProject>)GetValue("TordaVioatas"); }
            set { SetValue(value, "TordaVioatas"); }
        }
        public ExamineProject ProjectItem
        {
            get { return (ExamineProject)GetValue("ProjectItem"); }
            set { SetValue(value, "ProjectItem"); }
        }
        private string equipId;
        public string EquipId
        {
            get { return equipId; }
            internal set { equipId = value; }
        }
        private string sampleId;
        public string SampleId
        {
            get { return sampleId; }
            internal set { sampleId = value; }
        }
        public string SearchGroupKey
        {
            get
            {
                return GetString("SearchGroupKey");
            }
            set
            {

                SetValue(value, "SearchGroupKey");
                // Filtering runs on every change of the key, so typing updates the list at once.
                FilterDatas();
            }
        }
        internal async void InitDatas()
        {
            try
            {
                var dyresponse = await ServiceRequestV2.Get(LisConstant.QC_SAMPLE_CAN_ADD_PROJECTS)
                    .Arg("sampleId", SampleId)
                    .Arg("equipId", EquipId)
                    .RequestList<object>("data");
                // Marks every row as unselected before the JSON round trip turns the dynamic rows
                // into ExamineProject objects.
                foreach (dynamic item in dyresponse)
                {
                    item.IsSelected = 0;
                }
                string jsonStr = JsonConvert.SerializeObject(dyresponse);
                TordaViobDatas = JsonConvert.DeserializeObject<List<ExamineProject>>(jsonStr);
                TordaVioatas = TordaViobDatas;
                // The command is created only after a successful load, so a failed request leaves
                // no check-box handler.
                CommandRowCheckedChange = new ActionCommand(RowCheckedChange, 0);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }
        public ICommand CommandRowCheckedChange
        {
            get { return (ICommand)GetValue("CommandRowCheckedChange"); }
            set { SetValue(value, "CommandRowCheckedChange"); }
        }
        /// <summary>
        /// "N" and "Y" untick or tick only the current ProjectItem; any other value applies to
        /// every row in the displayed list.
        /// </summary>
        private void RowCheckedChange(object obj)
        {
            string act = obj.ToString();
            if ("N".Equals(act))
            {
                ProjectItem.IsSelected = false;
            }
            else if ("Y".Equals(act))
            {
                ProjectItem.IsSelected = true;
            }
            else
            {
                // "All_Select" ticks all displayed rows; any other text, for example a
                // deselect-all value, unticks them.
                bool setchbxval = "All_Select".Equals(act);
                foreach (ExamineProject item in TordaVioatas)
                {
                    item.IsSelected = setchbxval;
                }
            }
        }
        private void FilterDatas()
        {
            List<ExamineProject> datas = TordaViobDatas;
            // With no loaded data the displayed list is left as it is.
            if (datas?.Count > 0)
            {
                string queryKey = SearchGroupKey;
                List<ExamineProject> newdatas = new List<ExamineProject>();
                foreach (var item in datas)
                {
                    // Case-sensitive substring match on either name; an empty key matches every
                    // item, so clearing the search shows the full list again.
                    if (item.ProjectName.Contains(queryKey) || item.ChannelName.Contains(queryKey))
                    {
                        newdatas.Add(item);
                    }
                }
                TordaVioatas = newdatas;
            }
        }
    }
}
