/*
 * Drives a modal that binds scanned drug tracing codes to the current patient's prescriptions and
 * voids bindings. BeginLoading reads all tracing-code rows for LocalEnvironment.RegisterId and
 * groups them into distinct prescriptions. It then selects the first prescription and builds the
 * per-code aggregate list. The query and refresh commands rebuild that aggregate and the detail
 * grid for whichever prescription is selected. IsProcessItem decides throughout whether processed
 * rows, or unprocessed rows with a non-blank tracing code, are shown. The bind and void commands
 * check the scan code, selected drug and prescription, then pass a lambda to
 * SyncDispensedRefreshAction that returns an error message or string.Empty.
 */
namespace RenneZa.His.YaoFang.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using RenneZa.Common;
    using RenneZa.Common.Base;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Models.Model;
    using RenneZa.His.Models.View;

    /// <summary>
    /// YfSendDrugBindTracingModal
    /// </summary>
    public partial class YfSendDrugBindTracingModal : ModalViewModel
    {
        /// <summary>
        /// 点 击 查 询 
        /// </summary>
        public ICommand SelectCommand { get; set; }

        /// <summary>
        /// 处 方 详 细 选 择 后 刷 新 追 溯 码
        /// </summary>
        public ICommand RefrehshTracingCodeCommand { get; set; }

        /// <summary>
        /// 点 击 绑 定
        /// </summary>
        public ICommand BindCommand { get; set; }

        /// <summary>
        /// 点 击 作 废
        /// </summary>
        public ICommand ObsoleteCommand { get; set; }

        /// <summary>
        /// 扫描码
        /// </summary>
        private string scanCode;

        /// <summary>
        /// 扫描码
        /// </summary>
        public string ScanCode
        {
            get
            {
                return scanCode;
            }

            set
            {
                scanCode = value;
                // Notifies the view, so resetting this to string.Empty after a bind or void
                // reaches the bound control.
                RaisePropertyChanged(() => ScanCode);
            }
        }

        /// <summary>
        /// 待发药--追溯码(未处理,已处理)组合集合
        /// </summary>
        private List<dynamic> deliveryNotProcessed_HandleTracingCodes;

        /// <summary>
        /// 处方集合
        /// </summary>
        private List<dynamic> prescriptions;

        /// <summary>
        /// 处方集合
        /// </summary>
        public List<dynamic> Prescriptions
        {
            get
            {
                return prescriptions;
            }

            set
            {
                prescriptions = value;
                RaisePropertyChanged(() => Prescriptions);
            }
        }

        /// <summary>
        /// 选中的处方
        /// </summary>
        private dynamic selectPrescription;

        /// <summary>
        /// 选中的处方
        /// </summary>
        public dynamic SelectPrescription
        {
            get
            {
                return selectPrescription;
            }

            set
            {
                // Setting this does not reload the drug lists; RefrehshTracingCodeCommand or
                // SelectCommand must run afterwards for the new prescription to show.
                selectPrescription = value;
                RaisePropertyChanged(() => SelectPrescription);
            }
        }

        /// <summary>
        /// 绑定药品--追溯码(绑定百分比,总项)组合集合
        /// </summary>
        private List<dynamic> preBindDrugs_PercentTracingCode;

        /// <summary>
        /// 绑定药品--追溯码(绑定百分比,总项)组合集合
        /// </summary>
        public List<dynamic> PreBindDrugs_Percent_TracingCode
        {
            get
            {
                return preBindDrugs_PercentTracingCode;
            }

            set
            {
                preBindDrugs_PercentTracingCode = value;
                RaisePropertyChanged(() => PreBindDrugs_Percent_TracingCode);
            }
        }

        /// <summary>
        /// 选中药品的追溯码
        /// </summary>
        private string selectTracingCode;

        /// <summary>
        /// 选中药品的追溯码
        /// </summary>
        public string SelectTracingCode
        {
            get
            {
                return selectTracingCode;
            }

            set
            {
                // Changing this alone does not recompute the percentages; ReloadDrugTracingCode
                // reads it to decide which code shows its BindPercentage total.
                selectTracingCode = value;
                RaisePropertyChanged(() => SelectTracingCode);
            }
        }

        /// <summary>
        /// 已绑定药品--详细信息集合
        /// </summary>
        private List<dynamic> preBindDrugs_detailInfos;

        /// <summary>
        /// 已绑定药品--详细信息集合
        /// </summary>
        public List<dynamic> PreBindDrugs_DetailInfos
        {
            get
            {
                return preBindDrugs_detailInfos;
            }

            set
            {
                preBindDrugs_detailInfos = value;
                RaisePropertyChanged(() => PreBindDrugs_DetailInfos);
            }
        }

        /// <summary>
        /// 选中已绑定药品信息
        /// </summary>
        private dynamic selectPreBindDrugInfo;

        /// <summary>
        /// 选中已绑定药品信息
        /// </summary>
        public dynamic SelectPreBindDrugInfo
        {
            get
            {
                return selectPreBindDrugInfo;
            }

            set
            {
                selectPreBindDrugInfo = value;
                RaisePropertyChanged(() => SelectPreBindDrugInfo);
            }
        }

        /// <summary>
        /// 处理后项
        /// </summary>
        public bool IsProcessItem { get; set; }

        /// <summary>
        /// YfSendDrugBindTracingModal
        /// </summary>
        public YfSendDrugBindTracingModal()
        {
            InitScanLists();
            #region 刷 新 追 溯 码

            // RefrehshTracingCodeCommand and SelectCommand run the same two steps, so both need
            // SelectPrescription set before they execute.
            this.RefrehshTracingCodeCommand = new DelegateCommand(RefrehshTracingCode);

            #endregion

            #region 查 询

            this.SelectCommand = new DelegateCommand(Select);

            #endregion

            #region 绑 定

            this.BindCommand = new DelegateCommand(() =>
            {
                // The three checks run in order and stop at the first failure, speaking and
                // showing its message; nothing is queried until all of them pass.
                if (string.IsNullOrWhiteSpace(this.ScanCode))
                {
                    this.SpeechTextAndErrorInDialog("请 扫 码");

                    return;
                }

                if (this.SelectPreBindDrugInfo == null)
                {
                    this.SpeechTextAndErrorInDialog("请 选 择 药 品");

                    return;
                }

                if (this.SelectPrescription == null)
                {
                    this.SpeechTextAndErrorInDialog("请 选 择 处 方");

                    return;
                }

                // The lambda returns an error message, or string.Empty once the binding has been
                // stored locally.
                this.SyncDispensedRefreshAction(() =>
                {
                    // The selected drug's tracing code and trimmed item code must occur in the
                    // register-wide grouping built by ReLoadPrescriptions; that list is rebuilt
                    // only there, so it reflects the rows as of the last load.
                    if (!this.deliveryNotProcessed_HandleTracingCodes.Any(wh => wh.TracingCode == this.SelectPreBindDrugInfo.TracingCode
                        && wh.ItemCode.Trim() == this.SelectPreBindDrugInfo.ItemCode.Trim()))
                    {
                        return "该 药 品 不 在 此 处 方 下 ! ";
                    }

                    // Only the first row carrying the scanned code is used; the query filters by
                    // tracing code alone, so item, register and prescription are checked
                    // afterwards.
                    YfZyTracingCode yfDrug = ldDb.Ado.SqlQuery<YfZyTracingCode>(
                        $@"select * from {YfZyTracingCode.TableName} 
                                                                        where {UiDb.MetaDatas.YfZyTracingCode.TracingCode} = @{UiDb.MetaDatas.YfZyTracingCode.TracingCode}",
                        new
                        {
                            TracingCode = this.ScanCode,
                        })
                        .FirstOrDefault();

                    if (!yfDrug.IsNotNull())
                    {
                        return "未 查 到 该 追 溯 码";
                    }

                    // Item codes are compared untrimmed here, unlike the trimmed comparison above,
                    // so trailing spaces on either side make them differ.
                    if (yfDrug.ItemCode != this.SelectPreBindDrugInfo.ItemCode)
                    {
                        return "输 入 药 品 与 选 择 药 品 不 符";
                    }

                    // A code recorded for another register or prescription is refused before any
                    // remote call is made.
                    if (yfDrug.RegisterId != this.SelectPrescription.RegisterId || yfDrug.PrescriptNo != this.SelectPrescription.PrescriptNo)
                    {
                        return "追 溯 码 与 处 方 号 不 符";
                    }

                    // The binding is registered remotely first, keyed by the row Id, the current
                    // user and the workstation; the local row is changed only after the call
                    // reports success, so a failure leaves it untouched.
                    var r = new PublicClinicsClient()
                        .BoundServerInfo(new ADO.UI.BoundServerIfEntity()
                        {
                            BoundNumber = yfDrug.Id,
                            BoundOperator = LocalEnvironment.CurrentUser.UserId.Value,
                            YfDbYaoJian = LocalEnvironment.CurrentWorkStation.YfDbYaoJian,
                            YfUserCode = LocalEnvironment.CurrentWorkStation.YfRegionCode,
                            RegisterId = yfDrug.RegisterId,
                            PrescriptNo = yfDrug.PrescriptNo,
                            ItemCode = yfDrug.ItemCode,
                            ItemName = yfDrug.ItemName,
                        });

                    if (!r.Status.IsSuccess())
                    {
                        return $"绑 定 失 败==>[{r.Fail.FailReason}]";
                    }

                    // Marking the row processed removes it from later loads with IsProcessItem
                    // false and adds it to the processed view.
                    yfDrug.IsProcessed = true;
                    yfDrug.IsUpdate = true;
                    yfDrug.UpdaterId = LocalEnvironment.CurrentUser.UserId;
                    yfDrug.SendUserCode = LocalEnvironment.CurrentUser.UserCode;
                    yfDrug.SendUserName = LocalEnvironment.CurrentUser.UserName;

                    // Only the listed columns are written; BoundTime and the ward, department,
                    // assign and pound-operator columns are not assigned here, so they go back
                    // with the values the query read.
                    yfDrug.Update(setColumns: (col, rec) =>
                    {
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.IsProcessed);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.IsUpdate);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.BoundTime);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.WardCode);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.WardName);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.DeptCode);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.DeptName);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.AssignUserCode);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.AssignUserName);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.DrugPoundOperator);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.DeliveryPoundOperator);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.UpdaterId);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.UpdateTime);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.SendUserCode);
                        col.Add(UiDb.MetaDatas.YfZyTracingCode.SendUserName);
                    }); 

                    return string.Empty;
                });

                // Runs once SyncDispensedRefreshAction returns, whatever message the lambda
                // produced, so after a failure the code has to be scanned again.
                this.ScanCode = string.Empty;
                this.CleanMessage();
            });

            #endregion

            #region 作 废

            this.ObsoleteCommand = new DelegateCommand(() =>
            {
                // Same gate as binding; the scan code must be present even though the lookup below
                // uses the selected drug's tracing code instead of it.
                if (string.IsNullOrWhiteSpace(this.ScanCode))
                {
                    this.SpeechTextAndErrorInDialog("请 扫 码");

                    return;
                }

                if (this.SelectPreBindDrugInfo == null)
                {
                    this.SpeechTextAndErrorInDialog("请 选 择 药 品");

                    return;
                }

                if (this.SelectPrescription == null)
                {
                    this.SpeechTextAndErrorInDialog("请 选 择 处 方");

                    return;
                }

                this.SyncDispensedRefreshAction(() =>
                {
                    // Voiding is offered only when the selected drug's code and item are not found
                    // in the register-wide grouping; otherwise the message at the end is returned.
                    if (!this.deliveryNotProcessed_HandleTracingCodes.Any(wh => wh.TracingCode == this.SelectPreBindDrugInfo.TracingCode
                        && wh.ItemCode.Trim() == this.SelectPreBindDrugInfo.ItemCode.Trim()))
                    {
                        // On confirmation, the row matching the selected drug's tracing code and
                        // the selected prescription number has IsUpdate cleared, and IsProcessed
                        // is left as it is; cancel does nothing.
                        this.SpeechText("该药品绑定项目,确认是否作废?", "通知").IsConfirm(() =>
                        {
                            YfZyTracingCode record = ldDb.Ado.SqlQuery<YfZyTracingCode>($@"select * from {YfZyTracingCode.TableName}
                                                                                                                                               where {UiDb.MetaDatas.YfZyTracingCode.TracingCode} = @{UiDb.MetaDatas.YfZyTracingCode.TracingCode}
                                                                                                                                               and {UiDb.MetaDatas.YfZyTracingCode.PrescriptNo} = @{UiDb.MetaDatas.YfZyTracingCode.PrescriptNo} 
                                                                                                                                               ",
                                new
                                {
                                    TracingCode = this.SelectPreBindDrugInfo.TracingCode,
                                    PrescriptNo = this.SelectPrescription.PrescriptNo,
                                }).FirstOrDefault();

                            // If no row matches, nothing is written, but the scan code and message
                            // are still cleared.
                            if (record.IsNotNull())
                            {
                                record.IsUpdate = false;
                                record.Update(setColumns: (col, rec) =>
                                {
                                    col.Add(UiDb.MetaDatas.YfZyTracingCode.IsUpdate);
                                });
                            }

                            this.ScanCode = string.Empty;
                            this.CleanMessage();
                        }).IsCancel(() => { });

                        // The lambda returns string.Empty on this path whatever the confirmation
                        // result.
                        return string.Empty;
                    }

                    return "该 药 品 已 完 成 处 理 , 亲 禁 止 操 作 !";
                });
            });

            #endregion
        }

        /// <summary>
        /// 开始加载
        /// </summary>
        public void BeginLoading()
        {
            #region 处 方

            // Prescriptions must be loaded first because ReloadDrugTracingCode reads
            // SelectPrescription.PrescriptNo.
            this.ReLoadPrescriptions();

            // With no matching rows, Prescriptions is empty, nothing is selected and the drug list
            // keeps its previous value; the detail grid is bound only by the query and refresh
            // commands, not here.
            if (this.Prescriptions?.Count > 0)
            {
                this.SelectPrescription = this.Prescriptions.FirstOrDefault();

                this.ReloadDrugTracingCode();
            }

            #endregion
        }

        /// <summary>
        /// 复 位 处 方
        /// </summary>
        private void ReLoadPrescriptions()
        {
            // Reads every tracing-code row for the current register; RegisterId comes from
            // LocalEnvironment, not from a selected prescription.
            List<YfTracingCode> records = ldDb.Ado.SqlQuery<YfTracingCode>(
                $@"select * from {YfZyTracingCode.TableName} 
                                                                where {UiDb.MetaDatas.YfZyTracingCode.RegisterId} = @{UiDb.MetaDatas.YfZyTracingCode.RegisterId}",
                new
                {
                    RegisterId = LocalEnvironment.RegisterId,
                });

            List<YfTracingCode> prescriptions;

            // The processed view keeps rows with IsProcessed set. The unprocessed view keeps
            // unprocessed rows with a non-blank code and a TracingType other than 1. The processed
            // branch does not filter on TracingType.
            if (this.IsProcessItem)
            {
                //已处理
                prescriptions = records.Where(wh => wh.IsProcessed).ToList();
            }
            else
            {
                //未处理
                prescriptions = records.Where(wh => !wh.IsProcessed && !string.IsNullOrWhiteSpace(wh.TracingCode))
                    .Where(wh => wh.TracingType != 1)
                    .ToList();
            }

            // Built from all rows before the IsProcessItem filter, with one entry per ItemCode and
            // TracingCode pair and its row count; the bind and void commands test membership in
            // it. Example: rows (X, T1), (X, T1), (Y, T2) give (X, T1, 2) and (Y, T2, 1).
            this.deliveryNotProcessed_HandleTracingCodes = records.GroupBy(wh => new { wh.ItemCode, wh.TracingCode })
                .Select(groups => new { groups.Key.ItemCode, groups.Key.TracingCode, Count = groups.Count() })
                .ToList<dynamic>();

            // One entry per RegisterId and PrescriptNo pair, in first-seen order, as anonymous
            // objects that the commands read through dynamic.
            this.Prescriptions = prescriptions.GroupBy(wh => new { wh.RegisterId, wh.PrescriptNo })
                .Select(groups => new { groups.Key.RegisterId, groups.Key.PrescriptNo })
                .ToList<dynamic>();
        }

        /// <summary>
        /// 复 位 药 品
        /// </summary>
        private void ReloadDrugTracingCode()
        {
            // Same query as BindGrid; both dereference SelectPrescription, so it must be non-null.
            List<YfTracingCode> records = ldDb.Ado.SqlQuery<YfTracingCode>(
                $@"select * from {YfZyTracingCode.TableName} 
                                                                where {UiDb.MetaDatas.YfZyTracingCode.RegisterId} = @{UiDb.MetaDatas.YfZyTracingCode.RegisterId}
                                                                and {UiDb.MetaDatas.YfZyTracingCode.PrescriptNo} = @{UiDb.MetaDatas.YfZyTracingCode.PrescriptNo}",
                new
                {
                    RegisterId = LocalEnvironment.RegisterId,
                    PrescriptNo = this.SelectPrescription.PrescriptNo,
                });

            if (this.IsProcessItem)
            {
                //已处理
                records = records.Where(wh => wh.IsProcessed).ToList();
            }
            else
            {
                //未处理
                records = records.Where(wh => !wh.IsProcessed && !string.IsNullOrWhiteSpace(wh.TracingCode)).ToList();
            }

            // Applies the type and blank-code filter to both views, so processed rows with
            // TracingType 1 are dropped here even though ReLoadPrescriptions kept them.
            records = records.Where(wh => wh.TracingType != 1 && !string.IsNullOrWhiteSpace(wh.TracingCode)).ToList();

            // One item per tracing code, with ItemCode taken from the first row that has that
            // code. For the code equal to SelectTracingCode, Sum and Percent are both the total
            // BindPercentage of its rows. For every other code, Sum is the row count and Percent
            // is 0. Example: with code A selected and rows of 0.5 and 0.3, and code B with two
            // rows, A gives Sum 0.8 and Percent 0.8, and B gives Sum 2 and Percent 0.
            this.PreBindDrugs_Percent_TracingCode = records.GroupBy(wh => new { wh.TracingCode }).Select(groups => new { groups.Key.TracingCode, Sum = groups.Count() })
                .Select(wh =>
                {
                    return new
                    {
                        Drug = new
                        {
                            ItemCode = records.Find(f => f.TracingCode == wh.TracingCode).ItemCode,
                            wh.TracingCode,
                            Sum = wh.TracingCode == this.SelectTracingCode ? records.Where(w => w.TracingCode == this.SelectTracingCode).Sum(s => s.BindPercentage) : wh.Sum,
                        },
                        Percent = (wh.TracingCode == this.SelectTracingCode) ? records.Where(w => w.TracingCode == this.SelectTracingCode).Sum(s => s.BindPercentage) : 0d,
                    };
                })
                .ToList<dynamic>();
        }

        /// <summary>
        /// 刷 新 追 溯 码
        /// </summary>
        private void RefrehshTracingCode()
        {
            // Aggregates are rebuilt before the grid, both from fresh queries, so a prescription
            // change shows in both; the prescription list itself is not reloaded.
            this.ReloadDrugTracingCode();
            this.BindGrid();
        }

        /// <summary>
        /// 查 询
        /// </summary>
        private void Select()
        {
            // Performs the same steps as RefrehshTracingCode.
            this.ReloadDrugTracingCode();
            this.BindGrid();
        }

        /// <summary>
        /// 绑 定 grid 信 息
        /// </summary>
        private void BindGrid()
        {
            // Re-queries instead of reusing the rows read by ReloadDrugTracingCode, so each
            // refresh runs two queries against the table.
            List<YfTracingCode> records = ldDb.Ado.SqlQuery<YfTracingCode>(
                $@"select * from {YfZyTracingCode.TableName} 
                                                             where {UiDb.MetaDatas.YfZyTracingCode.RegisterId} = @{UiDb.MetaDatas.YfZyTracingCode.RegisterId}
                                                             and {UiDb.MetaDatas.YfZyTracingCode.PrescriptNo} = @{UiDb.MetaDatas.YfZyTracingCode.PrescriptNo}",
                new
                {
                    RegisterId = LocalEnvironment.RegisterId,
                    PrescriptNo = this.SelectPrescription.PrescriptNo,
                });

            if (this.IsProcessItem)
            {
                //已处理
                records = records.Where(wh => wh.IsProcessed).ToList();
            }
            else
            {
                //未处理
                records = records.Where(wh => !wh.IsProcessed && !string.IsNullOrWhiteSpace(wh.TracingCode)).ToList();
            }

            // Uses the same type and blank-code filter as the aggregate list; rows are grouped by
            // patient, item and tracing code, and Count gives the number of rows in each group.
            this.PreBindDrugs_DetailInfos = records.Where(wh => wh.TracingType != 1 && !string.IsNullOrWhiteSpace(wh.TracingCode))
                .GroupBy(wh => new { wh.PatientName, wh.ItemCode, wh.ItemName, wh.TracingCode })
                .Select(groups => new { groups.Key.PatientName, groups.Key.ItemCode, groups.Key.ItemName, groups.Key.TracingCode, Count = groups.Count() })
                .ToList<dynamic>();
        }
    }
}
