/*
 * Holds the doctor workstation's bindable patient state, with every property stored through
 * GetValue and SetValue under its own name. Three patient lists each have a selected-item
 * property, and each of these passes its grid index (0, 1 or 2) to DtgSelectionChange. The
 * selected item in JiuZhenList can be refused: DgvSelectChangeBefor(1) is asked first, and an
 * accepted item is also handed to Fragment.InitSickInfo. The tab-index setters run their change
 * handlers after storing, and MainTabIndex records the previous tab first. ReportVis falls back to
 * Visible when nothing is stored.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.View;
using RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {

        #region 左侧 就诊患者 界面
        /// <summary>
        /// 后诊队列选中
        /// </summary>
        public dynamic SelectedHouZhenItem
        {
            get { return GetValue(nameof(SelectedHouZhenItem)); }
            set
            {
                // The value is stored before DtgSelectionChange is called, so anything reading
                // SelectedHouZhenItem during that call gets the new item.
                this.SetValue(value, nameof(SelectedHouZhenItem));

                DtgSelectionChange(0, value);
            }
        }

        public List<dynamic> JiuZhenList
        {
            // The hard cast passes a stored null through but throws if a value of another type was
            // stored under this name.
            get { return (List<dynamic>)GetValue(nameof(JiuZhenList)); }
            set { SetValue(value, nameof(JiuZhenList)); }
        }

        public List<dynamic> ZhenShiDatas
        {
            get { return (List<dynamic>)GetValue(nameof(ZhenShiDatas)); }
            set { SetValue(value, nameof(ZhenShiDatas)); }
        }

        /// <summary>
        /// 就诊队列选中
        /// </summary>
        public dynamic SelectedJiuZhenItem
        {
            get { return GetValue(nameof(SelectedJiuZhenItem)); }
            set
            {
                // When DgvSelectChangeBefor(1) returns false, the setter returns without storing,
                // so the previous selection stays and neither DtgSelectionChange nor InitSickInfo
                // runs.
                if (!DgvSelectChangeBefor(1))
                    return;

                this.SetValue(value, nameof(SelectedJiuZhenItem));
                DtgSelectionChange(1, value);

                // InitSickInfo gets the same value, which may be null, only after it is stored and
                // the grid-1 selection handler has run.
                Fragment.InitSickInfo(value);
            }
        }

        public List<dynamic> JieSuJiuZhenList
        {
            get { return (List<dynamic>)GetValue(nameof(JieSuJiuZhenList)); }
            set { SetValue(value, nameof(JieSuJiuZhenList)); }
        }

        public dynamic SelectedJieSuJiuZhenItem
        {
            get { return GetValue(nameof(SelectedJieSuJiuZhenItem)); }
            set
            {
                this.SetValue(value, nameof(SelectedJieSuJiuZhenItem));
                // Index 2 marks this grid for DtgSelectionChange; unlike the grid-1 setter,
                // nothing can refuse this selection.
                DtgSelectionChange(2, value);
            }
        }




        public string SelBrlxValue
        {
            // SelBrlxValue and SelBrlxIndex are stored separately, and setting one does not update
            // the other here; the Sex and Zjlx pairs below work the same way.
            get { return GetString(nameof(SelBrlxValue)); }
            set { SetValue(value, nameof(SelBrlxValue)); }
        }

        public int SelBrlxIndex
        {
            get { return GetInt(nameof(SelBrlxIndex)); }
            set { SetValue(value, nameof(SelBrlxIndex)); }
        }
        public int PatientTabIndex
        {
            get { return GetInt(nameof(PatientTabIndex)); }
            set
            {
                SetValue(value, nameof(PatientTabIndex));
                // Paging is reset before PatientTabIndexChange runs, so the handler starts from
                // PageIndex 0 with PageSize 200 whatever page the previous tab had reached.
                this.PageIndex = 0;
                this.PageSize = 200;
                PatientTabIndexChange(value);
            }
        }

        public string PatientInfoDatas
        {
            get { return GetString(nameof(PatientInfoDatas)); }
            set { SetValue(value, nameof(PatientInfoDatas)); }
        }

        public int SelSexIndex
        {
            get { return GetInt(nameof(SelSexIndex)); }
            set { SetValue(value, nameof(SelSexIndex)); }
        }

        public string SelSexValue
        {
            get { return GetString(nameof(SelSexValue)); }
            set { SetValue(value, nameof(SelSexValue)); }
        }

        public int SelZjlxIndex
        {
            get { return GetInt(nameof(SelZjlxIndex)); }
            set { SetValue(value, nameof(SelZjlxIndex)); }
        }

        public string SelZjlxValue
        {
            get { return GetString(nameof(SelZjlxValue)); }
            set { SetValue(value, nameof(SelZjlxValue)); }
        }

        public string YiLiaoZhenHao
        {
            get { return GetString(nameof(YiLiaoZhenHao)); }
            set { SetValue(value, nameof(YiLiaoZhenHao)); }
        }

        
        #endregion

        #region 右侧
        public string SickName
        {
            // The right-hand fields are plain stored values with no side effects on set.
            get { return GetString(nameof(SickName)); }
            set { SetValue(value, nameof(SickName)); }
        }

        public string SickAge
        {
            get { return GetString(nameof(SickAge)); }
            set { SetValue(value, nameof(SickAge)); }
        }

        public string LianXiRen
        {
            get { return GetString(nameof(LianXiRen)); }
            set { SetValue(value, nameof(LianXiRen)); }
        }


        public string LianXiDianHua
        {
            get { return GetString(nameof(LianXiDianHua)); }
            set { SetValue(value, nameof(LianXiDianHua)); }
        }

        public string LianXiDiZhi
        {
            get { return GetString(nameof(LianXiDiZhi)); }
            set { SetValue(value, nameof(LianXiDiZhi)); }
        }

        public string ZhenJianHaoMa
        {
            get { return GetString(nameof(ZhenJianHaoMa)); }
            set { SetValue(value, nameof(ZhenJianHaoMa)); }
        }

        public bool IsFuZhen
        {
            get { return GetBool(nameof(IsFuZhen)); }
            set { SetValue(value, nameof(IsFuZhen)); }
        }

        public bool IsJiZhen
        {
            // IsFuZhen and IsJiZhen are independent flags; nothing in these setters keeps them
            // exclusive.
            get { return GetBool(nameof(IsJiZhen)); }
            set { SetValue(value, nameof(IsJiZhen)); }
        }
        #endregion

        #region 界面 按钮
        public int MainTabIndex
        {
            get { return GetInt(nameof(MainTabIndex)); }
            set
            {
                // PreMainTabIndex must be read before SetValue, because afterwards the getter
                // returns the new value; moving from tab 1 to tab 3 leaves PreMainTabIndex at 1
                // when MainTabIndexChange(3) runs.
                PreMainTabIndex = MainTabIndex;
                this.SetValue(value, nameof(MainTabIndex));

                MainTabIndexChange(value);
            }
        }
        /// <summary>
        /// 报告单界面隐藏还是可见
        /// </summary>
        public Visibility ReportVis {

            get
            {
                // A null result from GetValue is treated as Visible, so the report view counts as
                // shown until a value is explicitly set.
                dynamic isHospitalized = GetValue(nameof(ReportVis));
                if (isHospitalized != null)
                {
                    return (Visibility)isHospitalized;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            set
            {
                this.SetValue(value, nameof(ReportVis));
            }
        }
        #endregion 

    }
}
