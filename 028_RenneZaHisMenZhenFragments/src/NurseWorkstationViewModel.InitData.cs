/*
 * Sets up the nurse workstation's lookup data, default filters and commands, then loads patients
 * for the chosen date range. InitData waits for the local cache, keeps the intravenous routes from
 * the drug route list as infusionAwyCodeList, builds lookup maps for routes, frequencies and
 * departments, sets the default filters and then sets IsLoaded. LoadData, bound to CommandSearch,
 * returns at once until IsLoaded is true. Otherwise it posts the route codes, time range and
 * hospital code, stores the returned rows in PatientDatas and calls FilterPatients. Exceptions in
 * both methods are caught and shown as messages.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.Util;
using Renneza.Service.Client.Network;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class NurseWorkstationViewModel : ListViewModel<object>
    {
        internal async void InitData()
        {
            DateSpanDatas = new Dictionary<object, object>
            {
                {1,"今天" },
                {2,"明天" },
                {3,"最近三天" },
                {4,"最近一周" },
                {5,"最近一个月" },
                {6,"最近三个月" },
                {7,"最近半年" },
                {8,"本院区" }
            };

            TypeIndex = 0;
            try
            {
                // The route, frequency and department lists below are read from the local cache,
                // so they are read only after this wait.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                TuJinDatas = CommDataCache.DrugWayList;
                GyTuJinMap = TuJinDatas?.ToDictionary(v => v, v => v);
                //门诊静脉用药：查询excuteRouteId为静脉注射、静脉滴入、静脉推注的记录
                // The rows are the outpatient routes (cHowId, cHowName, cShowName): a route is taken by its
                // name, which carries no drug name.
                var findAll = TuJinDatas.FindAll(i =>
                {
                    string via = (i.cHowName as string) ?? (i.cShowName as string); //途径 (an empty column reads DBNull)
                    if (string.IsNullOrEmpty(via))
                        return false;
                    // The pattern is anchored at the end, so a name that ends in one of the three
                    // route words matches, while a name with text after them does not.
                    return Regex.IsMatch(via, "(静脉注射)$|(静脉滴入)$|(静脉推注)$");
                });
                // With no matching route this throws, so the catch alerts and IsLoaded stays
                // false, and every later search returns without a request.
                if ((findAll?.Count ?? 0) == 0)
                    throw new Exception("药品配置中无静脉注射路径，请联系管理员");
                // These route codes are sent as infusionAwyCodeList in every search.
                infusionAwyCodeList = new List<string>();
                foreach (var item in findAll)
                {
                    // A row whose cHowId is null still adds a null entry to the list.
                    infusionAwyCodeList.Add(item.cHowId?.ToString());
                }
                PinLvDatas = CommDataCache.FrequenceList;
                GyPinLvMap = PinLvDatas?.ToDictionary(v => v, v => v);

                var deptData = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);

                dynamic fi = new System.Dynamic.ExpandoObject();
                fi.HospitalCode = "";
                fi.Name = "dept";

                DeptMap = deptData?.ToDictionary(v => v, v => v);
                SelectedIndex = 0;
                // The search starts on today's patients, with the patient and status filters empty.
                SelectDateSpanType = 1;
                SearchKey = "";
                SelectedValue = "";
                TaCtlIndex = 1;
                // Set only after all maps and filters above are in place, because LoadData checks
                // this flag first.
                IsLoaded = true;

                var address = NetUtils.AddressRowByCurrentUrl();
                string dataAddress = address?.Name ?? "";
                // A missing address row gives an empty name, which leaves IsTransfusionRec false.
                IsTransfusionRec = dataAddress.Contains("demo");
            }
            catch (Exception e1)
            {
                WdWinUtils.Alert(e1.Message);
            }
            // The commands are created after the catch, so they exist even when initialisation
            // failed.
            CommandSearch = new ActionCommand(LoadData, 500);
            YzCheckedCommand = new ActionCommand(OnYzCheckedCommand);
            CommandPrintSelect = new ActionCommand(PrintYzShuYeDan, 500);
            CommandPishi = new ActionCommand(OnCommandPishi, 500);
        }

        private async void LoadData(object arg1)
        {
            if (IsLoaded == false)
                return;
            try
            {
                Loading?.Show();
                var patientDatas = await Renneza.Service.Client.ServiceRequestV2
                    .Post("welcomePart_doctor.welcomePart_doctor.getDischargePatientInfo")
                    .Json()
                    .Add("infusionAwyCodeList", infusionAwyCodeList)
                    .Add("startTime", BeginTime.ToString(DateTimeUtil.DateFormatStart))
                    .Add("endTime", EndTime.ToString(DateTimeUtil.DateFormatEnd))
                    .Add(CacheConstant.HospitalCode, Common.His.his.HospitalCode)
                    .RequestList<ExpandoObject>(HttpContentType.PatientRead);
                // The new rows replace PatientDatas before FilterPatients runs.
                PatientDatas = patientDatas;
                FilterPatients();
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                // Runs on success and on failure, so the loading indicator is always hidden after
                // a search.
                Loading?.Hide();
            }
        }
    }
}
