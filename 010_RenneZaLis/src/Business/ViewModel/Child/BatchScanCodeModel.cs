/*
 * Modal model for scanning codes one after another. InitDatas requests focus and binds the
 * lost-focus command, and each non-blank code is passed to the caller-supplied ApplyCodeRegister
 * delegate. On success it reports the code, clears the field and requests focus again for the next
 * scan; failures show an error alert. If ApplyCodeRegister is unassigned, codes are ignored
 * without any message.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.His.Common;

namespace RenneZa.Lis.Business.ViewModel.Child
{
    internal class BatchScanCodeModel : Common.Fragments.ModalViewModel
    {
        /// <summary>
        /// 是否添加焦点
        /// </summary>
        public bool AddInitFocus { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// 单号
        /// </summary>
        public string ApplyCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 单号失去焦点执行命令
        /// </summary>
        public ICommand CommandApplyCodeLostFocus { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 单号注册方法
        /// </summary>
        public Func<string, Task> ApplyCodeRegister;
        /// <summary>
        /// 初始化数据
        /// </summary>
        internal void InitDatas()
        {
            try
            {
                AddInitFocus = true;
                //注册命令
                CommandApplyCodeLostFocus = new ActionCommand(ApplyCodeLostFocus, 500);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }
        /// <summary>
        /// 单号失去焦点
        /// </summary>
        /// <param name="obj"></param>
        internal async void ApplyCodeLostFocus(object obj)
        {
            try
            {
                // Read once into a local so the value registered and reported is the one present
                // at lost focus, even if the field changes during the await.
                var aCode = ApplyCode;
                if (string.IsNullOrWhiteSpace(aCode))
                {
                    return;
                }
                Loading?.Show();
                if (ApplyCodeRegister != null)
                {
                    await ApplyCodeRegister(aCode);
                    Messager?.Success($"单号：{aCode} 操作成功！");
                    // Clearing and refocusing happen only after success, so a failed code stays in
                    // the field.
                    ApplyCode = "";
                    AddInitFocus = true;
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
