/*
 * Shows a dialog with a patient's insurance medication history. The window's constructor copies
 * the person code, medication type, name and ID number into HistoryMedicationWinVM and then calls
 * InitData, which sets the title and runs the search at once. The search builds a parameter
 * dictionary from the person code and the date range, which defaults to the last month. It passes
 * that to a service created for the medication type and stores the returned list in FEEDETAIL5205;
 * any exception is shown as a message instead.
 */
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Util;


namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// HistoryMedicationWin.xaml 的交互逻辑
    /// </summary>
    public partial class HistoryMedicationWin : DialogFragmentModal
    {
        public HistoryMedicationWin()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before the model is
        /// filled. All four values must be set before InitData, because it reads Name and IdNumber
        /// for the title, and the search reads PersonCode and MedTypeCode.
        /// </summary>
        public HistoryMedicationWin(string personCode, string medTypeCode, string name, string idNumber):this()
        {
            Model.PersonCode = personCode;
            Model.MedTypeCode = NumberUtil.ToInt(medTypeCode);
            Model.Name = name;
            Model.IdNumber = idNumber;
            Model.InitData();
        }
    }

    public class HistoryMedicationWinVM : ModalViewModel
    {
        /// <summary>
        /// These are plain fields, unlike the GetValue/SetValue properties below; only the search
        /// reads them, and the window sets them before InitData.
        /// </summary>
        public string PersonCode;
        public int MedTypeCode;

        public HistoryMedicationWinVM()
        {
            // The default range runs from one month back to now, with both bounds taken when the
            // view model is created.
            BEGNTIME_5205 = DateTime.Now.AddMonths(-1);
            ENDTIME_5205 = DateTime.Now;
            // The command is created in the constructor, so InitData's null-conditional call finds
            // it; the handler does not use its argument, which is why InitData passes null.
            SearchCommand5205 = new ActionCommand(OnSearchCommand5205, 500);
        }
        public void InitData()
        {
            Title = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51196) + Name + btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51206) + IdNumber;
            SearchCommand5205?.Execute(null);
        }
        public ICommand SearchCommand5205
        {
            get
            {
                return (ICommand)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51226));
            }

            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51226));
            }
        }

        /// <summary>
		/// 开始时间(出院时间)
		/// </summary>
        public DateTime? BEGNTIME_5205
        {
            get
            {
                return (DateTime?)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51264));
            }

            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51264));
            }
        }

        /// <summary>
		/// 结束时间(出院时间)
		/// </summary>
        public DateTime? ENDTIME_5205
        {
            get
            {
                return (DateTime?)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51294));
            }

            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51294));
            }
        }

        /// <summary>
		/// 医保用药查询结果
		/// </summary>
        public List<YbHistoryMedication> FEEDETAIL5205
        {
            get
            {
                return (List<YbHistoryMedication>)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51322));
            }

            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51322));
            }
        }

        public String Name
        {
            get
            {
                return (String)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2114));
            }

            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2114));
            }
        }

        public String IdNumber
        {
            get
            {
                return (String)this.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51352));
            }

            set
            {
                this.SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51352));
            }
        }

        private void OnSearchCommand5205(object obj)
        {
            try
            {
                // A new service is created on each search from the current MedTypeCode, so the
                // medication type must be set before the command runs.
                var service = YBService.New(MedTypeCode, true);
                // The begin date uses DateTimeUtil's start format and the end date its end format;
                // a cleared date yields a null value under its key rather than a missing key.
                var param = new Dictionary<string, object>
                {
                    {  btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51372) , PersonCode },
                    { btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51388) , BEGNTIME_5205?.ToString(DateTimeUtil.DateFormatStart) },
                    { btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(51408) , ENDTIME_5205?.ToString(DateTimeUtil.DateFormatEnd) }
                };
                // The whole result list is replaced on each successful search.
                FEEDETAIL5205 = service.HistoryMedicationQuery(param);
            }
            catch (Exception ex)
            {
                // On failure, FEEDETAIL5205 keeps the previous results and only the message is
                // shown; if Messager is null, the error is dropped.
                Messager?.Error(ex.Message);
            }
        }
    }
}
