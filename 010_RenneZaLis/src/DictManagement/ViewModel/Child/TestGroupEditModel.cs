/*
 * A modal add/edit dialog model for a test group. InitDatas prepares a TestGroup and fills the
 * lookup collections the form binds to. SaveGroup validates that item, then posts it as either an
 * add or an update. InitDatas must complete before SaveGroup, because GroupItem is only assigned
 * there.
 */
using Newtonsoft.Json;
using System.Linq;
using RenneZa.Common.Fragments;
using System.Dynamic;
using RenneZa.Lis.Valid;
using RenneZa.Lis.Models;
using System;
using System.Collections.Generic;
using Renneza.Service.Client;
using RenneZa.Lis.Utils;
using RenneZa.His.Common;

namespace RenneZa.Lis.DictManagement.ViewModel.Child
{
    class TestGroupEditModel : ModalViewModel
    {
        /// <summary>
        /// Set by the caller before SaveGroup runs; it is closed only after a successful add or
        /// update.
        /// </summary>
        internal Fragment fragment;

        /// <summary>
        /// Called only after a new group is added, never after an update. It receives the item once
        /// the server id and IsUse = 1 have been set.
        /// </summary>
        public Action<TestGroup> AddSuccessAction;

        /// <summary>
        /// 分组信息
        /// </summary>
        public TestGroup GroupItem
        {
            get { return (TestGroup)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 检验类型字典
        /// </summary>
        public Dictionary<object, object> TestTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 标本类型字典
        /// </summary>
        public Dictionary<object, object> BiaoBenTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 样本类型字典
        /// </summary>
        public List<object> ExemplarTypeDatas
        {
            // Holds ExpandoObjects rather than key/value pairs, so each element's Id and Name are
            // read through dynamic.
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 标本名称
        /// </summary>
        public string ExemplarName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 标本样式（HTML格式）
        /// </summary>
        public string BiaoBenStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否需要单独一份
        /// </summary>
        public Dictionary<object, object> SampleCountDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 适用性别字典
        /// </summary>
        public Dictionary<object, object> SexDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 采样类型字典
        /// </summary>
        public Dictionary<object, object> SendTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是非通用字字典
        /// </summary>
        public Dictionary<object, object> TrueFalseDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Being async void, callers cannot await it. Every failure is caught and shown as a
        /// warning, and the loading indicator is hidden in all cases.
        /// </summary>
        internal async void InitDatas(TestGroup groupModel)
        {
            try
            {

                Loading?.Show();
                if (groupModel != null)
                {
                    // Copies the stored values into the fields the edit form uses, changing the
                    // passed instance itself.
                    groupModel.Name = groupModel.CombinationName;
                    groupModel.TestTypeId = groupModel.TypeId;
                    groupModel.ExemplarIdExt = groupModel.ExemplarId;
                    groupModel.SampleCount = groupModel.SampleAmount;
                    groupModel.Sex = groupModel.ApplySex;
                    groupModel.IsHandWork = groupModel.IsHandWorkItem;

                    Title = "科室组合项目修改";
                }
                else
                {
                    // A fresh item; SaveGroup treats any item whose Id is null or empty as new and
                    // posts it as an add.
                    groupModel = new TestGroup();
                    Title = "科室组合项目新增";

                }

                BiaoBenStyle = $@"<html><body style='font-size:13px'></body></html>";

                // 检验类型
                var testTypes = await LisApiUtils.TestTypdDatas(StateType.Use);
                TestTypeDatas = testTypes.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);
                // 标本类型
                var biaoBenModels = await LisApiUtils.BiaoBenTypdDatas(StateType.Use);
                // Round-trips the models through JSON so each entry becomes an ExpandoObject
                // exposing the serialized property names.
                var biaoBenList = JsonConvert.DeserializeObject<List<ExpandoObject>>(JsonConvert.SerializeObject(biaoBenModels));
                ExemplarTypeDatas = new List<object>(biaoBenList);
                // Keys are ids and values are display names. A duplicate id makes ToDictionary
                // throw, which skips the remaining loads and shows a warning.
                BiaoBenTypeDatas = biaoBenModels?.ToDictionary(k => (object)k.Id, v => (object)v.Name);
                var sampleCounts = await LisApiUtils.SampleCountDatas();
                SampleCountDatas = sampleCounts?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                var sexs = await LisApiUtils.SexDatas();
                SexDatas = sexs?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                var sendTypes = await LisApiUtils.SendTypdDatas(StateType.Use);
                SendTypeDatas = sendTypes?.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);
                var trueFalses = await LisApiUtils.WdDictDatas("IsCommon");
                TrueFalseDatas = trueFalses?.ToDictionary(k => (object)k.Key, v => (object)v.Value);


                // Assigned only after every lookup has loaded; if any load throws, GroupItem keeps
                // its previous value.
                GroupItem = groupModel;
                // Always true here, since groupModel is either the passed item or the new one
                // created above.
                if (groupModel is TestGroup)
                {
                    // Finds the first sample type whose Id equals ExemplarId, with string.Equals
                    // resolved at runtime. For example, ExemplarId "3" matches the entry with Id
                    // "3" and takes its Name. No match leaves ExemplarName null.
                    ExemplarName = ((dynamic)ExemplarTypeDatas.FirstOrDefault(s => string.Equals(((dynamic)s).Id, GroupItem.ExemplarId)))?.Name;
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Also async void. A failure at any step shows a warning and leaves the dialog open.
        /// </summary>
        internal async void SaveGroup()
        {
            try
            {

                Loading?.Show();
                // On validation failure it returns early, and the finally block still hides the
                // loading indicator.
                if (!GroupItem.Validate())
                {
                    Messager?.Warning(GroupItem.ErrorMessage);
                    return;
                }
                // An empty Id selects the add path; any other Id selects update.
                if (string.IsNullOrEmpty(GroupItem.Id))
                {
                    // The new id is read from the response's WdLisGroupId value.
                    var id = await ServiceRequestV2.Post(LisConstant.GROUP_ADD)
                        .AddDataValues(GroupItem, true, true).RequestOne<string>("WdLisGroupId");
                    GroupItem.Id = id;
                    // Marks the item as in use locally so the caller receives it in that state.
                    GroupItem.IsUse = 1;
                    WdWinUtils.Alert("新增成功!");
                    AddSuccessAction?.Invoke(GroupItem);
                }
                else
                {
                    // The returned id is not used on update.
                    await ServiceRequestV2.Post(LisConstant.GROUP_UPDATE)
                        .AddDataValues(GroupItem, true).RequestOne<string>("WdLisGroupId");
                    WdWinUtils.Alert("修改成功!");
                }
                // Reached only when the request succeeded, so a failed save keeps the dialog open.
                fragment.Close();
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
