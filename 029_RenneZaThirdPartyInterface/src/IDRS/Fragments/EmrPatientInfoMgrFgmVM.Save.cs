/*
 * Saves one patient record held in a dynamic object. It validates the record, and if the record
 * has no Id it inserts it as a new local row. It then posts a copy of the fields to the IDRS
 * service, with keys lowercased, organization data added, addresses normalized and dictionary
 * values converted. On success it stores the uploader and time both in the database and on the
 * object. Any error shows a message, and the outer finally always hides the loading indicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client.Data;
using RenneZa.ThirdParty.Interface.IDRS.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        public async Task Save(dynamic p)
        {
            try
            {
                Loading?.Show("操作中");

                string error = OnValidate(p);
                if (!string.IsNullOrEmpty(error))
                {
                    ShowErrorMsg("验证失败：" + error);
                    return;
                }

                //如果ID属性为空，说明是新曾加记录
                if (string.IsNullOrEmpty(p.Id))
                {
                    // The new record gets a snowflake Id, hospital, operator and time, and these
                    // are copied back onto p so the upload and the list carry them.
                    ThirdIdrsEmrPatientInfo info = DbDataConvert.ParseCamelCase<ThirdIdrsEmrPatientInfo>(p);
                    info.Id = SnowflakeTool.NextId().ToString();
                    info.HospitalCode = his.HospitalCode;
                    info.OperatorId = his.DoctorId.ToString();
                    info.OperationTime = DateTime.Now;
                    await ThirdIdrsEmrPatientInfoAutoApi.Insert(info);
                    p.Id = info.Id;
                    p.HospitalCode = info.HospitalCode;
                    p.OperatorId = info.OperatorId;
                    p.OperationTime = info.OperationTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    info = null;
                }

                // The cast needs p to behave as a string-keyed dictionary. Keys are lowercased, so
                // "Id" becomes "id", but the keys set just below stay uppercase.
                var data = (IDictionary<string, Object>)p;
                Dictionary<string, object> param = new Dictionary<string, object>();
                foreach (var kvp in data)
                {
                    param[kvp.Key.ToLower()] = kvp.Value;
                }

                // A missing birth date stays null instead of becoming a string.
                param["DATE_OF_BIRTH"] = p.DATE_OF_BIRTH?.ToString("yyyy-MM-dd");
                param["ORG_CODE"] = IDRSApi.OrgCode;
                param["ORG_NAME"] = IDRSApi.OrgName;

                // The address fields are normalized and awaited before the dictionary codes are
                // converted.
                await NormalizeAddrFields(param);
                ConvertDictFields(param, IDRSDict.emr_patient_info);

                try
                {
                    IDRSApi.CallPostService(IDRSServiceId.emr_patient_info, param);

                    // data still uses the original key casing, so "Id" reads the Id assigned at
                    // insert for new records.
                    ThirdIdrsEmrPatientInfo info = new ThirdIdrsEmrPatientInfo()
                    {
                        Id = data["Id"].ToString(),
                        UploadUserId = his.DoctorId.ToString(),
                        UploadTime = DateTime.Now
                    };
                    await ThirdIdrsEmrPatientInfoAutoApi.Update(info);

                    p.UploadTime = DateTime.Now;
                    p.UploadUserId = his.DoctorId.ToString();

                    ShowSuccessMsg("数据上传成功");
                }
                catch (Exception err)
                {
                    // A failed post or update shows its message and returns, and the outer finally
                    // still hides the loading indicator.
                    ShowErrorMsg("数据上传失败：" + err.Message);
                    return;
                }
                finally
                {
                    data = null;
                    param = null;
                }
            }
            catch (Exception err)
            {
                ShowErrorMsg("错误：" + err.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
