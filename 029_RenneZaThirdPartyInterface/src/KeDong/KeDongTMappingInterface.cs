/*
 * Connects a mapping table to a remote API and also works as a pusher of data fields. As a mapping
 * interface, it turns search input into query parameters, stamps editor info on rows, and uploads
 * mapping models in batches of 50 as camel-cased JSON. It turns each row the server returns into a
 * cache record. As a pusher, it posts one item from a work context and writes the response back
 * into that context. The shared `context` object holds the current interface, base table and
 * search parameters, and `List`, `Upload`, `BuildSaveData` and `GetDbData` all read it.
 * `GetContext` must therefore supply the interface and table first.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using BribeFen.TDataWork.Pusher;
using BribeFen.TMapping;
using RenneZa.ThirdParty.Interface.KeDong.Fragments;

namespace RenneZa.ThirdParty.Interface.KeDong
{
    /// <summary>
    /// Inherits the key/value property storage and data-field plumbing from `TDataFieldPusher`, and
    /// implements the mapping contract through `ITMappingInterface`.
    /// </summary>
    public class KeDongTMappingInterface : TDataFieldPusher, ITMappingInterface
    {


        public KeDongTMappingInterface() : base()
        {
            // Starts with a null interface and table, so `GetContext` takes its else branch and
            // keeps this one instance for the object's lifetime.
            this.context = new TMappingInterfaceContenxt(null, null);
            this.IsEnable = true;
            // With this default, a failed `Push` shows an error window and cancels the work
            // context instead of throwing.
            this.IsShowError = true;
        }

        TMappingInterfaceContenxt context;

        /// <summary>
        /// Only `Interface` and `BaseTable` are replaced here, so any `SearchParams` already on the
        /// shared context stay in place from one call to the next.
        /// </summary>
        public TMappingInterfaceContenxt GetContext(TMappingInterface mInterface, TMappingBaseTable baseTable)
        {
            if (context == null)
            {
                context = new TMappingInterfaceContenxt(mInterface, baseTable);
            }
            else
            {
                context.Interface = mInterface;
                context.BaseTable = baseTable;
            }

            return context;
        }

        #region 公用
        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="key">搜索</param>
        /// <param name="pageSize">每页显示条数</param>
        /// <param name="index">页码</param>
        /// <returns></returns>
        public Task<TPaged<IDictionary<string, object>>> List(string key, int pageSize, int index)
        {
            // Page numbers start at 0 and the row range is 1-based and inclusive: pageSize 20,
            // index 2 gives StartNo 41 and EndNo 60.
            int startNo = pageSize * index + 1;
            int endNo = pageSize * (index + 1);
            var sqlParams = new Dictionary<string, object>();
            sqlParams["Interface"] = context.Interface.Code;
            sqlParams["Table"] = context.BaseTable.MappingTableCode;
            sqlParams["StartNo"] = startNo;
            sqlParams["EndNo"] = endNo;
            sqlParams["Key"] = key;
            sqlParams["HospitalCode"] = RenneZa.His.Common.His.his.HospitalCode;

            // When the context has no search parameters, a new dictionary is used, and the writes
            // below go only to that local dictionary.
            var searchParams = context.SearchParams ?? new Dictionary<string, object>();

            // For the "Fee" table, the prescription type maps to a record type: "zhongyao" gives
            // C, "zhongcaoyao" gives R, and "xiyao" or "zhongchengyao" gives W. A missing or
            // unknown value gives an empty string, and `TryGetValue` lets the key be absent.
            if ("Fee".Equals(context.BaseTable.MappingTableCode))
            {
                //收费
                var RecordType = "";
                object feePrescriptionType;
                searchParams.TryGetValue("PrescriptionType", out feePrescriptionType);
                if (object.Equals("zhongyao", feePrescriptionType))
                {
                    RecordType = "C";
                }
                else if (object.Equals("zhongcaoyao", feePrescriptionType))
                {
                    RecordType = "R";
                }
                else if (object.Equals("xiyao", feePrescriptionType) || object.Equals("zhongchengyao", feePrescriptionType))
                {
                    RecordType = "W";
                }
                searchParams["RecordType"] = RecordType;
            }
            else if ("Prescription".Equals(context.BaseTable.MappingTableCode))
            {
                //处方
                string ClinicType = "";
                // Unlike the Fee branch, this reads through the indexer, so PrescriptionType must
                // already be present. Outpatient or emergency prescriptions become "1", agreed
                // prescriptions become "3", anything else becomes "". The result overwrites the
                // same key.
                if (object.Equals("门诊处方", searchParams["PrescriptionType"]) || object.Equals("急诊处方", searchParams["PrescriptionType"]))
                {
                    ClinicType = "1";
                }
                else if (object.Equals("协定处方", searchParams["PrescriptionType"]))
                {
                    ClinicType = "3";
                }
                searchParams["PrescriptionType"] = ClinicType;
                searchParams["HospitalCode"] = RenneZa.His.Common.His.his.WsjCode;
            }
            else if ("Recipedetail".Equals(context.BaseTable.MappingTableCode))
            {
                //处方
                string ClinicType = "";
                // Reverse of the Prescription branch: ClinicType "1" or "2" becomes the outpatient
                // or emergency label and is written to PrescriptionType. Any other value gives an
                // empty label. HospitalCode is replaced with WsjCode in both of these branches.
                if (object.Equals("1", searchParams["ClinicType"]))
                {
                    ClinicType = "门诊处方";
                }
                else if (object.Equals("2", searchParams["ClinicType"]))
                {
                    ClinicType = "急诊处方";
                }
                searchParams["PrescriptionType"] = ClinicType;
                searchParams["HospitalCode"] = RenneZa.His.Common.His.his.WsjCode;
            }
            return null;
        }

        /// <summary>
        /// Modifies each row in place, adding the current user's id, name and the local time, then
        /// returns the same list instance.
        /// </summary>
        public Task<List<IDictionary<string, object>>> Save(List<IDictionary<string, object>> list)
        {
            return Task.Run(() =>
            {
                foreach (IDictionary<string, object> item in list)
                {
                    item["Editor"] = RenneZa.His.Common.His.his.UserId;
                    item["EditorName"] = RenneZa.His.Common.His.his.UserName;
                    item["EditDate"] = DateTime.Now;
                }
                return list;
            });
        }

        public Task<List<IDictionary<string, object>>> Delete(List<IDictionary<string, object>> list)
        {
            return Task.Run(() =>
            {
                foreach (IDictionary<string, object> item in list)
                {
                }
                return list;
            });
        }

        public Task<List<IDictionary<string, object>>> Upload(List<TMappingModel> list)
        {
            return Task.Run(() =>
            {
                // The camel-case resolver applies to the whole request body that is serialized
                // below.
                var serializeSettings = new JsonSerializerSettings()
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver()
                };

                List<IDictionary<string, object>> result = new List<IDictionary<string, object>>();
                //上传数据每次最多50条
                var pageSize = 50;
                for (int i = 0; i < list.Count; i += pageSize)
                {
                    // Uses the remainder for the last batch: 120 models are sent as 50, 50 and
                    // then 20, starting at i = 100.
                    int count = list.Count - i >= pageSize ? pageSize : list.Count - i;
                    List<Object> items = new List<Object>(list.GetRange(i, count).Select((data) =>
                    {
                        // Each model becomes upload data for the current base table and then goes
                        // through `ParseCamelCase` with '_' as the separator.
                        return Renneza.Service.Client.Data.DbDataConvert.ParseCamelCase(data.ToUploadData(context.BaseTable, true), '_');
                    }));

                    // Every request body has the shape {"items":[...]} and holds at most pageSize
                    // entries.
                    var objectStr = JsonConvert.SerializeObject(new Dictionary<string, object>(){
                        { "items", items} }, Formatting.None, serializeSettings);
                    var uploadResult = KeDongApi.Post(context.BaseTable.UploadApi, objectStr, false);
                    if (uploadResult.Exception == null)
                    {
                        //缓存
                        JArray uploadItemResult = uploadResult.Data.Value<JArray>("list");
                        List<IDictionary<string, object>> list_altz = new List<IDictionary<string, object>>();
                        for (int j = 0; j < uploadItemResult.Count; j++)
                        {
                            JObject row = (JObject)uploadItemResult[j];
                            list_altz.Add(BuildSaveData(context.BaseTable.UploadApi, row));
                        }
                        //保存数据
                        this.Save(list_altz);

                        // `result` gets the same dictionary instances that were passed to `Save`.
                        result.AddRange(list_altz);
                    }
                    else
                    {
                        // The first failed batch ends the upload. `result` then holds only rows
                        // from earlier batches, and later batches are never sent. Violation items
                        // go through a JSON round trip so they can be read as `ViolationItem`
                        // objects.
                        KeDongResultFgm.ShowErrorWindow("数据上传失败", Api, uploadResult.Code, uploadResult.Message, uploadResult.ViolationItems != null ? JsonConvert.DeserializeObject<List<ViolationItem>>(JsonConvert.SerializeObject(uploadResult.ViolationItems)) : null);
                        return result;
                    }
                }


                return result;
            });
        }

        /// <summary>
        /// Every cache row starts with upper-case editor, date, status "0" and hospital columns.
        /// The three known upload APIs then add identifiers taken from the server row, and any
        /// other API gets only the common columns.
        /// </summary>
        private IDictionary<string, object> BuildSaveData(string api, JObject uploadResult)
        {
            Dictionary<string, object> map = new Dictionary<string, object>()
            {
                { "EDITOR", RenneZa.His.Common.His.his.UserId},
                { "EDITORNAME",  RenneZa.His.Common.His.his.UserName},
                { "EDITDATE",  DateTime.Now},
                { "STATUS",  "0"},
                { "HOSP_CODE", RenneZa.His.Common.His.his.HospitalCode }
            };

            if (KeDongConfig.Table.Upload_FeeDetails_V1.Equals(api))
            {
                //当前缓存后再保存一次
                map["INVOICE_NO"] = uploadResult.Value<string>("feeSeq");
                map["RECORD_NO"] = uploadResult.Value<string>("recordNo");
                object recordType = null;
                // Reads back the RecordType that `List` wrote for the Fee table. It stays null
                // when the context has no search parameters or the key is missing.
                context.SearchParams?.TryGetValue("RecordType", out recordType);
                map["RECORD_TYPE"] = recordType;
            }
            else if (KeDongConfig.Table.Upload_PrescriptionDetails_V1.Equals(api))
            {
                //当前缓存后再保存一次
                map["HOSP_CODE"] = uploadResult.Value<string>("orgRecipeNo");
                map["FEE_NO"] = uploadResult.Value<string>("feeSeq");
                map["RECORD_NO"] = uploadResult.Value<string>("recordNo");
            }
            else if (KeDongConfig.Table.Upload_Orders_V1.Equals(api))
            {
                //当前缓存后再保存一次
                map["FEE_NO"] = uploadResult.Value<string>("feeSeq");
                map["RECORD_NO"] = uploadResult.Value<string>("recordNo");
            }
            return map;
        }

        public Task<List<IDictionary<string, object>>> DeleteUpload(List<TMappingModel> list)
        {
            // Removing uploaded data isn't available through this interface, and every call
            // throws.
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// 获取对应数据库
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public IDictionary<string, object> GetDbData(TMappingModel item)
        {
            // Adds the active search filter to the model's database row, so a stored row records
            // which prescription type it was fetched under. The Fee branch keeps the raw object,
            // while the other two branches store its string form.
            Dictionary<string, object> dbData = item.ToDbData(context.BaseTable);

            if ("Fee".Equals(context.BaseTable.MappingTableCode))
            {
                //收费
                dbData["SearchParams_PrescriptionType"] = context.SearchParams?["PrescriptionType"];

            }
            else if ("Prescription".Equals(context.BaseTable.MappingTableCode))
            {
                //处方
                dbData["SearchParams_PrescriptionType"] = context.SearchParams?["PrescriptionType"]?.ToString();
            }
            else if ("Recipedetail".Equals(context.BaseTable.MappingTableCode))
            {
                //处方
                dbData["SearchParams_PrescriptionType"] = context.SearchParams?["ClinicType"]?.ToString();
            }

            return dbData;
        }

        /// <summary>
        /// Each of these properties is stored in the base key/value storage under its JSON name, so
        /// serialized configuration and runtime access share the same key.
        /// </summary>
        [JsonProperty("interface_code")]
        public string InterfaceFile { get => base.GetString("interface_code"); set => SetValue(value, "interface_code"); }

        [JsonProperty("api")]
        public string Api { get => base.GetString("api"); set => SetValue(value, "api"); }

        [JsonProperty("data_id")]
        public string DataId { get => (string)GetValue("data_id"); set => SetValue(value, "data_id"); }

        [JsonProperty("is_show_error")]
        public bool IsShowError { get => GetBool("is_show_error"); set => SetValue(value, "is_show_error"); }

        /// <summary>
        /// DataId的数据维护数据项数据项
        /// </summary>
        [JsonProperty("field_data_id")]
        public string FieldDataId { get => base.GetString("field_data_id"); set => SetValue(value, "field_data_id"); }



        /// <summary>
        /// Posts the item stored under `DataId` to `Api`. When showing errors, the code does not
        /// return after cancelling, so the steps after the error block still run for a failed
        /// response.
        /// </summary>
        public override void Push(TDataWorkContext context)
        {
            var data = context[DataId];
            try
            {
                var response = KeDongApi.Post(Api, JsonConvert.SerializeObject(data), false);
                if (response.Exception != null)
                {
                    if (IsShowError)
                    {
                        var dataFields = context.GetDataFields(FieldDataId);
                        if (response.ViolationItems != null)
                        {
                            if (dataFields?.Count > 0)
                            {
                                response.ViolationItems = new List<Dictionary<string, string>>(response.ViolationItems.Select((vi) =>
                                {
                                    // Each violation's "Field" gets the name of the data field
                                    // whose Code equals its ViolationCode, or null when no field
                                    // matches.
                                    vi["Field"] = dataFields.Find((df) => df.Code.Equals(vi["ViolationCode"] ?? ""))?.Name;
                                    return vi;
                                }));
                            }
                        }

                        KeDongResultFgm.ShowErrorWindow("数据校验失败", Api, response.Code, response.Message, response.ViolationItems != null ? JsonConvert.DeserializeObject<List<ViolationItem>>(JsonConvert.SerializeObject(response.ViolationItems)) : null);
                        context.Exception = response.Exception;
                        context.IsCancel = true;
                    }
                    else
                    {
                        throw response.Exception;
                    }
                }
                // Violation items go into the context under the message key whether or not the
                // call failed.
                context[KeDongConfig.Api.V1.Default.Data_Message] = response.ViolationItems;
                JObject data_reponse = response.Data;

                var objectKey = null as string;

                // An object response goes under "data" as a dictionary and an array response goes
                // under "list_data" as a list. The field definitions configured for that key are
                // then added to the context.
                if (data_reponse?.Type == JTokenType.Object)
                {
                    objectKey = "data";
                    context[objectKey] = data_reponse.ToObject<Dictionary<string, object>>();
                }
                else if (data_reponse?.Type == JTokenType.Array)
                {
                    objectKey = "list_data";
                    context[objectKey] = data_reponse.ToObject<List<Dictionary<string, object>>>();
                }
                if (!string.IsNullOrEmpty(objectKey))
                {
                    var kv = DataFieldsList.Find((df) => objectKey.Equals(df.Key));
                    if (kv != null)
                    {
                        context.AddDataFields(objectKey, kv.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override Dictionary<string, List<TDataField>> GetDataFieldsList(Dictionary<string, List<TDataField>> filled)
        {
            // Keeps any existing message field list, but always resets "data" and "list_data" to
            // empty lists, replacing whatever the base class returned for them.
            var dfl = base.GetDataFieldsList(filled) ?? new Dictionary<string, List<TDataField>>();
            dfl[KeDongConfig.Api.V1.Default.Data_Message] = dfl.ContainsKey(KeDongConfig.Api.V1.Default.Data_Message) ? dfl[KeDongConfig.Api.V1.Default.Data_Message] : new List<TDataField>();
            dfl["data"] = new List<TDataField>();
            dfl["list_data"] = new List<TDataField>();
            return dfl;
        }

        protected override List<TDataField> OnAddDataFields(string dataId)
        {
            // The message key is given one fixed, hidden String field, whose code is the key
            // itself, named "校验信息". Every other id is handled by the base class.
            if (KeDongConfig.Api.V1.Default.Data_Message.Equals(dataId))
            {
                return JsonConvert.DeserializeObject<List<TDataField>>(
                    "[{\"Index\":1,\"Code\":\"" + KeDongConfig.Api.V1.Default.Data_Message + "\",\"Name\":\"校验信息\",\"Type\":\"String\",\"IsView\":false}]");
            }
            return base.OnAddDataFields(dataId);
        }
    }
}
