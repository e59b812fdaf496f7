/*
 * A view model for a modal dialog that adds or edits one hospital equipment record. Construction
 * starts an async load of the serial-port option lists and the in-use work sites, each turned into
 * an object-keyed dictionary for binding. Setting HospitalEquipModel to null starts a blank record
 * and pages through in-use base equipment. Choosing an item from that list copies its category,
 * name, port or path, id and type into the record. SaveHospitalEquip validates the record, posts
 * an add or an update, and closes the fragment once the request succeeds.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.DictManagement.ViewModel.Child
{
    class HospitalEquipEditModel : ModalViewModel
    {
		/// <summary>
		/// Closed at the end of a successful save, so it must be assigned before SaveHospitalEquip
		/// runs; otherwise the exception from Close is caught and shown as a warning after the
		/// server call has already gone through.
		/// </summary>
		internal Fragment fragment;
		/// <summary>
		/// Raised only on the add path, with the record already carrying the server-assigned Id and
		/// IsUse set to in-use; updates do not raise it.
		/// </summary>
		public Action<HospitalEquip> AddSuccessAction;

		public HospitalEquipEditModel()
		{
            InitDatas();
        }

        /// <summary>
        /// 医院设备信息
        /// </summary>
        public HospitalEquip HospitalEquipModel
        {
            get { return (HospitalEquip)GetValue(); }
            set
            {
                // Null means a new record, so a blank one is created and the base-equipment list
                // is fetched for selection. An existing record gets an empty list instead, so no
                // template can be picked while editing.
                if (value == null)
                {
                    value = new HospitalEquip();
                    LoadBaseEquipDatas();
                }
                else
                {
                    BaseEquipInfos = new List<object>();
                }
                SetValue(value);
            }
        }

        /// <summary>
        /// 基础设备信息数据
        /// </summary>
        public List<object> BaseEquipInfos
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选择基础设备
        /// </summary>
        public object BaseEquipItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value);
                // The item is a dynamic object, such as the ExpandoObjects loaded from the
                // service, so each member is resolved by name at runtime and a missing member
                // throws. Clearing the selection to null leaves the record's fields unchanged.
                if (value != null)
                {
                    HospitalEquipModel.MonitorType = ((dynamic)value).Category;
                    HospitalEquipModel.Name = ((dynamic)value).Name;
                    HospitalEquipModel.PortOrPathExt = ((dynamic)value).PortOrPathExt;
                    HospitalEquipModel.EquipId = ((dynamic)value).Id;
                    HospitalEquipModel.TypeId = ((dynamic)value).TypeId;
                }
            }
        }
       
        /// <summary>
        /// 选择后背景样式
        /// </summary>
        public string BaseEquipInfosStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Each option dictionary maps a key to display text; work sites map Id to Name.
        /// </summary>
        public Dictionary<object, object> WorkSiteDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> SerialProtDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> SpeedDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> ParityDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> DataByteDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> StopByteDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private async void InitDatas()
        {
            // The requests run one after another, so a failure stops the remaining ones and the
            // exception is swallowed, leaving those lists unset. A null result from any call
            // yields a null dictionary through the ?. operator.
            try
            {
                var sp = await LisApiUtils.SerialPortDatas();
                SerialProtDatas = sp?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var speed = await LisApiUtils.CommuSpeedDatas();
                SpeedDatas = speed?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var parity = await LisApiUtils.ParityDatas();
                ParityDatas = parity?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var dateBit = await LisApiUtils.DataBitsDatas();
				DataByteDatas = dateBit?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

				var stopBit = await LisApiUtils.StopBitsDatas();
				StopByteDatas = stopBit?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

				var workSite = await LisApiUtils.WorkSiteDatas(StateType.Use);
				WorkSiteDatas = workSite?.ToDictionary(k => (object)k.Id, v => (object)v.Name);
            }
            catch (Exception) { }
        }

		/// <summary>
		/// 初始化基础设备数据
		/// </summary>
		private async void LoadBaseEquipDatas()
        {
            try
            {
                Loading?.Show();
                int pageIndex = 0;
                int pageSize = 50;
                // pageCount starts at 1 so the first page is always requested, and it is then
                // recomputed from the reported total. For example, a total of 120 with a page size
                // of 50 gives 2 + 1 = 3 pages, indexes 0 to 2. A total of 0 keeps the count at 1,
                // so only one request is made.
                int pageCount = 1;
                var datas = new List<object>();
                while (pageIndex < pageCount)
                {
                    // A failing page stops the paging but keeps the pages already fetched, so a
                    // partial list can still be shown.
                    try
                    {
                        var serviceResult = await LisApiUtils.BaseEquipmentDatas(StateType.Use, "", pageSize, pageIndex);
                        var totalCount = serviceResult.One<int>(HttpFields.DATA_TOTAL);
                        var result = serviceResult.List<ExpandoObject>(HttpFields.DATA_LIST);
                        datas.AddRange(result);
                        if (totalCount > 0)
                        {
                            pageCount = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
                        }
                        ++pageIndex;
                    }
                    catch (Exception) { break; }
                }
                BaseEquipInfos = datas;
                BaseEquipInfosStyle = "style-border-white-1";
                datas = null;
            }
			catch (Exception ex)
			{
                Messager.Warning(ex.Message);
            }
			finally
			{
				Loading?.Hide();
			}
		}

		/// <summary>
		/// 保存
		/// </summary>
		internal async void SaveHospitalEquip()
		{
            try
            {
                Loading?.Show();
                var hospitalEquip = HospitalEquipModel;
                // On a validation failure the message is shown and the method returns without
                // closing, and the finally block still hides the loader.
                if (!HospitalEquipModel.Validate())
                {
                    Messager?.Warning(HospitalEquipModel.ErrorMessage);
                    return;
                }
                // An empty Id selects the add path, and the device_id returned by the server
                // becomes the record's Id.
                if (string.IsNullOrEmpty(hospitalEquip.Id))
                {
                    var result = await ServiceRequestV2.Post(LisConstant.HOSPITAL_EQUIP_ADD)
                         .AddDataValues(hospitalEquip, true, true)
                         .RequestOne<string>("device_id");
                    hospitalEquip.Id = result;
                    hospitalEquip.IsUse = (int)StateType.Use;
                    WdWinUtils.Alert("保存设备成功");
                    AddSuccessAction?.Invoke(hospitalEquip);
                }
                else
                {
                    // The device_id returned on update is discarded.
                    await ServiceRequestV2.Post(LisConstant.HOSPITAL_EQUIP_UPDATE)
                          .AddDataValues(hospitalEquip, true, false)
                          .RequestOne<string>("device_id");
                    WdWinUtils.Alert("修改设备成功");
                }
                // This line is reached only after a successful request; any exception keeps the
                // dialog open and shows its message.
                fragment.Close();
                hospitalEquip = null;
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
