/*
 * Code-behind for a prescription-editing window. The constructors set the module id and pass their
 * arguments to the view model's InitData. SetYzInfo preloads existing order and cost rows into the
 * view model. InitialCommand binds the view-model handlers to commands, then focuses the drug
 * search box. OnCommandPreviewKeyDown handles the Enter key according to the Tag of the control
 * that raised it, then passes every key event to the base focus-move handler.
 */
namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using RenneZa.His.Models.Model;
    using RenneZa.His.MenZhen.ViewModel;
    using RenneZa.Common.Command;
    using RenneZa.Common.Constant;

    public partial class ZyCfWindow
    {
        public Action<List<MzYzRecViewModel>, List<MzYzCostRecViewModel>> ActionFragmentClosed { get; set; }

        /// <summary>
        /// Static and not const, so it is read at construction time and copied into Model.ModuleId
        /// by the parameterless constructor.
        /// </summary>
        public static int MODULE_ID = 101200;

        public ZyCfWindow()
        {
            this.InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent and sets the module id before Model is used
        /// in this body.
        /// </summary>
        public ZyCfWindow(List<object> jieDanDeptList, bool isMbEdit, string zsCode, dynamic SelectJiuZhenPatient) : this()
        {
            this.Model.Fragment = this;
            Model.Title = "处方";
            this.Model.InitData(jieDanDeptList, isMbEdit, zsCode, SelectJiuZhenPatient);
        }

        public void SetYzInfo(List<MzYzRecViewModel> yzModelLst, List<MzYzCostRecViewModel> yzFyModelLst)
        {
            if (yzModelLst != null)
            {
                yzModelLst.ForEach(c =>
                {
                    // Orders whose YzThing is null, empty or whitespace are not added to YzList.
                    if (!String.IsNullOrWhiteSpace(c.YzThing) )
                    {
                        this.Model.YzList.Add(c);
                    }                    
                });
                // The shared frequency, count, route and entrustment fields come from element 0
                // even if that element was skipped above. For example, if the first row is blank
                // and the second is filled, only the second row is listed, but the frequency still
                // comes from the first row.
                if (yzModelLst.Count > 0)
                {
                    MzYzRecViewModel model = yzModelLst[0];
                    this.Model.YZPLCode = model.FrequenceCode;
                    this.Model.FS = model.FuShu.ToString();
                    this.Model.GYCode = model.DrugWayCode;
                    this.Model.ZT = model.DoctorZt;
                }
            }
            if (yzFyModelLst != null)
            {
                // Cost rows are added without any filtering, in their given order.
                yzFyModelLst.ForEach(c =>
                {
                    this.Model.YzFyList.Add(c);
                });
            }
        }

        protected override async void InitialCommand()
        {
            base.InitialCommand();
            this.Model.CommandYpAdd = new ActionCommand(this.Model.OnCommandYpAdd, 500);
            this.Model.CommandYpDel = new ActionCommand(this.Model.OnCommandYpDel, 500);
            this.Model.CommandYpMoveUp = new ActionCommand(this.Model.OnCommandYpMoveUp, 500);
            this.Model.CommandYpMoveDown = new ActionCommand(this.Model.OnCommandYpMoveDown, 500);
            this.Model.CommandSave = new ActionCommand(this.Model.OnCommandSave, 500);
            this.Model.CommandClose = new ActionCommand(this.Model.OnCommandClose, 500);
            this.Model.CommandPreviewKeyDown = new ActionCommand(OnCommandPreviewKeyDown, 500);
            this.Model.CommandCalculateTotal = new ActionCommand(this.Model.OnCommandCalculateTotal, 0);

            // InitialCommand returns to its caller at this await, so the commands are already
            // assigned while the 300 ms wait runs and sboxYp is focused afterwards.
            await Task.Delay(300);
            this.sboxYp.Focus();
        }

        private void OnCommandPreviewKeyDown(object obj)
        {
            try
            {
                KeyEventArgs keyEvent = obj as KeyEventArgs;
                if (keyEvent != null)
                {
                    // Only an unhandled Return is examined here; any other key goes straight to
                    // the base focus handling.
                    if (keyEvent.Key == Key.Return && !keyEvent.Handled)
                    {
                        if (keyEvent.OriginalSource is System.Windows.FrameworkElement)
                        {
                            var element = keyEvent.OriginalSource as System.Windows.FrameworkElement;
                            if (Object.Equals(element.Tag, "YpAddAvoid"))
                            {
                                keyEvent.Handled = true;
                                this.Model.OnCommandYpAdd(null);
                            }
                            else if (Object.Equals(element.Tag, "CtrlOnly")
                                || Object.Equals(element.Tag, "CtrlOnlyNoRtn"))
                            {
                                // These tags suppress Enter without running any action.
                                keyEvent.Handled = true;
                            }
                            else if (Object.Equals(element.Tag, "CtrlEnter"))
                            {
                                keyEvent.Handled = true;
                                this.Model.OnCommandSave(null);
                            }
                            else if (Object.Equals(element.Tag, "GoToNext"))
                            {
                                // Handled stays false here, so the base call below still receives
                                // an unhandled event.
                                RenneZa.Common.Util.FocusUtil.MoveFocusToNext();
                            }
                        }
                    }
                }
                // This runs for every event, including ones marked handled above.
                base.OnCommandMoveFocus(obj);
            }
            catch (Exception ex)
            {
                // Any exception from the handlers is shown as an error message instead of
                // propagating.
                base.Messager.Send(ex.Message, IconType.Error);
            }
        }
    }
}
