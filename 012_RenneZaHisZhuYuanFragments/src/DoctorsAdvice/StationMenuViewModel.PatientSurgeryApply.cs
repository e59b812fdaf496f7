/*
 * Opens a surgery screen for the selected patient from the station menu; the menu parameter
 * decides which fragment, if any, is pushed onto the fragment stack.
 */
using System.Dynamic;
using RenneZa.His.Models.View;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.ZhuYuan.Fragments.Surgery;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        /**
           * 手术类型菜单
           */
        private void PatientSurgeryApply(object param)
        {
            // Every option needs a selected patient, so without one the user is alerted and
            // nothing opens.
            if (PatientInfo == null)
            {
                WdWinUtils.Alert("请选择左侧的病人！", "错误");
                return;
            }
            // int.Parse throws on a non-numeric parameter; numbers other than 1 to 3 do nothing.
            var type = int.Parse(param.ToString());
            if (type == 1)
            {//此手术类型  部分已经选了，后续全部从选中的病人上触发
                var model = new SurgeryApplyFragment(PatientInfo);
                model.Model.Title = string.Format("手术管理-{0}床 {1}-手术申请", PatientInfo.BedNumber, PatientInfo.Name);
                // The submit callback is left empty.
                model.Model.ActionSubmited = (isadd)
                    =>
                {
                };
                Fragment.FragmentStackPush(new FragmentHolder(model, false));
            }
            else if (type == 2)
            {
                // Option 2 opens the patient's application list, with the same title and no
                // callback.
                var model = new PatientApplysFragment(PatientInfo);
                model.Model.Title = string.Format("手术管理-{0}床 {1}-手术申请", PatientInfo.BedNumber, PatientInfo.Name);
                Fragment.FragmentStackPush(new FragmentHolder(model, false));
            }
            else if (type == 3)
            {
                // Option 3 opens nothing and only alerts.
                WdMessageBox.Alert("没有数据", "错误");
            }

        }
    }
}
