/*
 * Backs a modal dialog for adding or editing a hospital's medical-insurance record
 * (YbHospitalUseRec). InitDatas must run first: it fills the type list and lookup dictionaries
 * from the service and the local cache, builds the record to edit, and wires CommandSubmit.
 * Setting HospitalUseYbYlType calls YbTypeChanged, which writes the type into the record and
 * rebuilds the parameter-name labels from the cached settings. Submitting posts the record to a
 * save or update endpoint chosen by IsAdd, then reports success through SubmitAction and closes
 * the Fragment.
 */
using Renneza.Service.Client;
using Newtonsoft.Json;
using System;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Command;
using System.Dynamic;
using System.Windows;
using RenneZa.His.WeiHu.Model;

namespace RenneZa.His.WeiHu.Dialogs
{
    public class HospitalYiBaoViewModel : ModalViewModel
    {
        private String hospitalCode = "";

        public bool SelectBoxFocus
        {
            get { return GetBool("SelectBoxFocus"); }
            set { SetValue(value, "SelectBoxFocus"); }
        }

        public List<Object> YiBaoDatas
        {
            get { return (List<Object>)GetValue("YiBaoDatas"); }
            set { SetValue(value, "YiBaoDatas"); }
        }

        public Dictionary<Object, Object> YiBaoMap
        {
            get { return (Dictionary<Object, Object>)GetValue("YiBaoMap"); }
            set { SetValue(value, "YiBaoMap"); }
        }

        public string YbType
        {
            get { return GetString("YbType"); }
            set { SetValue(value, "YbType"); }
        }

        public Dictionary<Object, Object> TrueFalseDatas
        {
            get { return (Dictionary<Object, Object>)GetValue("TrueFalseDatas"); }
            set { SetValue(value, "TrueFalseDatas"); }
        }

        public YbHospitalUseRec HospitalUseYb
        {
            get { return (YbHospitalUseRec)GetValue("HospitalUseYb"); }
            set { SetValue(value, "HospitalUseYb"); }
        }

        public String HospitalUseYbYlType
        {
            get { return GetString("HospitalUseYbYlType"); }
            // Every assignment, including the one made by InitDatas, also runs YbTypeChanged. That
            // method writes into HospitalUseYb, so the record must already be assigned.
            set { SetValue(value, "HospitalUseYbYlType"); YbTypeChanged(value); }
        }

        public YbParamterNameSetting YbNameSetting
        {
            get { return (YbParamterNameSetting)GetValue("YbNameSetting"); }
            set { SetValue(value, "YbNameSetting"); }
        }

        //是否新增
        public bool IsAdd
        {
            get { return GetBool("IsAdd"); }
            set { SetValue(value, "IsAdd"); }
        }

        public string RequestYiBao
        {
            get { return GetString("RequestYiBao"); }
            set
            {
                SetValue(value, "RequestYiBao");
                
                if (HospitalUseYb != null)
                {
                    // Keeps the record's flag in step with the combo text: only "是" gives true;
                    // any other value, null included, gives false.
                    HospitalUseYb.IsRequestYb = "是".Equals(value);
                }

            }
        }

        /// <summary>
        /// Invoked with true only after a save or update returns without throwing.
        /// </summary>
        public Action<bool> SubmitAction;
        private Fragment fragment;
        private List<object> YbNameSettingDatas;

        public Fragment Fragment { get => fragment; internal set => fragment = value; }

