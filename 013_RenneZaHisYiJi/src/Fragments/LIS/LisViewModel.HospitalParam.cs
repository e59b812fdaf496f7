/*
 * Backs a view model for 检验 and 检查 requests. It builds display maps for check status and type,
 * reads a file download password from the hospital parameters, loads a patient's check list and
 * fetches the result details for one check. ListPatientByMzCheck fills CheckList and selects its
 * first entry; ListTestResult fetches the details of one check and passes each detail row to
 * GetResult. A loading indicator wraps each remote call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using System.Windows.Controls.Primitives;
using System.Collections.Concurrent;
using RenneZa.His.Models;
using RenneZa.His.YiJi.ViewModel;
using RenneZa.Lis;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Dao;
namespace RenneZa.His.YiJi.Fragments.LIS
{
    public partial class LisViewModel : ListViewModel<object>
    {

        /// <summary>
        /// Each map is keyed by the int value of its enum member, so a lookup must use an int, not
        /// the enum itself.
        /// </summary>
        public async void HospitalParam()
        {
            DictSysParam me;
            CheckStatusMap = new Dictionary<object, object>
            {
                {(int)CheckStatusMode.Tjz,"已开检查"},
                {(int)CheckStatusMode.Ywz,"已接受"},
                {(int)CheckStatusMode.Bgz,"报告中"},
                {(int)CheckStatusMode.Bgs,"已审核"},
                {(int)CheckStatusMode.Bgj,"已签名"},
                {(int)CheckStatusMode.Ywc,"已完成"},
                {(int)CheckStatusMode.Yqx,"已取消"},
                {(int)CheckStatusMode.Ytdyy,"已退单"}
            };
            CheckTypeMap = new Dictionary<object, object>
            {
                {(int)CheckTypeMode.Lis,"检验"},
                {(int)CheckTypeMode.Pacs,"检查"},
                {(int)CheckTypeMode.Ris,"放射"},
                {(int)CheckTypeMode.Keshi,"科室" }
            };
            DataTypeMap = new Dictionary<object, object>
            {
                {(int)CheckTypeMode.Lis,"申请Lis"},
                {(int)CheckTypeMode.Pacs,"申请Pacs"},
            };

            IsShowSelect = false;

            var lists = await LisApiUtils.HospitalParamDatas(
                   RenneZa.His.Common.His.his.HospitalCode
                    );
            // The static password changes only when a parameter with the key exists and its value
            // is not blank; a null list or a missing entry keeps the earlier value.
            me = lists?.FirstOrDefault(x => string.Equals(x.Code, LisConstant.FILE_DOWNLOAD_PWD_KEY));
            if (me != null && !string.IsNullOrWhiteSpace(me.Value))
            {
                LisConstant.FILE_DOWNLOAD_PWD = me.Value.Trim();
            }
        }
        public async Task ListPatientByMzCheck(string patientCode,object patientInfo)
        {
            try
            {
                // The return happens inside try, so the finally block still calls Hide.
                if (string.IsNullOrWhiteSpace(patientCode))
                {
                    return;
                }
                Loading?.Show();
                // A true MzZyFlag sends SysConstant.ZY, otherwise SysConstant.MZ.
                var res = await LisPacsRisDao.ListPatientCheck(
                       patientCode,
                    MzZyFlag?SysConstant.ZY:SysConstant.MZ,RenneZa.His.Common.His.YIJI_TYPE) ;//医技类型（0：检验，1：检查，2：全部）
                CheckList = res;
                // An empty or null result leaves SelectedCheck at its earlier value.
                if (CheckList?.Count > 0)
                {
                    SelectedCheck = CheckList[0];
                }
                PatientInfo = patientInfo;
            }
            catch 
            {
                // After any failure, CheckList and PatientInfo are left unchanged.
                Messager?.Warning("查询病人就诊申请出错");
            }
            finally
            {
                Loading?.Hide();
            }

        }

        public async void ListTestResult(dynamic checkInfo)
        {
            if (checkInfo == null)
            {
                return;
            }
            try
            {
                // The list is cleared first, so a skipped type or a failed call shows no stale
                // results.
                CheckResultList = null;
                Loading?.Show();
                int res = RenneZa.Common.Util.NumberUtil.ToInt(checkInfo.xmlx);//0 检验，3 影像，4 病理，5 检验组
                // Only xmlx values 3 to 8 fetch details; for example, 0 leaves CheckResultList
                // null.
                if (res > 2 && res < 9)
                {
                    dynamic k = await LisPacsRisDao.ListOneLisPacsRisInfo(checkInfo);
                    CheckResultList = k?.lisPacsRisResultDetailList;
                    CheckResultList?.ForEach(x =>{
                        GetResult(checkInfo,x);
                    });
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Messager?.Warning("查询检查结果出错");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public void GetResult(dynamic checkInfo,object o )
        {
            // The item type is mapped through ListHis2LisJylx and converted to an integer; if that
            // gives null, the id is an empty string.
            string id = NumberUtil.GetAsInteger(LisDao.ListHis2LisJylx(checkInfo.xmlx))?.ToString()??"";
            ReportResultLoad.Instance().getResult(id, o);
        }
    }
}
