/*
 * Edits context data in a modal dialog built around a work driver's view. When the save type is
 * "saveToCallback", no dialog is shown; Push only cancels the context when the input under DataId
 * is null. In any other case the dialog is built and shown on the UI thread. The submit button
 * runs the work. The work's submit callback hands the ViewNodeId part of the submitted data to
 * this class's OnSubmitEvent and then closes the dialog as OK. If the dialog closes any other way,
 * the context is marked cancelled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.TDataWork.WorkXml;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.WDDriver.Fragments;
using RenneZa.His.Common;

namespace RenneZa.BribeFen.Fragments.TDataWork.Pusher
{
    public class TObjectEditorPusher : ITDataPusher
    {
        /// <summary>
        /// 接口文件标识
        /// </summary>
        [Newtonsoft.Json.JsonProperty("interface_file")]
        public string InterfaceFile { get => GetString(WorkXmlDef.KEY_INTERFACE_FILE); set => SetValue(value, WorkXmlDef.KEY_INTERFACE_FILE); }

        /// <summary>
        /// 视图作业ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("view_work_id")]
        public string ViewWorkId { get => GetString(WorkXmlDef.KEY_VIEW_WORK_ID); set => SetValue(value, WorkXmlDef.KEY_VIEW_WORK_ID); }

        /// <summary>
        /// 视图节点ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("view_node_id")]
        public string ViewNodeId { get => GetString(WorkXmlDef.KEY_VIEW_NODE_ID); set => SetValue(value, WorkXmlDef.KEY_VIEW_NODE_ID); }

        /// <summary>
        /// 数据标识
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data_id")]
        public string DataId { get => GetString(WorkXmlDef.KEY_DATA_ID); set => SetValue(value, WorkXmlDef.KEY_DATA_ID); }

        /// <summary>
        /// V1版保存接口ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("save_api_id_v1")]
        public string SaveApiIdV1 { get => GetString(WorkXmlDef.KEY_SAVE_API_ID_V1); set => SetValue(value, WorkXmlDef.KEY_SAVE_API_ID_V1); }

        /// <summary>
        /// V1版保存接口类型
        /// </summary>
        [Newtonsoft.Json.JsonProperty("save_api_type_v1")]
        public string SaveApiTypeV1 { get => GetString(WorkXmlDef.KEY_SAVE_API_TYPE_V1); set => SetValue(value, WorkXmlDef.KEY_SAVE_API_TYPE_V1); }

        /// <summary>
        /// The output is the submitted entry for ViewNodeId.
        /// </summary>
        public delegate void OnSubmitHandle(System.Collections.Generic.IDictionary<string, object> output);

        private OnSubmitHandle onSubmitEvent;
        /// <summary>
        /// Set this before the dialog is shown. If it is null, nothing is forwarded, but the dialog
        /// still closes as OK.
        /// </summary>
        public OnSubmitHandle OnSubmitEvent { get => onSubmitEvent; set => onSubmitEvent = value; }

        public override void Push(TDataWorkContext context)
        {
            // 回调保存方式不进入编辑窗口，无输入数据时取消
            if ("saveToCallback".Equals(SaveApiTypeV1))
            {
                // In callback mode, present data leaves the context untouched, and no UI is
                // created.
                if (context[DataId] == null)
                {
                    context.IsCancel = true;
                    return;
                }
            }
            else
            {
                // 显示为对话框方式，视图控件的初始化过程，需要在UI线程中进行，而本WorkDriver的默认线程是Work线程，因此需要将WorkDriver的工作推送到UI线程
                Application.Current.Dispatcher.Invoke(() => { UiThreadCall(context); });
            }
        }

        /// <summary>
        /// Runs on the UI thread, and blocks there until the dialog is closed.
        /// </summary>
        private void UiThreadCall(TDataWorkContext context)
        {
            // 编辑视图
            EditFragment view = new EditFragment();
            // 对话框
            FragmentDialogWindow dialog = new FragmentDialogWindow(view, null);

            // The entry under InterfaceFile must be a WorkDriverManager, or the cast throws.
            global::BribeFen.TDataDriver.WorkDriverManager dataDriverManger = (global::BribeFen.TDataDriver.WorkDriverManager)context[InterfaceFile];

            global::BribeFen.TDataDriver.WorkDriver work = dataDriverManger.GetWork(ViewWorkId);

            // 绑定视图元素,并初始化数据驱动器
            work.BindingView(ViewNodeId, view.ContentPanel).InitDataDriver((node) =>
            {
                // 更新标题
                view.Model.Title = node.Name;

                // 输入数据
                node.FillData((System.Collections.Generic.IDictionary<string, object>)context[DataId]);
            }, (node) =>
            {
                // 过滤真正处理的实体节点
                return node.Id.Equals(ViewNodeId);
            });

            // An exception from the cast or from the callback is shown inside the dialog. The
            // dialog then stays open, so the user can submit again.
            work.OnSubmitEvent = (input) =>
            {
                try
                {
                    // 输出
                    var output = (System.Collections.Generic.IDictionary<string, object>)input[ViewNodeId];
                    // 回调
                    OnSubmitEvent?.Invoke(output);

                    dialog.ResultOk();
                }
                catch (Exception e)
                {
                    view.Model.ShowErrorMsg("保存失败：" + e.Message, IconType.Error);
                }
            };


            // Errors from running the work are shown in a separate alert, not in the dialog's
            // message area.
            view.ActionSubmited = (model) =>
            {
                try
                {
                    work.ExcuteWork(false);
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert(e.Message);
                }
            };

            // ShowDialog returns a nullable bool, and GetValueOrDefault maps null to false. Any
            // result other than true therefore cancels the context.
            if (!dialog.ShowDialog().GetValueOrDefault())
            {
                context.IsCancel = true;
            }
        }
    }
}