        /// <summary>
        /// A null hospitalYbInfo means add mode; otherwise its fields are copied into a new record
        /// for editing. Any exception leaves the remaining steps unrun, including the CommandSubmit
        /// assignment, and the empty catch shows no message.
        /// </summary>
        internal async void InitDatas(dynamic hospitalYbInfo,String hospitalCode)
        {
            try
            {
                Loading?.Show();
              
                //生成list
                List<YbDictSub> list = await ServiceRequestV2.Get("ybDict/get/sub").RequestList<YbDictSub>("");

                List<object> hospitaltypes = new List<object>();

                foreach (YbDictSub ybDictSub in list)
                {
                    dynamic hospitaltype = new ExpandoObject();
                    hospitaltype.value = ybDictSub.YlType;
                    hospitaltype.desc = ybDictSub.SubName;
                    hospitaltypes.Add(hospitaltype);
                }

                // ToDictionary throws on a repeated YlType, so two sub-entries with the same type
                // end initialisation at this point.
                YiBaoMap = hospitaltypes?.ToDictionary(k => ((dynamic)k).value, v => ((dynamic)v).desc);
                YiBaoDatas = hospitaltypes;

                //真假数据
                List<object> trueFalseDatas = HisLocalCacheUtil.LoadGroupData("trueFalse");
                // Maps each cached trueFalse entry's YlType to its OrderName; a null cache result
                // leaves the dictionary null.
                this.TrueFalseDatas = trueFalseDatas?.ToDictionary(k => ((dynamic)k).YlType, v => ((dynamic)v).OrderName);

                this.hospitalCode = hospitalCode;

                // Must be loaded before HospitalUseYbYlType is set below, because YbTypeChanged
                // searches this list.
                YbNameSettingDatas = HisLocalCacheUtil.LoadGroupData("ybParamterNameSetting");

                YbHospitalUseRec hospitalUseRec = new YbHospitalUseRec();
                //如果修改 需要先赋值
                if (hospitalYbInfo  != null ) {
                    hospitalUseRec.YlType = hospitalYbInfo.YlType;
                    // The looked-up value is converted to text and parsed; text that is not an
                    // integer throws into the catch.
                    hospitalUseRec.OrderId = (long?)long.Parse(RenneZa.Common.Util.DynamicUtil.TryGetDynamicData(hospitalYbInfo, "OrderId", "2").ToString());
                    hospitalUseRec.YbParams1 = hospitalYbInfo.YbParams1;
                    hospitalUseRec.YbParams2 = hospitalYbInfo.YbParams2;
                    hospitalUseRec.YbParams3 = hospitalYbInfo.YbParams3;
                    hospitalUseRec.YbParams4 = hospitalYbInfo.YbParams4;
                    hospitalUseRec.YbParams5 = hospitalYbInfo.YbParams5;
                    hospitalUseRec.YbParams6 = hospitalYbInfo.YbParams6;
                    hospitalUseRec.YbParams7 = hospitalYbInfo.YbParams7;
                    hospitalUseRec.YbParams8 = hospitalYbInfo.YbParams8;
                    hospitalUseRec.YbParams9 = hospitalYbInfo.YbParams9;
                    IsAdd = false;
                    hospitalUseRec.IsRequestYb = hospitalYbInfo.IsRequestYb;
                    // On the first call HospitalUseYb is still null, so the setter skips the
                    // record. The flag was copied on the line above.
                    RequestYiBao = hospitalUseRec.IsRequestYb == true ? "是" : "否";
                    this.HospitalUseYb = hospitalUseRec;
                    // Set after HospitalUseYb so that YbTypeChanged can write the type into it and
                    // build the labels for that type.
                    this.HospitalUseYbYlType = hospitalUseRec.YlType;

                }else {
                    IsAdd = true;
                    this.HospitalUseYb = hospitalUseRec;
                    // Add mode starts with default labels, because no type has been chosen yet.
                    this.YbNameSetting = new YbParamterNameSetting();
                }

               

                this.CommandSubmit = new ActionCommand(SaveGroupMaterialBind, 500);
            }
            catch (Exception e)
            { }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Example: for yltype "A", if the first cached setting with YlType "A" has OrderName "X",
        /// the labels become new YbParamterNameSetting("X"). With no match, or an empty yltype,
        /// they are built from "".
        /// </summary>
        private void YbTypeChanged(string yltype) {
            String orderName = "";
            try
            {
                List<object> list = YbNameSettingDatas;

                if (!String.IsNullOrEmpty(yltype) && list?.Count > 0)
                {
                    dynamic orderId = list.FirstOrDefault(a => (bool)yltype.Equals(((dynamic)a).YlType));
                    if (orderId != null )
                    {
                        orderName = orderId.OrderName;
                    }
                }

                // Throws when HospitalUseYb is null. The catch only logs it, so the labels below
                // are still replaced.
                this.HospitalUseYb.YlType = yltype;

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            this.YbNameSetting = new YbParamterNameSetting(orderName);
        }

        private async void SaveGroupMaterialBind(object obj)
        {
            try
            {
                Loading?.Show();
                ResponseEntityV2 response;
                // IsAdd was fixed by InitDatas, so the endpoint depends on whether a record was
                // passed in.
                if (IsAdd)
                {
                    response = await ServiceRequestV2.Post("hospitalYb/save").AddDataValues(HospitalUseYb).RequestAsync("", true, 1);
                }
                else {
                    response = await ServiceRequestV2.Post("hospitalYb/update").AddDataValues(HospitalUseYb).RequestAsync("", true, 1);
                }

                this.SubmitAction?.Invoke(true);
                this.Fragment.Close();
            }
            catch (Exception e)
            {
                // On failure the message is shown and the dialog stays open, so the user can
                // submit again.
                WdWinUtils.Alert(e.Message, "失败");
                 
            }
            finally {
                Loading?.Hide();
            }

        }
    }
}
