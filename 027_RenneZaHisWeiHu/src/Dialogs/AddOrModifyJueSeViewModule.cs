/*
 * View model behind the role dialog: SaveDataAsync validates the name and usage range, fills the
 * pinyin code, posts the role to one endpoint used for both insert and update, and writes the
 * returned id back into RoleData.
 */
namespace RenneZa.His.WeiHu.Dialogs
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using RenneZa.His.Models.Db;
    using Renneza.Service.Client;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Common;

    public class AddOrModifyJueSeViewModule: ModalViewModel
    {

        /// <summary>
        /// 角色实体
        /// </summary>
        public BaseRole RoleData
        {
            get => GetValue<BaseRole>();
            set => SetValue(value);
        }

        /// <summary>
        /// 使用范围
        /// </summary>
        public Dictionary<object,object> ShiYongFanWeiDatas
        {
            get => GetValue<Dictionary<object, object>>();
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
                var roleData = RoleData;


                #region 判断
                // Each failed check alerts and returns false, which keeps the dialog open.
                if (string.IsNullOrEmpty(roleData.RoleName))
                {
                    WdWinUtils.Alert(Messager, "角色名称为空！请输入角色名称", RenneZa.Common.Constant.IconType.Warning);
                    return false;
                }

                //判断使用范围
                if (roleData.RoleKind == null)
                {
                    WdWinUtils.Alert(Messager, "请选择使用范围", RenneZa.Common.Constant.IconType.Warning);
                    return false;
                }
                #endregion


                // Recomputed from the name on every save, so a renamed role gets a matching code.
                roleData.PyCode = RenneZa.Common.Util.PyWbCode.getPyCode(roleData.RoleName);
                long tmpId = await Renneza.Service.Client.ServiceRequestV2.Post(WeiHuConst.Uri_INSERT_OR_UPDTATE_JUESE).Json().AddDataValues(roleData).RequestOne<long>("RoleId");
                // Storing the id makes a newly added role carry its server id when it reaches the
                // caller.
                roleData.RoleId = tmpId;
                return true;
            }
            catch (System.Exception ex)
            {
                // Any error is reported and turned into a false result rather than thrown.
                Messager?.Warning("保存数据时发生异常！报错：" + ex.Message);
            }
            finally
            {
                // Runs on every exit, including the early validation returns.
                Loading?.Hide();
            }
            return false;
        }
    }
}
