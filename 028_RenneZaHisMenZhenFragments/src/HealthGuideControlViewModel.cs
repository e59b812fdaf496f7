/*
 * Builds a checklist of health-guidance items for a selected patient and saves the checked items
 * back to a service. InitData loads the dictionary entries into a template list with nothing
 * checked. LoadHealthGuideRec then stores the patient, copies that template into HealthGuidList
 * and checks the items whose codes the service returns for the patient's Date. InitData must run
 * first, since LoadHealthGuideRec reads HealthGuidListInit. The save command needs a stored
 * patient and sends the checked codes for the same Date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client;
namespace RenneZa.His.MenZhen.Fragments
{
    public  class HealthGuideControlViewModel : ListViewModel<object >
    {
        /// <summary>
        /// Supplies the Messager used for every warning, success and error message, so it must be
        /// set before any command runs.
        /// </summary>
        public Fragment Fragment;

        /// <summary>
        /// Unchecked template list, rebuilt only by InitData and copied for each patient.
        /// </summary>
        public List<object> HealthGuidListInit
        {
            get => GetValue<List<object>>();
            set => SetValue(value);
        }

        public List<object> HealthGuidList
        {
            get => GetValue<List<object>>();
            set => SetValue(value);
        }

        public bool IsPreview
        {
            get => GetBool();
            set => SetValue(value);
        }

        internal void InitData()
        {
            List<CachedBaseDict> dicts = HisLocalCacheUtil.LoadBaseDict("健康指导");

            // Each dictionary entry becomes an expando with Code taken from Id, Name, and Checked
            // set to false.
            HealthGuidListInit = new List<object>(dicts.Select(d =>
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                p.Code = d.Id;
                p.Name = d.Name;
                p.Checked = false;
                return p;
            }));
        }

        public ICommand CommandSaveHG => new ActionCommand(async (param) =>
        {
            if (patientInfo == null)
            {
                Fragment.Messager.Warning("请选择患者");
                return;
            }

            // Collects the Code of each checked item. A null HealthGuidList gives a null list,
            // which is reported the same way as an empty selection.
            List<object> list = HealthGuidList?.FindAll(p => ((dynamic)p).Checked)?.Select(x => ((dynamic)x).Code).ToList<object>();
            if (list == null || list.Count == 0)
            {
                Fragment.Messager.Warning("请选择健康指导项目！");
                return;
            }

                try
                {

                    Loading?.Show();
                    // The codes are joined with "|", so checked codes 3 and 7 are sent as "3|7",
                    // matching the format LoadHealthGuideRec splits.
                    var obj = await ServiceRequestV2.Post("api/ApiHealthGuid/GrnerateHealthGuid").Json()
                        .Add("Date", patientInfo.Date)
                        .Add("GuidList", string.Join("|", list))
                        .RequestAsync();
                    if (obj.Status)
                    {
                        Fragment.Messager.Success("保存成功");
                    }
                    else
                    { 
                        // A failed status is rethrown so the catch below shows the service
                        // message, and finally still hides the loading indicator.
                        throw new Exception(obj.Message);
                    }
                }
                catch (Exception ex)
                {

                    Fragment.Messager.Error( ex.Message);
                }
                finally
                {
                    Loading?.Hide();
                }
        });

        public ICommand CommandAll => new ActionCommand(async (param) =>
        {
            try
            {
                HealthGuidList?.ForEach(p => ((dynamic)p).Checked = true);
            }
            catch (Exception ex)
            {
                Fragment.Messager.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        public ICommand CommandAllCancel => new ActionCommand(async (param) =>
        {
            try
            {
                HealthGuidList?.ForEach(p => ((dynamic)p).Checked = false);
            }
            catch (Exception ex)
            {
                Fragment.Messager.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        /// <summary>
        /// Set only by LoadHealthGuideRec. The save command reads its Date.
        /// </summary>
        dynamic patientInfo;
        internal async void LoadHealthGuideRec(object patientInfo)
        {
            // A null argument leaves the previously stored patient and list unchanged.
            if (patientInfo == null) return;
            this.patientInfo = patientInfo;

            try
            { 
                var r = await ServiceRequestV2.Get("api/ApiHealthGuid/GetHealthGuidList")
                    .Arg("Date", this.patientInfo.Date)
                    .RequestAsync();

                // Fresh copies are made so that checking items for one patient never changes the
                // shared template.
                HealthGuidList = new List<object>(HealthGuidListInit.Select(d =>
                {
                    dynamic s = d;
                    dynamic p = new System.Dynamic.ExpandoObject();
                    p.Code = s.Code;
                    p.Name = s.Name;
                    p.Checked = s.Checked;
                    return p;
                }));

                // With no data returned, every item stays unchecked as copied from the template.
                if (r?.Data != null && !string.IsNullOrEmpty(r?.Data?.ToString()))
                {
                    var xArr = r?.Data?.ToString().Split('|');
                    if (xArr?.Length > 0)
                    {
                        List<string> list = new List<string>(xArr);
                        //预加载系统已经选中的项
                        HealthGuidList.ForEach((item) =>
                        {
                            ((dynamic)item).Checked = list.Contains(((dynamic)item).Code);
                        });
                    }
                }
            }
            catch (Exception e)
            {

                // Errors here include a null HealthGuidListInit when InitData has not run.
                Fragment.Messager.Error(e.Message);
            }
        }
    }
}
