/*
 * Deletes a selected patient's cached medical record front page data and loads the list this view
 * model shows. SubmitDelete checks that a patient is selected and asks for confirmation. It then
 * sends a delete call to the IDRS service, removes the cached record through the HIS API and shows
 * a loading message meanwhile. onInit prepares the IDRS API, the lab code mappings and the
 * dictionary converter before loading the first 50-row page. lisAreaName maps an address field
 * name to a prefix of the region code stored for an ID card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.IDRS.Api;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM: ListViewModel<dynamic>
    {
        protected override async void SubmitDelete()
        {
            // A patient without a PatientId counts as no selection, so nothing is deleted.
            if (Patient == null || Patient.PatientId == null)
            {
                ShowErrorMsg("请选择删除的数据,前往病案首页标识归档中搜索", Constant.IconType.Error);
                return;
            }

            // Any answer other than Yes leaves the data untouched.
            if (WdWinUtils.AskYesNo("确定删除病案首页标识归档缓存中的数据?", "提示") != System.Windows.MessageBoxResult.Yes) return;

            try
            {
                Loading?.Show("正在删除....");
                // The service call runs before the cache delete; an exception from either skips
                // what follows and is shown by the catch.
                IDRSApi.CallDeleteService(IDRSServiceId.EMR_病案首页, $"归档缓存数据查询-删除-{Patient.Id}");
                //清除标识归档缓存的数据
                await RenneZa.Api.V2.His.Api.ThirdIdrsEmrPatientInfoApi.Delete(Patient.Id);
            }
            catch (Exception e)
            {
                ShowErrorMsg($"删除失败-{e.Message}", Constant.IconType.Error);
            }
            finally
            {
                // Runs on success and on failure, so the loading indicator is always closed.
                Loading?.Hide();
            }
        }

        protected async  override void onInit()
        {
            try
            {
                //需要做字典转换
                IDRSApi = new IDRSApi();
                await IDRSApi.Init();
                var listMapping = await RenneZa.Api.V2.His.Api.ThirdIdrsDictLabMappingApi.ListMapping(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode) ?? new List<RenneZa.His.Models.Db.ThirdIdrsDictLabMapping>();
                // ToDictionary throws on a duplicate FromCode, and the catch then reports it. The
                // converter init, page size and data load below are then skipped.
                LabMappings = listMapping.ToDictionary(x => x.FromCode, x => x);
                await IdrsDictConvert.Init();
                PageSize = 50;
                await LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg($"初始化数据失败-{e.Message}", Constant.IconType.Error);
            }
            finally
            {
                // Cleared whether or not initialization succeeded.
                WaitMessage = null;
            }

        }
        public async Task<string> lisAreaName(string addrName, string idCard)
        {
            if ((!string.IsNullOrEmpty(addrName) && addrName != ""))
            {                
                // The list holds only idCard, so the body runs once.
                foreach (var item in new List<string> { idCard })
                {
                    var address = await RenneZa.Api.V2.His.Api.ThirdIdrsAddressApi.ListByidCard(item) ?? new List<RenneZa.His.Models.Db.ThirdIdrsAddress>();
                    if (!(address.Count == 0))
                    {
                        // Only the first address returned is used.
                        var currentAddr = ((List<RenneZa.His.Models.Db.ThirdIdrsAddress>)address)[0];
                        string Ncc = currentAddr.Ncc;
                        // Province names take 2 characters, city names 4 and district names 6. A
                        // code "ABCDEF" gives "AB", "ABCD" or "ABCDEF". A code shorter than the
                        // requested length makes Substring throw.
                        switch(addrName)
                        {
                            case "出生地省份":
                                return Ncc.Substring(0, 2);
                            case "出生地城市":
                                return Ncc.Substring(0, 4);
                            case "出生地区县" :
                                return Ncc.Substring(0, 6);
                            case "工作单位地址省份":
                                return Ncc.Substring(0, 2);
                            case "工作单位地址城市":
                                return Ncc.Substring(0, 4);
                            case "工作单位地址区县":
                                return Ncc.Substring(0, 6);
                            case "家庭地址省份":
                                return Ncc.Substring(0, 2);
                            case "家庭地址城市":
                                return Ncc.Substring(0, 4);
                            case "家庭地址区县":
                                return Ncc.Substring(0, 6);
                            case "户口地址省份":
                                return Ncc.Substring(0, 2);
                            case "户口地址城市":
                                return Ncc.Substring(0, 4);
                            case "户口地址区县":
                                return Ncc.Substring(0, 6);
                        }
                    }
                }
            }
            // Reached for an empty name, no stored address or a name matching no case.
            return null;
        }
    }
}
