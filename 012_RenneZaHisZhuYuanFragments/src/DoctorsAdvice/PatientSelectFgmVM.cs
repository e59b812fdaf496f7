/*
 * View model for the patient picker dialog. The caller passes in a candidate list and a date range
 * to Init, which asks ZhuYuanUtils which register ids have records for that range and print type.
 * Only matching patients are published through PatientList, each starting unselected. The two
 * commands then mark every listed patient as selected or unselected by flipping IsSelected on the
 * shared objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 选择患者ViewModel
    /// </summary>
    public class PatientSelectFgmVM:ModalViewModel
    {
        public PatientSelectFgmVM()
        {
            Title = "选择患者";
            // Both commands are built with the same extra argument of 500, passed to ActionCommand
            // as it stands.
            SelectAllCommand=new ActionCommand(OnSelectAllCommand, 500);
            CleanCommand =new ActionCommand(OnCleanCommand, 500);
        }

        #region 命令
        /// <summary>
        /// UI命令：全选
        /// </summary>
        public ICommand SelectAllCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// UI命令：清空选择
        /// </summary>
        public ICommand CleanCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        #endregion

        /// <summary>
        /// 患者列表
        /// </summary>
        public List<ZhuYuanRegisterInfo> PatientList
        {
            get { return (List<ZhuYuanRegisterInfo>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 患者
        /// </summary>
        public object Patient
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// async void, so callers cannot await it; any exception, including a null patientList, is
        /// caught below and shown as an error message instead of escaping.
        /// </summary>
        public async void Init(List<ZhuYuanRegisterInfo> patientList,string printType,DateTime begin,DateTime end,List<Object> sexDatas)
        {
            try
            {
                List<string> regIdList = new List<string>();
                patientList.Select(p => p.RegisterId).ToList().ForEach(p => regIdList.Add(p));

                // Joins the ids into one quoted, comma-separated string, e.g. ids A and B give
                // 'A','B'; an empty list leaves it as "".
                string registerId = "";
                regIdList?.ForEach(p =>
                {
                    if (string.IsNullOrEmpty(registerId))
                    {
                        registerId = "'" + p + "'";
                    }
                    else
                    {
                        registerId = registerId + ",'" + p + "'";
                    }
                });

                string showType = "";
                // Only "住院" and "医保" choose a code; any other printType sends an empty code and an
                // empty final flag instead of "0".
                switch (printType)
                {
                    case "住院":
                        showType = SysConstant.ZlDanGyCode;
                        break;
                    case "医保":
                        showType = SysConstant.YbZlDanGyCode;
                        break;
                }
                List<dynamic> codeData = await ZhuYuanUtils.ListZhiLiaoDanPatient(His.Common.His.his.HospitalCode, registerId, begin.ToString(HisUtils.DateFomatLong), end.ToString(HisUtils.DateFomatLong), showType,(printType=="住院"||printType=="医保")?"0":"");
                // On no data the dialog alerts and returns early, leaving PatientList unchanged;
                // the finally block still clears WaitMessage.
                if (codeData == null || codeData?.Count==0)
                {
                    WdWinUtils.Alert(@"抱歉，在"+begin.ToString($"{HisUtils.DateFomatLong}") + @"至"+ end.ToString($"{HisUtils.DateFomatLong}") + @"期间，暂无可查询的患者信息！", @"提示");
                    return;
                }
                // A set makes the per-patient membership test below a hash lookup instead of a
                // list scan.
                HashSet<string> codeSet = new HashSet<string>();
                codeData.Select(p => p.RegisterId).ToList().ForEach(code => codeSet.Add(code));

                List<ZhuYuanRegisterInfo> pList = new List<ZhuYuanRegisterInfo>();
                patientList.ForEach(p =>
                {
                    if (codeSet.Contains(p.RegisterId))
                    {
                        // Mutates the caller's own objects, so selections left over from an
                        // earlier load are cleared before display.
                        p.IsSelected = false;
                        pList.Add(p);
                    }
                });
                PatientList =pList;
            }
            catch (System.Exception e)
            {
                ShowErrorMsg("初始化异常：" + e.Message, IconType.Error);
            }
            finally
            {
                // Runs on every exit path, success, early return or exception, so a wait indicator
                // never stays up.
                WaitMessage = null;
            }
        }

        /// <summary>
        /// <see cref="SelectAllCommand"/>
        /// </summary>
        private void OnSelectAllCommand(object obj)
        {
            // Null-safe: before Init has published a list, both commands do nothing.
            PatientList?.ForEach(p => p.IsSelected=true);
        }
        /// <summary>
        /// <see cref="CleanCommand"/>
        /// </summary>
        private void OnCleanCommand(object obj)
        {
            PatientList?.ForEach(p => p.IsSelected=false);
        }
    }
}
