/*
 * Backs a modal form for adding or editing one project's result record, with the same save flow as
 * the attribute form but no lookup loading. Assigning ProjectID resets the model to an empty
 * ProjectResultChange. SaveProjectChange validates it, adds or updates depending on whether Id is
 * empty, alerts, and closes the fragment.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.DictManagement.ViewModel.Child
{
    /// <summary>
    /// 项目结果窗体model
    /// </summary>
    class ProjectChangeModel : ModalViewModel
    {
        internal Fragment fragment;
        string projectId;

        public ProjectChangeModel()
        {
        }


        public string ProjectID
        {
            get
            {
                return this.projectId;
            }
            set
            {
                this.projectId = value;
                // Any record being edited is lost when ProjectID is assigned.
                this.ProjectResultModel = new ProjectResultChange();
            }
        }

        public ProjectResultChange ProjectResultModel
        {
            get { return (ProjectResultChange)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 保存项目结果
        /// </summary>
        internal async void SaveProjectChange()
        {
            try
            {
                Loading?.Show();

                // The local refers to the same object as ProjectResultModel, so the Id and IsUse
                // written below are visible through the property.
                var result = this.ProjectResultModel;

                if (!this.ProjectResultModel.Validate())
                {
                    Messager?.Warning(this.ProjectResultModel.ErrorMessage);
                    return;
                }

                // Once the add succeeds and sets Id, a later save of this model goes to the update
                // branch.
                if (string.IsNullOrEmpty(result.Id))
                {
                    var id = await ServiceRequestV2.Post(LisConstant.PROJECT_CHANGE_ADD).AddDataValues(result).Add("PROJECT_ID", this.ProjectID).RequestOne<string>("Id");
                    result.Id = id;
                    result.IsUse = 1;
                    RenneZa.His.Common.WdWinUtils.Alert("添加成功！", "提示");
                    this.AddSuccessAction?.Invoke(result);
                }
                else
                {
                    await ServiceRequestV2.Post(LisConstant.PROJECT_CHANGE_UPDATE).AddDataValues(result, true, false).RequestOne<string>("Id");
                    RenneZa.His.Common.WdWinUtils.Alert("修改成功！", "提示");
                }

                // fragment must already be assigned by the caller, or this throws after the
                // success alert.
                this.fragment.Close();

                // Only the local reference is cleared; ProjectResultModel still holds the saved
                // record.
                result = null;


            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Called only after a successful add.
        /// </summary>
        public Action<ProjectResultChange> AddSuccessAction;
    }
}
