/*
 * View model for a modal dialog that adds a new examination project or edits an existing one.
 * InitDatas must run first: it picks add or edit mode, copies the server fields into the fields
 * the form edits, loads three lookup dictionaries for the dropdowns, and then publishes
 * ProjectModel. SaveProject depends on that state. It validates, sends an add or update request
 * according to the mode, reports the result and closes the fragment. Both methods are async void,
 * so callers cannot await them, and each shows a loading indicator around its work.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Renneza.Service.Client;
using RenneZa.Lis.Valid;
using RenneZa.Lis.Utils;
using RenneZa.Common.Fragments;

namespace RenneZa.Lis.DictManagement.ViewModel.Child
{
    class ProjectEditModel : ModalViewModel
    {
        /// <summary>
        /// True for a new project and false for an edit; only InitDatas sets it, and SaveProject
        /// uses it to choose the endpoint.
        /// </summary>
        private bool isAddOrEdit;

		/// <summary>
		/// Closed after a successful save, so it must be assigned before SaveProject runs.
		/// </summary>
		internal Fragment fragment;

		#region  属性ExamineProject

		public ExamineProject ProjectModel
		{

			get { return (ExamineProject)GetValue(nameof(ProjectModel)); }

			set { SetValue(value, nameof(ProjectModel)); }

		}

		#endregion

		#region 结果类型

		public Dictionary<object, object> ProjectTypeDatas
		{

			get { return (Dictionary<object, object>)GetValue(nameof(ProjectTypeDatas)); }

			set { SetValue(value, nameof(ProjectTypeDatas)); }

		}

		#endregion


		#region 真假

		public Dictionary<object, object> TrueFalseDatas
		{

			get { return (Dictionary<object, object>)GetValue(nameof(TrueFalseDatas)); }

			set { SetValue(value, nameof(TrueFalseDatas)); }

		}

		#endregion


		#region 结果精度

		public Dictionary<object, object> PointCountDatas
		{

			get { return (Dictionary<object, object>)GetValue(nameof(PointCountDatas)); }

			set { SetValue(value, nameof(PointCountDatas)); }

		}

        #endregion


        /// <summary>
        /// Invoked only after a successful add, with the model already holding its new Id and IsUse
        /// 1; edits do not invoke it.
        /// </summary>
        public Action<ExamineProject> AddSuccessAction;

        #region 初始化数据
        internal async void InitDatas(ExamineProject projectModel)
        {
            if (projectModel != null)
            {
                projectModel.Name = projectModel.ProjectName;
                projectModel.ChanName = projectModel.ChannelName;
                // A null or empty Precision leaves PointCount unchanged; for example "2" gives 2.
                if (! string.IsNullOrEmpty(projectModel.Precision))
                {
                    projectModel.PointCount = int.Parse(projectModel.Precision);
                }
                projectModel.ProjectType = projectModel.ResultType;
                projectModel.CalcExt = projectModel.IsCalc;
                projectModel.CalcFunc = projectModel.CalcFormula;
                projectModel.UnitExt = projectModel.Unit;
                this.Title = "修改项目";
                this.isAddOrEdit = false;
            }
            else
            {
                // A null argument means add mode, and the new project starts with a reference
                // range of 0.0 to 1.0.
                projectModel = new ExamineProject();
                projectModel.IsAdd = true;

                projectModel.RefLow = "0.0";
                projectModel.RefHigh = "1.0";
                this.Title = "新增项目";
                this.isAddOrEdit = true;
            }

            try
            {
                this.Loading?.Show();

                //结果类型
                this.ProjectTypeDatas = (await LisApiUtils.ResultTypeDatas())?.ToDictionary(k => (object)k.Key, v => (object)v.Value);


                //真假
                this.TrueFalseDatas = (await LisApiUtils.WdDictDatas(LisConstant.curProjectType))?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                //小数精度
                this.PointCountDatas = (await LisApiUtils.PointCountDatas())?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                // Assigned only after all three lookups succeed, so a failed lookup leaves the
                // previous ProjectModel in place.
                this.ProjectModel = projectModel;

            }
            catch (Exception ex)
            {

                this.Messager?.Warning(ex.Message);
            }
            finally
            {
                this.Loading?.Hide();
            }


        }

        #endregion


        #region 保存


        internal async void SaveProject()
        {
            try
            {

                this.Loading?.Show();


                // On failed validation the method returns early, and the finally block still hides
                // the loader.
                if (!this.ProjectModel.Validate())
                {
                    this.Messager?.Warning(this.ProjectModel.ErrorMessage);
                    return;
                }

                if (this.ProjectModel.ResultType == 0)
                {
                    // Only for ResultType 0. For example, RefMinValue 3.5, RefMaxValue 5.5 and
                    // Unit "mmol/L" give "3.5-5.5(mmol/L)".
                    this.ProjectModel.ValueRange = this.ProjectModel.RefMinValue + "-" + this.ProjectModel.RefMaxValue + "(" + this.ProjectModel.Unit + ")";
                }



                if (isAddOrEdit)
                {

                    var id = await ServiceRequestV2.Post(LisConstant.EXAM_PROJECT_ADD)
                                      .AddDataValues(this.ProjectModel)
                                      .RequestOne<string>("Id");

                    // The server's Id is stored so that AddSuccessAction receives the saved
                    // project.
                    this.ProjectModel.Id = id;

                    this.ProjectModel.IsUse = 1;

                    RenneZa.His.Common.WdWinUtils.Alert("项目保存成功");

                    AddSuccessAction?.Invoke(this.ProjectModel);


                    

                }
                else
                {



                    // The update passes extra flags to AddDataValues and discards the returned Id.
                    await ServiceRequestV2.Post(LisConstant.EXAM_PROJECT_UPDATE)
                                      .AddDataValues(this.ProjectModel, true, false)
                                      .RequestOne<string>("Id");


                    RenneZa.His.Common.WdWinUtils.Alert("项目修改成功");
                }

                // Reached only when the request succeeds; on any exception the dialog stays open
                // and shows the message.
                this.fragment.Close();




            }
            catch (Exception ex)
            {
                this.Messager?.Warning(ex.Message);

            }
            finally
            {
                this.Loading?.Hide();
            }



        }


        #endregion



    }
}
