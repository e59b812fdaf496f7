/*
 * Loads one page of patients into the side tree and, when a patient node is opened, fills it with
 * that patient's document folders and fixed entries. LoadData(index, advanced) asks ListPatient
 * for a page and rebuilds PatientList and TreePatientList from it. Each patient node starts with a
 * single placeholder child and points back to this view model as its DetailLoader. LoadNodeDetail
 * then sends the node to LoadData(PatientNode), which replaces that placeholder. The node fill
 * also appends one entry per item in NursingRecConfis, a list that LoadRecConfig fills beforehand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common.Util;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// 患者管理页面 - ViewModel
    /// </summary>
    public partial class HuanZheMgrVM : ListViewModel<object>, ILoadNodeDetail
    {
        /// <summary>
        /// Runs as async void, so callers cannot await it and every failure is reported through
        /// ShowErrorMsg. On success NursingRecConfis is always a list, never null, because the node
        /// fill loops over it.
        /// </summary>
        private async void LoadRecConfig()
        {
            try
            {
                List<PatientNursingRecConf> findAll = await PatientNursingRecConfApi.List(His.Common.His.his.HospitalCode);
                // Keeps only configs whose Conf has at least one element. A null Conf makes the
                // comparison false, so it is dropped too. For example, three configs with Conf
                // null, empty and two items leave one.
                findAll = findAll?.FindAll((PatientNursingRecConf o) => o.Conf?.Length > 0);
                // A null result from the API makes Count null, and the comparison is then false,
                // so that case also ends in the empty list.
                if (findAll?.Count > 0)
                {
                    NursingRecConfis = findAll;
                }
                else
                {
                    NursingRecConfis = new List<PatientNursingRecConf>();
                }
            }
            catch (Exception ex)
            {
                // On failure NursingRecConfis keeps whatever value it had before.
                ShowErrorMsg("加载护理记录目录失败!" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// WEB加载数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="advanced"></param>
        /// <returns></returns>
        protected virtual async Task<Paged<PatientModel>> ListPatient(int index, HuanZheAdvancedSearchVM advanced)
        {
            // Turns the advanced criteria into query data and requests page `index` of PageSize
            // rows. Being virtual, a subclass can supply patients from another source.
            return await PatientInfoApi.List(BuildQueryData(advanced), PageSize, index);
        }

        /// <summary>
        /// 查询 患者基本信息
        /// </summary>
        /// <returns></returns>
        public async void LoadData(int index = 0, HuanZheAdvancedSearchVM advanced = null)
        {
            // Calls made before the view is loaded are ignored without a message.
            if (!Loaded)
            {
                return;
            }
            // A zero DoctorId stops the load with a warning before any request is sent.
            if (His.Common.His.his.DoctorId == 0L)
            {
                Message = "请先在 ~系统管理~ 客户端的 ~用户管理~ 中 设置相应人员为当前登录人员代表的医生";
                MessageLevel = IconType.Warning;
                return;
            }
            string DEBUG_INFO = "";
            try
            {
                // The wait text is shown only when the list is empty, so a refresh keeps current
                // rows visible without the overlay.
                WaitMessage = Items.Count == 0 ? "正在加载 医生与患者关系数据报 ..." : null;
                DateTime before_dt = DateTime.Now;
                // The three Domain map initialisers run on every load, ahead of the page request.
                Domain.DoctorMapInit();
                Domain.RuYuanStatusMapInit();
                Domain.PatientCostTypeMapInit();
                // PageIndex and PageTotal change only after the request succeeds, so a failed
                // request leaves the previous paging state.
                Paged<PatientModel> pagedResult = await ListPatient(index, advanced);
                PageIndex = index;
                PageTotal = pagedResult.Total;
                // Each step's elapsed milliseconds are appended to DEBUG_INFO and shown in the
                // final info message.
                DEBUG_INFO += $"\n::::步骤A -> 耗时: {(DateTime.Now - before_dt).TotalMilliseconds} ms";
                before_dt = DateTime.Now;
                // Both lists are cleared before rebuilding, while PatientModels keeps the raw page
                // of models.
                PatientList.Clear();
                TreePatientList.Clear();
                PatientModels = pagedResult.DataList;
                // The first row is the shared header node _DefaultNode[0]. Its title shows
                // PageTotal, the total across all pages. For example, with a total of 57 and
                // IsTodayIn set, it reads "今日入院(57)". IsTodayIn wins over IsTodayDischarged.
                PatientList.Add(_DefaultNode[0]);
                PatientList[0].Title = $"数据({PageTotal})";
                if (IsTodayIn)
                {
                    PatientList[0].Title = $"今日入院({PageTotal})";
                }
                else if (IsTodayDischarged)
                {
                    PatientList[0].Title = $"今日出院({PageTotal})";
                }
                foreach (PatientModel model in pagedResult.DataList)
                {
                    // The placeholder child makes the node expandable. Setting DetailLoader to
                    // this makes expansion call back into LoadNodeDetail, which swaps the
                    // placeholder for real folders.
                    PatientNode patientNode = new PatientNode(model, TitleFormat, Mode);
                    patientNode.DetailLoader = this;
                    patientNode.Children = new ObservableCollection<DocTypeNode>
                    {
                        new DocTypeNode
                        {
                            Title = "加载中..."
                        }
                    };
                    PatientList.Add(patientNode);
                }
                DEBUG_INFO += $"\n::::步骤B -> 耗时: {(DateTime.Now - before_dt).TotalMilliseconds} ms";
                before_dt = DateTime.Now;
                // Every node, the header included, is wrapped in its own one-item collection for
                // the tree binding.
                foreach (BaseNode info2 in PatientList)
                {
                    TreePatientList.Add(new ObservableCollection<BaseNode> { info2 });
                }
                DEBUG_INFO += $"\n::::步骤C -> 耗时: {(DateTime.Now - before_dt).TotalMilliseconds} ms";
                before_dt = DateTime.Now;
                // The page size is saved under PATIENT_MGR_LIST_SIZE only after a successful load.
                HisConfiguration.SetConfig(PATIENT_MGR_LIST_SIZE, PageSize);
                // The count reported here is the rows on this page, not PageTotal.
                ShowErrorMsg("数据请求共[" + pagedResult.DataList.Count + "]条" + DEBUG_INFO, IconType.Info);
            }
            catch (Exception ex)
            {
                // A failure in any step lands here, and the finally block clears the wait text on
                // both paths.
                Message = ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 节点展开时 加载详情
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        public async Task<bool> LoadData(PatientNode patient)
        {
            // Directories and documents are fetched before patient.Children is cleared. If either
            // request throws, the placeholder stays and the method returns false.
            try
            {
                // With the "我书写的转科患者" filter, the current user's id is passed as a string so that
                // only that user's documents are returned.
                List<CaseType> caseTypes = await CaseTypeApi.List(patient.Info.HospCode, patient.Info.Id);
                List<CaseInfo> allMyDocList = null;
                if (PatientFilterType == PatientType.我书写的转科患者)
                {
                    string hospCode = patient.Info.HospCode;
                    long id = patient.Info.Id;
                    long userId = His.Common.His.his.UserId;
                    allMyDocList = await CaseInfoApi.List(hospCode, id, userId.ToString());
                }
                else
                {
                    allMyDocList = await CaseInfoApi.List(patient.Info.HospCode, patient.Info.Id);
                }

                // 取得所有与我相关的结构文档列表
                List<CaseInfo> allMyXdDocList = allMyDocList?.FindAll((CaseInfo o) => o.IsXd);
                // Documents are split by IsXd. Structured ones go under their directory folders,
                // and the rest are candidates for the "治疗单" folder.
                List<CaseInfo> allMyFreeCaseInfo = allMyDocList?.FindAll((CaseInfo o) => !o.IsXd);

                // 绑定患者对应的治疗单信息
                DocTypeNode info = new DocTypeNode
                {
                    Title = "治疗单",
                    IconType = "MDocP"
                };
                // Only free documents whose CreateUserId equals the current UserId are placed
                // under "治疗单".
                if (allMyFreeCaseInfo?.Count > 0)
                {
                    foreach (CaseInfo item in allMyFreeCaseInfo)
                    {
                        if (His.Common.His.his.UserId == item.CreateUserId)
                        {
                            info.Children.Add(new BingLiDocNode(item, patient, info, "MDocP"));
                        }
                    }
                }

                // Clearing here removes the "加载中..." placeholder.
                patient.Children.Clear();
                // 绑定患者对应的文档信息
                if (caseTypes?.Count > 0)
                {
                    // Every folder and fixed entry below is added only inside this branch. With
                    // null or zero directories the patient ends up with no children, yet the
                    // method still returns true.
                    foreach (CaseType dir in caseTypes)
                    {
                        DocTypeNode docType = new DocTypeNode(dir, patient);

                        // 绑定文件夹下的文档
                        if (allMyXdDocList != null)
                        {
                            foreach (CaseInfo doc in allMyXdDocList)
                            {
                                // Documents are matched to folders by DirId. A document whose
                                // DirId matches no returned directory appears in no folder.
                                if (doc.DirId == dir.DirId)
                                {
                                    BingLiDocNode docNode = new BingLiDocNode(doc, patient, docType, "BlankD");
                                    docType.Children.Add(docNode);
                                }
                            }
                        }

                        // 绑定文件夹下的 新建结构文书入口
                        if (docType.Children.Count > 0 && dir.IsXd)
                        {
                            // The "新建表格" entry is added only when the folder already holds
                            // documents and its directory IsXd. Inserting at index 0 puts it
                            // first.
                            BingLiDocNode newXdEntry = new BingLiDocNode
                            {
                                Title = "新建表格",
                                DocType = "SQLD",
                                Parent = docType,
                                Patient = patient
                            };
                            // The PowerMap expression under "BlankD" embeds the patient's
                            // ZrDoctorId, ZzDoctorId, KzrDoctorId and ZyDoctorId values, in that
                            // order.
                            newXdEntry.PowerMap["BlankD"] = $"ZRDID #= '{patient.Info.ZrDoctorId}' || ZZDID #= '{patient.Info.ZzDoctorId}' || KZRDID #= '{patient.Info.KzrDoctorId}' || ZYDID #= '{patient.Info.ZyDoctorId}'";
                            docType.Children.Insert(0, newXdEntry);
                        }
                        patient.Children.Add(docType);
                    }

                    // "治疗单" comes after all directory folders and only if it received at least one
                    // document.
                    if (info.Children.Count > 0)
                    {
                        patient.Children.Add(info);
                    }
                    patient.Children.Add(new DocTypeNode
                    {
                        Title = "医嘱",
                        IconType = "MedicalAdviceM",
                        Parent = patient,
                        Patient = patient
                    });
                    // CanEditHuLi gates optional entries by key. A null key controls "医嘱执行" and
                    // "long_win" controls the one-time execution entry.
                    if (CanEditHuLi(patient.Info, null))
                    {
                        DocTypeNode info2 = new DocTypeNode
                        {
                            Title = "医嘱执行",
                            IconType = "MedicalAdviceExec",
                            Parent = patient,
                            Patient = patient
                        };
                        patient.Children.Add(info2);
                    }
                    if (CanEditHuLi(patient.Info, "long_win"))
                    {
                        patient.Children.Add(new DocTypeNode
                        {
                            Title = "一次性医嘱执行",
                            IconType = "MedicalAdviceExecOnc",
                            Parent = patient,
                            Patient = patient
                        });
                    }
                    patient.Children.Add(new DocTypeNode
                    {
                        Title = "问诊",
                        IconType = "Inquiry",
                        Parent = patient,
                        Patient = patient
                    });
                    patient.Children.Add(new DocTypeNode
                    {
                        Title = "护理评估单",
                        IconType = "NursingAssessment",
                        Parent = patient,
                        Patient = patient
                    });
                    // The transfusion entries appear if either key allows editing. The newborn
                    // transfusion record additionally needs IsSydeLiaWomanChild.
                    if (CanEditHuLi(patient.Info, "blood_item") || CanEditHuLi(patient.Info, "BLOOD_OPERATE_RECORD"))
                    {
                        patient.Children.Add(new DocTypeNode
                        {
                            Title = "输血单(WEB)",
                            IconType = "BloodTransfusionRecord",
                            Parent = patient,
                            Patient = patient
                        });
                        patient.Children.Add(new DocTypeNode
                        {
                            Title = "输血单(客户端)",
                            IconType = "BloodA",
                            Parent = patient,
                            Patient = patient
                        });
                        patient.Children.Add(new DocTypeNode
                        {
                            Title = "输血巡视",
                            IconType = "BloodB",
                            Parent = patient,
                            Patient = patient
                        });
                        patient.Children.Add(new DocTypeNode
                        {
                            Title = "输血护理记录",
                            IconType = "BloodC",
                            Parent = patient,
                            Patient = patient
                        });
                        if (His.Common.His.his.IsSydeLiaWomanChild)
                        {
                            patient.Children.Add(new DocTypeNode
                            {
                                Title = "新生儿输血护理记录",
                                IconType = "BloodD",
                                Parent = patient,
                                Patient = patient
                            });
                        }
                    }
                    patient.Children.Add(new DocTypeNode
                    {
                        Title = "体温单",
                        IconType = "Thermometer",
                        Parent = patient,
                        Patient = patient
                    });
                    // Calling Equals on the literal means a null ChuYuanType simply gives false,
                    // and the discharge assessment is left out.
                    if ("住院".Equals(patient.Info.ChuYuanType))
                    {
                        patient.Children.Add(new DocTypeNode
                        {
                            Title = "出院评估",
                            IconType = "DisHospitalAssess",
                            Parent = patient,
                            Patient = patient
                        });
                    }
                    // Adds one nursing-record entry per config, in list order, with the config
                    // kept in Tag for later use.
                    foreach (PatientNursingRecConf dir2 in NursingRecConfis)
                    {
                        DocTypeNode info3 = new DocTypeNode
                        {
                            Title = dir2.Name,
                            IconType = "NursingRec",
                            Parent = patient,
                            Patient = patient,
                            Tag = dir2
                        };
                        patient.Children.Add(info3);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // A failure is shown as a warning and false is returned to the loader.
                Message = "加载患者的数据错误！" + ex.Message;
                MessageLevel = IconType.Warning;
                return false;
            }
        }

        /// <summary>
        /// 侧边栏 点击节点时 显示详情
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public async Task<bool> LoadNodeDetail(BaseNode node)
        {
            // Only patient nodes load details. Any other node returns false without a request.
            if (node is PatientNode)
            {
                return await LoadData((PatientNode)node);
            }
            return false;
        }
    }
}
