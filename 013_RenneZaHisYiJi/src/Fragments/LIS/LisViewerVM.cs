/*
 * Holds the state of a lab result viewer. Init stores the passed record as CheckInfo, then awaits
 * a DAO query keyed by its CHECK_NO and CHECK_TYPE and places the returned rows in
 * CheckResultList. Both success and failure are reported through ShowErrorMsg, with an Info or an
 * Error icon.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Emr.Main.Dao;
using RenneZa.His.Models.Db;
using RenneZa.His.YiJi.ViewModel;

namespace RenneZa.His.YiJi.Fragments.LIS
{
    public class LisViewerVM : LisPacsRidViewerVMBase
    {
        public LisViewerVM()
        {
            // Keys are the strings "0" and "1", so a lookup with the integer 0 or 1 finds no
            // entry; each key maps to an XML file name.
            DataTypeMap = new Dictionary<dynamic, dynamic>()
            {
                {"0","Word.xml"},
                {"1","Ris.xml"}
            };
        }
        /// <summary>
        /// 检验检查项目
        /// </summary>
        public List<YjApplyJyResultDetail> CheckResultList
        {
            get { return (List<YjApplyJyResultDetail>)GetValue(); }
            set { SetValue(value); }
        }

       
        public Dictionary<dynamic, dynamic> DataTypeMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        public async void Init(dynamic checkInfo)
        {
            // Set before loading, because LoadData reads CHECK_NO and CHECK_TYPE from this value.
            CheckInfo = checkInfo;
            try
            {
                await LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("报告加载失败！" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 加载报告数据
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                // CheckInfo is dynamic, so a missing CHECK_NO or CHECK_TYPE fails only at runtime
                // and lands in the catch below.
                CheckResultList = await LisPacsRisDao.GetCheckResultList(CheckInfo.CHECK_NO, CheckInfo.CHECK_TYPE);
                ShowErrorMsg("加载成功！", IconType.Info);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"报告加载失败！错误原因：{ex.Message}", IconType.Error);
            }
        }
    }
}
