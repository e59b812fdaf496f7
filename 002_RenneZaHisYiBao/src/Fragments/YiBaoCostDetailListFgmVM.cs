/*
 * Backs a modal dialog that lists cost detail rows held as dynamic objects, filters them by a set
 * of check flags, exports the visible rows to CSV and can hand itself to a caller's callback. Show
 * fills the model and opens the dialog; Init builds one grid column per entry in Fields and
 * produces the first view. Every flag setter except the refund one reruns ShowData, which rebuilds
 * ShowDataList from DataList through BuildFilterData. Export reuses the same filter, so the CSV
 * follows the current on-screen filters plus one refund rule.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using System.Windows.Forms;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保明细上传或导入上传
    /// </summary>
    public class YiBaoCostDetailListFgmVM : ModalViewModel
    {
        /// <summary>
        /// 列表数据
        /// </summary>
        public List<dynamic> DataList
        {
            // Full unfiltered row set; BuildFilterData reads it and ShowDataList holds the
            // filtered result.
            get { return (List<dynamic>)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 单击选中的项目
        /// </summary>
        public dynamic SelectedDataItem
        {
            get { return this.GetValue(); }
            set { this.SetValue(value, nameof(SelectedDataItem)); }
        }

        /// <summary>
        /// 导出命令
        /// </summary>
        public ICommand ExportCommand
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 备注文本
        /// </summary>
        public string NoteText
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 是否排除模式，默认包含模式
        /// </summary>
        public bool IsExclude
        {
            get { return this.GetBool(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 排除字段
        /// </summary>
        public List<string> ExcludeFields { get; set; }

        /// <summary>
        /// 字段
        /// </summary>
        public List<string> Fields { get; set; }

        /// <summary>
        /// 患者姓名
        /// </summary>
        public string PatientName { get; set; }

        /// <summary>
        /// 显示在列表中的数据
        /// </summary>
        public List<dynamic> ShowDataList
        {
            // Replaced as a whole list by ShowData on every filter change rather than edited in
            // place.
            get { return (List<dynamic>)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 仅显示明细不等
        /// </summary>
        public bool IsShowNotEquals
        {
            get
            {
                return this.GetBool();
            }
            set
            {
                // The value is stored before ShowData runs, so BuildFilterData already sees the
                // new flag.
                this.SetValue(value);
                ShowData();
            }
        }

        /// <summary>
        /// 仅显示未上传项目
        /// </summary>
        public bool IsShowNotUpload
        {
            get
            {
                return this.GetBool();
            }
            set
            {
                this.SetValue(value);
                ShowData();
            }
        }

        /// <summary>
        /// 仅显示未匹配项目
        /// </summary>
        public bool IsShowNotFound
        {
            get
            {
                return this.GetBool();
            }
            set
            {
                // Keeps only rows whose IsUpload is "未匹配"; combined with IsShowNotUpload the
                // result is always empty, since IsUpload cannot equal both strings.
                this.SetValue(value);
                ShowData();
            }
        }

        /// <summary>
        /// 显示退费
        /// </summary>
        public bool IsIncludeTuiFei
        {
            get
            {
                return this.GetBool();
            }
            set
            {
                // No ShowData call here: this flag changes only which rows the export writes, not
                // the grid.
                this.SetValue(value);
            }
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        public System.Windows.Controls.DataGrid DataGrid { get; set; }

        /// <summary>
        /// 数量为0
        /// </summary>
        public bool IsShowLimitQt
        {
            get { return this.GetBool(); }
            // When on, keeps only rows whose He is greater than zero.
            set { this.SetValue(value); ShowData(); }
        }


        /// <summary>
        /// 限制不等
        /// </summary>
        public bool IsShowLimitNotEq
        {
            get { return this.GetBool(); }
            // When on, keeps only rows whose He is nonzero, so negative values also pass, unlike
            // IsShowLimitQt.
            set { this.SetValue(value); ShowData(); }
        }

        /// <summary>
        /// 是否显示回调按钮
        /// </summary>
        public bool IsShowCallBackCommand
        {
            get { return this.GetBool(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 回调函数
        /// </summary>
        public Action<YiBaoCostDetailListFgmVMArgs> Callback { get; set; }

        /// <summary>
        /// 回调命令
        /// </summary>
        public ICommand CallbackCommand
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 已确认（按下回调按钮）
        /// </summary>
        public bool IsConfirmed
        {
            get { return this.GetBool(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 直接打印
        /// </summary>
        public bool? IsDirectPrint
        {
            get { return (bool?)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 打印：业务流水号
        /// </summary>
        public string PrintBusinessNo
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 打印：证件类型
        /// </summary>
        public string CertificationType
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 打印：证件号码
        /// </summary>
        public string CertificationNo
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 打印：定点医药机构编号
        /// </summary>
        public string FixmedinsCode
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 打印：制单人
        /// </summary>
        public string PrintEmployee
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 打印：收款员
        /// </summary>
        public string PrintCashier
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 打印：主管医师
        /// </summary>
        public string PrintMedicalDoctor
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 打印：治疗医师
        /// </summary>
        public string PrintTreatmentDoctor
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public YiBaoCostDetailListFgmVM()
        {
            Title = "详细";
            // Commands are created once here and stay bound for the life of the view model.
            SelectedDataItem = null;
            ExportCommand = new ActionCommand(OnExportCommand);
            CallbackCommand = new ActionCommand(OnCallbackCommand);
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        /// <param name="patientName"></param>
        /// <param name="costList"></param>
        /// <param name="fields"></param>
        /// <param name="excludeFields"></param>
        /// <param name="note"></param>
        /// <param name="callBack"></param>
        public static void Show(string patientName, List<object> costList, List<string> fields, List<string> excludeFields = null, string note = "", Action<YiBaoCostDetailListFgmVMArgs> callBack = null)
        {

            // A null or empty list shows an alert and returns without creating the dialog.
            if(costList == null || costList.Count == 0)
            {
                WdWinUtils.Alert("没有数据");
                return;
            };


            var frag = new YiBaoCostDetailListFgm();
            // DataList is assigned before IsShowNotEquals below, because that setter runs the
            // filter right away over whatever DataList holds.
            frag.Model.DataList = costList;
            frag.Model.Fields = fields;

            frag.Model.ExcludeFields = excludeFields;
            frag.Model.NoteText = note;
            frag.Model.PatientName = patientName;
            // The dialog therefore opens showing only rows whose IsOk is "否".
            frag.Model.IsShowNotEquals = true;
            frag.Model.Callback = callBack;
            // The callback button is shown only when a callback was supplied.
            frag.Model.IsShowCallBackCommand = (callBack != null);
            var win = new FragmentDialogWindow(frag);
            win.ResizeMode = System.Windows.ResizeMode.CanResize;
            // Blocks until the dialog is closed, so Show returns only after the user is done.
            win.ShowDialog();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Fields must be non-null here or ForEach throws; a null DataGrid only skips adding
            // columns.
            this.Title = this.PatientName + " 明细";
            this.Fields.ForEach(f =>
            {
                // Each column's binding path is the field name itself, so a row must expose a
                // member with that exact name to show a value.
                DataGridTextColumn c = new DataGridTextColumn
                {
                    Header = f,
                    Binding = new System.Windows.Data.Binding(f)
                };
                this.DataGrid?.Columns.Add(c);
            });
            ShowData();
        }

        /// <summary>
        /// 理解数据
        /// </summary>
        private List<dynamic> BuildFilterData()
        {
            // Returns null when DataList is null. Active flags are ANDed: with IsShowNotEquals and
            // IsShowNotUpload both on, a row needs IsOk "否" and IsUpload "未上传" to stay.
            return this.DataList?.FindAll((f) =>
            {
                bool isFind = true;
                //不是OK
                if (this.IsShowNotEquals)
                {
                    // The literal is the receiver, so a null IsOk simply yields false instead of
                    // throwing.
                    isFind = isFind && "否".Equals(f.IsOk);
                }


                if (this.IsShowNotFound)
                {
                    isFind = isFind && this.IsShowNotFound && "未匹配".Equals(f.IsUpload);
                }

                //未上传医保的项目
                if (this.IsShowNotUpload)
                {
                    isFind = isFind && this.IsShowNotUpload && "未上传".Equals(f.IsUpload);
                }


                if (this.IsShowLimitQt)
                {
                    isFind = isFind && this.IsShowLimitQt && (f.He > 0);
                }


                if (this.IsShowLimitNotEq)
                {
                    isFind = isFind && this.IsShowLimitNotEq && (f.He != 0);
                }

                return isFind;
            });
        }

        /// <summary>
        /// 显示
        /// </summary>
        private void ShowData()
        {
            // Assigning a new list lets the bound grid pick up the change through the setter.
            this.ShowDataList = BuildFilterData();
        }

        /// <summary>
        /// 导出命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnExportCommand(object obj)
        {
            try
            {
                // Every field is followed by a comma, so Fields ["A","B"] gives the header "A,B,"
                // with a trailing comma; data lines follow the same shape.
                var costLines = new List<string>();
                string line = "";

                //表头
                this.Fields.ForEach(f =>
                {
                    if (IsExclude)
                    {
                        // A null ExcludeFields makes the lifted comparison null > -1 false, so
                        // nothing is dropped; exclusion applies only while IsExclude is true.
                        if (this.ExcludeFields?.IndexOf(f) > -1)
                        {
                            return;
                        }
                    }


                    line += f + ",";
                });
                costLines.Add(line);


                //输出需要的字段
                this.BuildFilterData()?.FindAll(c =>
                {
                    // Rows marked "未上传" are left out unless IsIncludeTuiFei is set. If
                    // BuildFilterData returns null, the whole chain is skipped and only the header
                    // line is written.
                    return this.IsIncludeTuiFei || !"未上传".Equals(c.IsUpload);
                }).ForEach(c =>
                {
                    line = "";
                    this.Fields.ForEach(f =>
                    {
                        if (IsExclude)
                        {
                            if (this.ExcludeFields?.IndexOf(f) > -1)
                            {
                                return;
                            }
                        }


                        // Rows must be dictionary-backed objects; any other row type makes this
                        // cast throw, which the catch below reports as an export failure.
                        IDictionary<string, object> dic = (IDictionary<string, object>)c;
                        if (dic.ContainsKey(f))
                        {
                            // Values go through CsvCell so commas, quotes and line breaks inside a
                            // value do not break the column layout.
                            line += $"{CsvCell(dic[f])},";
                        }
                        else
                        {
                            // A missing key still writes an empty cell, keeping later columns
                            // aligned with the header.
                            line += ",";
                        }
                    });
                    costLines.Add(line);
                });

                //窗口
                SaveFileDialog fileDialog = new SaveFileDialog();
                //窗口标题
                fileDialog.Title = "保存文件";
                fileDialog.RestoreDirectory = true;
                //保存的文件格式
                fileDialog.Filter = "CSV文件|*.csv";
                //保存时的默认文件名
                fileDialog.FileName = PatientName + "明细";
                // If the user cancels, nothing is written and no message is shown.
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    //文件对话框中输入的文件名
                    String fileName = fileDialog.FileName;
                    // Encoding.UTF8 writes a byte order mark at the start of the file; an existing
                    // file at that path is overwritten.
                    File.WriteAllLines(fileName, costLines, Encoding.UTF8);
                    ShowErrorMsg("成功保存至" + fileName, IconType.Success);
                }
            }catch(Exception e)
            {
                // Failures are written to the console and shown to the user.
                Console.WriteLine(e.Message);
                ShowErrorMsg("导出失败" + e.Message, IconType.Error);
            }

        }

        /// <summary>
        /// CSV单元格
        /// </summary>
        private static string CsvCell(object value)
        {
            // Null becomes an empty cell. Example: a"b,c contains a comma and a quote, so it is
            // written as "a""b,c" with the inner quote doubled.
            string s = value?.ToString() ?? "";
            if (s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
            {
                s = "\"" + s.Replace("\"", "\"\"") + "\"";
            }
            return s;
        }
      
        /// <summary>
        /// 回调命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnCallbackCommand(object obj)
        {
            // With no callback this is a no-op and IsConfirmed stays unchanged.
            if (this.Callback == null)
            {
                return;
            }


            try
            {
                // Pressing the callback button is the user's confirmation of the list.
                this.IsConfirmed = true;
                // IsConfirmed is set before the call, so it stays true even if the callback
                // throws. The callback receives this view model itself and can read its lists and
                // print fields; the command is always UploadCostToHis.
                this.Callback(new YiBaoCostDetailListFgmVMArgs()
                {
                    ViewModel = this,
                    Command = YiBaoCostDetailListFgmVMCommand.UploadCostToHis
                });
            }
            catch (Exception e)
            {
                // Callback exceptions are caught here and shown to the user instead of escaping
                // the command.
                ShowErrorMsg("执行回调失败" + e.Message, IconType.Error);
            }
        }
    }
}
