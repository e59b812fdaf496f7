/*
 * Backs a modal form for adding or editing one project's attribute record. The constructor starts
 * an asynchronous load of the sex and age-unit lookup lists. Assigning ProjectID replaces the
 * edited model with a new attribute whose LowRemark and HightRemark are "0". SaveProjectAttr
 * validates that model, then adds it if it has no Id or updates it otherwise, shows an alert, and
 * closes the fragment, so fragment and ProjectID must be set before saving.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;
using System.Linq;
using RenneZa.Lis.Utils;

namespace RenneZa.Lis.DictManagement.ViewModel.Child
{
    /// <summary>
    /// 项目属性窗体Model
    /// </summary>
    class ProjectAttributeModel : ModalViewModel
    {
        public ProjectAttributeModel()
        {
            // InitDatas is async void, so the constructor returns before the lookups arrive; any
            // exception is swallowed and leaves them unset.
            this.InitDatas();
        }

        internal Fragment fragment;
        string projectId;
        public string ProjectID
        {
            get
            {
                return this.projectId;
            }
            set
            {
                this.projectId = value;
                // Every assignment discards the current model, so set ProjectID before filling in
                // the form.
                this.ProjectAttrExtModel = new ProjectAttribute
                {
                    LowRemark = "0",
                    HightRemark = "0",
                };

            }
        }


        public ProjectAttribute ProjectAttrExtModel
        {
            get { return (ProjectAttribute)this.GetValue(); }
            set { this.SetValue(value); }
        }

        public Dictionary<object, object> SexDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(); }
            set { this.SetValue(value); }
        }

        internal Dictionary<object, object> AgeUtilDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(); }
            set { this.SetValue(value); }
        }

        internal async void InitDatas()
        {
            try
            {
                var SexDatas = await LisApiUtils.SexDatas();
                // The ?. leaves SexDatas null if the API returns null; keys and values are boxed
                // to object.
                this.SexDatas = SexDatas?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var AgeUtilDatas = await LisApiUtils.AgeUnitDatas();
                this.AgeUtilDatas = AgeUtilDatas?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 保存添加项目属性
        /// </summary>
        internal async void SaveProjectAttr()
        {
            try
            {
                // The finally block hides this again, including on the early return after a failed
                // validation.
                Loading?.Show();

                if (!this.ProjectAttrExtModel.Validate())
                {
                    Messager?.Warning(this.ProjectAttrExtModel.ErrorMessage);
                    return;
                }

                // An empty Id means the record is new; the returned Id is stored, so saving the
                // same model again takes the update path.
                if (string.IsNullOrEmpty(this.ProjectAttrExtModel.Id))
                {
                    var id = await ServiceRequestV2.Post(LisConstant.PROJECT_ATTR_EXT_ADD).AddDataValues(this.ProjectAttrExtModel).Add("PROJECT_ID", this.ProjectID).RequestOne<string>("Id");
                    this.ProjectAttrExtModel.Id = id;
                    this.ProjectAttrExtModel.IsUse = 1;
                    RenneZa.His.Common.WdWinUtils.Alert("添加成功！", "提示");
                    this.AddSuccessAction?.Invoke(this.ProjectAttrExtModel);
                }
                else
                {
                    // The Id returned by the update request is ignored.
                    await ServiceRequestV2.Post(LisConstant.PROJECT_ATTR_EXT_UPDATE).AddDataValues(this.ProjectAttrExtModel, true, false).RequestOne<string>("Id");
                    RenneZa.His.Common.WdWinUtils.Alert("修改成功！", "提示");
                }

                // Runs after the success alert; a null fragment throws here, and the catch shows
                // that error as a warning.
                this.fragment.Close();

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
        /// Called only after a successful add, never after an update.
        /// </summary>
        public Action<ProjectAttribute> AddSuccessAction;
    }
}
