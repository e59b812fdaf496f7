/*
 * View model behind the permission dialog: SaveDataAsync requires a name, posts the right, and
 * stores the string RightId the server returns back on the same BaseRight object.
 */
namespace RenneZa.His.WeiHu.Dialogs
{
    using System;
    using System.Threading.Tasks;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Common;
    using RenneZa.His.Models.Db;
    using Renneza.Service.Client;

    public class AddOrModifyPermissionViewModel : ModalViewModel
    {
        /// <summary>
        /// Owning dialog, set by its constructor.
        /// </summary>
        public Fragment Fragment { get; set; }
        public BaseRight BaseRight
        {
            get => GetValue<BaseRight>();
            set => SetValue(value);
        }



        /// <summary>
        /// 保存数据方法（新增和保存）
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SaveDataAsync()
        {
            try
            {
                var baseRight = BaseRight;
                #region 数据检查
                if (string.IsNullOrEmpty(baseRight.Name))
                {
                    WdWinUtils.Alert(Messager, "权限名称为空！请输入权限名称", RenneZa.Common.Constant.IconType.Warning);
                    return false;
                }
                #endregion

                // Insert and update share this endpoint; the response's RightId field is read as a
                // string.
                string tmpId = await ServiceRequestV2.Post(WeiHuConst.URI_BASERIGHT_WRITE).Json().AddDataValues(baseRight).RequestOne<string>("RightId");
                baseRight.RightId = tmpId;
                return true;
            }
            catch (Exception ex)
            {
                // Errors are shown and end in false instead of propagating.
                Messager?.Warning("保存数据时发生异常！报错：" + ex.Message);
            }
            finally
            {
                // Runs on every exit, the validation return included.
                Loading?.Hide();
            }
            return false;
        }
    }
}
