/*
 * Normalizes a patient's registered-residence province and city fields, and adds a new patient
 * record through two chained dialogs. FillRegisteredAddrCodes makes sure the shared name/code
 * caches exist under _addrLock. Then, for the province and then the city, it resolves a code
 * through LoadAddrCodeIfNeeded whenever IsNineDigitCode rejects the stored code value.
 * AddEmrPatientInfo lets the user pick a patient and edit it, then stamps and inserts the record
 * and reloads the current page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Markup;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        private async Task FillRegisteredAddrCodes(Dictionary<string, object> data)
        {
            // The caches are created lazily under the same lock that guards the lookups further
            // down.
            lock (_addrLock)
            {
                _addrNameToCode = _addrNameToCode ?? new Dictionary<string, string>();
                _addrCodeToName = _addrCodeToName ?? new Dictionary<string, string>();
            }
            // The dictionary indexer throws if a key is absent; only a null value is turned into
            // an empty string here.
            string text = data["PatientRegisteredPermanentResidenceProvinceCode"]?.ToString();
            if (text == null)
            {
                text = "";
            }
            string temp = text;
            string text2 = data["PatientRegisteredPermanentResidenceProvince"]?.ToString() ?? "";
            string text3 = data["PatientRegisteredPermanentResidenceProvinceCodeValue"]?.ToString() ?? "";
            if (!IsNineDigitCode(text3))
            {
                string result = await LoadAddrCodeIfNeeded(text2, temp);
                data["PatientRegisteredPermanentResidenceProvinceCodeValue"] = result;
                // The name first falls back to GetDefaultAddrName of the raw code. It is replaced
                // only when the resolved code is found in _addrCodeToName, so an unknown code
                // keeps the default name.
                data["PatientRegisteredPermanentResidenceProvince"] = GetDefaultAddrName(temp);
                string value = "";
                lock (_addrLock)
                {
                    if (_addrCodeToName?.TryGetValue(result, out value) ?? false)
                    {
                        data["PatientRegisteredPermanentResidenceProvince"] = value;
                    }
                }
            }
            string text4 = data["PatientRegisteredPermanentResidenceCityCode"]?.ToString() ?? "";
            string text5 = data["PatientRegisteredPermanentResidenceCity"]?.ToString() ?? "";
            string text6 = data["PatientRegisteredPermanentResidenceCityCodeValue"]?.ToString() ?? "";
            // The city goes through the same resolve-then-rename steps as the province, using the
            // city keys.
            if (!IsNineDigitCode(text6))
            {
                string result2 = await LoadAddrCodeIfNeeded(text5, text4);
                data["PatientRegisteredPermanentResidenceCityCodeValue"] = result2;
                data["PatientRegisteredPermanentResidenceCity"] = GetDefaultAddrName(text4);
                string value2 = "";
                lock (_addrLock)
                {
                    if (_addrCodeToName?.TryGetValue(result2, out value2) ?? false)
                    {
                        data["PatientRegisteredPermanentResidenceCity"] = value2;
                    }
                }
            }
        }

        /// <summary>
        /// Because this is async void, no exception can reach the caller, so the catch below is the
        /// only error handling.
        /// </summary>
        private async void AddEmrPatientInfo()
        {
            try
            {
                HisIdrsPatientListFgm fgm = new HisIdrsPatientListFgm();
                fgm.Model.Begin = Begin;
                fgm.Model.End = End;
                fgm.Model.Init();
                // GetValueOrDefault treats a null dialog result as a cancel, which ends the flow
                // without saving.
                if (new FragmentDialogWindow(fgm, null).ShowDialog().GetValueOrDefault())
                {
                    dynamic selectedDataItem = fgm.Model.SelectedDataItem;
                    EditEmrPatientInfoFgm fgm2 = new EditEmrPatientInfoFgm();
                    fgm2.Model.SetData(selectedDataItem);
                    if (new FragmentDialogWindow(fgm2, null).ShowDialog().GetValueOrDefault())
                    {
                        dynamic data = fgm2.Model.GetData();
                        // After the edited data is mapped onto the entity, the id, hospital,
                        // operator and time are set here and override any form values.
                        ThirdIdrsEmrPatientInfo entity = DbDataConvert.ParseCamelCase<ThirdIdrsEmrPatientInfo>(data);
                        entity.Id = SnowflakeTool.NextId().ToString();
                        entity.HospitalCode = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode;
                        entity.OperatorId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DoctorId.ToString();
                        entity.OperationTime = DateTime.Now;
                        // The insert is awaited before the success message and the reload, so a
                        // failed insert goes to the catch and skips both.
                        await ThirdIdrsEmrPatientInfoAutoApi.Insert(entity);
                        ShowSuccessMsg("保存成功！");
                        await LoadData(PageIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("发生错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                // This runs on success, failure and cancel alike, and it is skipped when Loading
                // is null.
                Loading?.Hide();
            }
        }
    }
}
