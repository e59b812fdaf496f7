/*
 * Loads medical record templates through DictCaseTmplApi for the template settings view model.
 * LoadBLT fetches the system templates, copies each row into a BingLiTemplateType in BLList,
 * builds a tree from a root with Id 0, and refills the four BLTypes groups by department and user
 * ids. GetTemplateDetail fetches one template's detail. LoadTemplateList fetches the list for a
 * chosen type into TemplateList. Failures of the API calls are reported through Message and
 * MessageLevel or an error popup, and the two load-reporting methods clear WaitMessage when they
 * finish.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public partial class BingLiTemplateFragmentVM : ModalViewModel
    {

        /// <summary>
        /// 加载病历模板类型
        /// </summary>
        public async Task LoadBLT()
        {
            try
            {
                WaitMessage = "正在加载病历模板...";
                // The last argument passes the filter string "IsSys=1" to the list call, unlike
                // LoadTemplateList, which passes null there.
                var rs = await DictCaseTmplApi.List("", RenneZa.His.Common.His.his.HospitalCode, null, RenneZa.His.Common.His.his.UserId, "IsSys=1");

                // On a null or empty result the method returns early. The finally block still
                // clears WaitMessage, and BLList and the BLTypes groups keep their previous
                // contents.
                if (rs == null || rs.Count == 0)
                {
                    Message = "当前未查询到相应病历模板";
                    return;
                }

                // BLList is replaced rather than appended to, so each call rebuilds it from this
                // response only.
                BLList = new List<BingLiTemplateType>();

                for (int i = 0; i < rs.Count; i++)
                {
                    var item = rs[i];
                    BingLiTemplateType bl = new BingLiTemplateType();
                    bl.Name = item.Name;
                    bl.Id = item.Id;
                    bl.Pid = item.Pid;
                    bl.IsType = item.IsType;
                    bl.DeptId = item.DeptId;
                    bl.PatientSex = item.PatientSex;
                    bl.IsSys = item.IsSys;
                    bl.IsPrivate = item.IsPrivate;
                    bl.UserId = item.UserId;
                    bl.StandardId = item.StandardId;
                    bl.HospCode = item.HospCode;

                    BLList.Add(bl);
                }
                // A synthetic node with Id 0 is the root handed to BuildTree.
                BingLiTemplateType father = new BingLiTemplateType
                {
                    Id = 0
                };

                BuildTree(father);

                //重新按科室加载
                var tmpExam = BLList.FindAll(x => x.DeptId == 0);
                // BLTypes is indexed 0 to 3, so it must hold at least four groups. With fewer, the
                // exception is caught and shown as an error. Each group is cleared before
                // refilling so repeated loads do not duplicate children.
                var system = BLTypes[0];
                system.Children.Clear();
                tmpExam.ForEach(e =>
                {
                    system.Children.Add(e);
                });

                BLTypes[1].Children.Clear();
                BLList.ForEach(AddSecondTypeChild);

                // Groups 0, 2 and 3 split BLList without overlap. For example, DeptId 5 with
                // UserId 0 goes to group 2, DeptId 5 with UserId 9 goes to group 3, and DeptId 0
                // goes to group 0.
                var tmpGy = BLList.FindAll(x => x.DeptId != 0 && x.UserId == 0);
                var yewu = BLTypes[2];
                yewu.Children.Clear();
                tmpGy.ForEach(e =>
                {
                    yewu.Children.Add(e);
                });

                var user = BLTypes[3];
                user.Children.Clear();
                var tmpKs = BLList.FindAll(x => x.DeptId != 0 && x.UserId != 0);
                tmpKs.ForEach(e =>
                {
                    user.Children.Add(e);
                });

                // The count is of every row returned, whatever group it landed in.
                Message = "成功加载 " + rs.Count + " 条病历模板。";
                MessageLevel = IconType.Success;
            }
            catch (Exception ex)
            {
                Message = "病历模板返回失败: " + ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                //加载完成后，清空加载信息
                WaitMessage = null;
            }

        }

        /// <summary>
        /// 获取病历模板详情
        /// </summary>
        public async Task<object> GetTemplateDetail(long tId)
        {
            try
            {
                // On failure a warning is shown and the method falls through to return null, so
                // callers must handle null.
                return await DictCaseTmplApi.GetDetail(tId);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(string.Format("获取病历模板[{0}]详情失败: {1}", tId, ex.Message), IconType.Warning);
            }
            finally
            {
                // WaitMessage is cleared here even though this method never sets it.
                WaitMessage = null;
            }
            return null;
        }

        /// <summary>
        /// 按类型加载病历模板列表
        /// </summary>
        protected virtual async void LoadTemplateList(BingLiTemplateType type)
        {
            // As async void, this method cannot be awaited by callers, and only the list call
            // below sits inside the try.
            ServiceSql.New();
            string category = "";
            // Substring checks run in order and the first match wins. For example, a TypePath
            // containing "TypePath3" gives "Category3", and no match leaves the category empty.
            if (TypePath.IndexOf("TypePath1") > -1)
            {
                category = "Category1";
            }
            else if (TypePath.IndexOf("TypePath2") > -1)
            {
                category = "Category2";
            }
            else if (TypePath.IndexOf("TypePath3") > -1)
            {
                category = "Category3";
            }
            else if (TypePath.IndexOf("TypePath4") > -1)
            {
                category = "Category4";
            }

            long parentId = 0;
            // A system node lists from parent 0; any other type lists its own children.
            if (!type.IsSystemNode)
            {
                parentId = type.Id;
            }

            try
            {
                // Unlike LoadBLT, this call passes the current department id. On failure
                // TemplateList keeps its old value.
                var list = await DictCaseTmplApi.List(category, RenneZa.His.Common.His.his.HospitalCode, RenneZa.His.Common.His.his.DepartmentIdInt, RenneZa.His.Common.His.his.UserId, null, parentId);
                TemplateList = list;
            }
            catch (Exception ex)
            {
                Message = "病历模板列表加载失败: " + ex.Message;
                MessageLevel = IconType.Error;
            }
        }
    }
}
