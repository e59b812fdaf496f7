/*
 * Loads, deletes and saves a patient's anesthesia records through the anesthesia record API,
 * showing any failure as an error message. Delete and save both end by calling LoadRecord, which
 * refetches the list for the current hospital and patient and selects a record by id: none after a
 * delete, the saved one after a save.
 */
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using Newtonsoft.Json;
using RenneZa.Api.V2;
using RenneZa.Common.Util;
using RenneZa.Emr.Models.Db;
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        /// <summary>
        /// 加载病历列表
        /// </summary>
        private async void LoadRecord(string recId)
        {
            try
            {
                RecList = await AnesthesiaRecApi.List(RenneZa.His.Common.His.his.HospitalCode, PatientId);
                // When the list is null or no id is given, the selection is cleared rather than
                // kept.
                if (RecList != null && !string.IsNullOrEmpty(recId))
                {
                    Record = RecList.Find(_ => _.Id == recId);
                }
                else
                {
                    Record = null;
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载病历失败！错误：" + ex.Message);
            }
        }


        /// <summary>
        /// 删除记录
        /// </summary>
        private async void Delete()
        {
            if (DataInfo == null)
            {
                ShowErrorMsg("请选择要删除的记录！");
                return;
            }
            // Any answer other than Yes cancels before the API is called.
            if (WdWinUtils.AskYesNo("确定要删除此记录！") != MessageBoxResult.Yes) return;
            try
            {
                await AnesthesiaRecApi.Delete(DataInfo.Id);
                // LoadRecord is not awaited, and its own try block reports its errors.
                LoadRecord(null);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("删除记录失败！错误:" + ex.Message);
            }
        }

        /// <summary>
        /// 保存记录
        /// </summary>
        private async void SaveRecord()
        {
            if (DataInfo == null)
            {
                ShowErrorMsg("没有记录需要保存！");
                return;
            }
            try
            {
                // A fresh object is filled by SaveRecordInfo and then given DataInfo's id, so the
                // save targets the selected record.
                var dataInfo = new AnesthesiaRec();
                SaveRecordInfo(dataInfo);
                dataInfo.Id = DataInfo.Id;
                await AnesthesiaRecApi.Save(dataInfo);
                // ShowErrorMsg is reused for the success notice, with a success icon.
                ShowErrorMsg("保存成功！", IconType.Success);
                LoadRecord(dataInfo.Id);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存记录失败！错误:" + ex.Message);
            }
        }

    }
}
