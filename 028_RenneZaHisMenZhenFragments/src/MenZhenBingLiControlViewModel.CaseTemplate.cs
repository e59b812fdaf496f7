/*
 * Moves a case's fields between this view model and a case-template management fragment, and opens
 * an external eye-inspection results page for the selected patient. SaveAsCaseTemplate copies the
 * current values into a new fragment's model and pushes that fragment onto the fragment stack.
 * SelectCaseTemplate pushes a fragment whose submit callback is ApplyCaseTemplate, which copies
 * the chosen template's values back. The two copy lists mirror each other, so a field added to one
 * must be added to the other. OpenEyeInspectionResults runs only when the MellaTix plug-in is in
 * use and a patient is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.His.MenZhen.Fragments;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.MellaTix;
using System.Diagnostics;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenBingLiControlViewModel : ListViewModel<object>
    {
        private void SaveAsCaseTemplate(object obj)
        {
            // The save path passes true here, while the select path uses the parameterless
            // constructor; the fragment's model is filled with the current values before the push.
            MzCaseTemplateManageFgm fgm = new MzCaseTemplateManageFgm(true);
            fgm.Model.ZhuSu = ZhuSu;
            fgm.Model.BingShi = BingShi;
            fgm.Model.JiWangShi = JiWangShi;
            fgm.Model.IsGuoMingShi = IsGuoMingShi;
            fgm.Model.GuoMingShi = GuoMingShi;
            fgm.Model.TiWen = TiWen;
            fgm.Model.MaiBo = MaiBo;
            fgm.Model.HuXi = HuXi;
            fgm.Model.XueYang = XueYang;
            fgm.Model.XueTang = XueTang;
            fgm.Model.CanHouXueTang = CanHouXueTang;
            fgm.Model.XueYaDi = XueYaDi;
            fgm.Model.XueYaGao = XueYaGao;
            fgm.Model.PingJunYa = PingJunYa;
            fgm.Model.TiJian = TiJian;
            fgm.Model.ChuLi = ChuLi;
            fgm.Model.ShenGao = ShenGao;
            fgm.Model.TiZhong = TiZhong;
            fgm.Model.XinLv = XinLv;
            fgm.Model.SuiJiXueTang = SuiJiXueTang;
            fgm.Model.BMI =BMI;
            fgm.Model.YouYanShiLi = YouYanShiLi;
            fgm.Model.YouYanJiaoZhengShiLi = YouYanJiaoZhengShiLi;
            fgm.Model.YouYanYanYa = YouYanYanYa;
            fgm.Model.ZuoYanShiLi = ZuoYanShiLi;
            fgm.Model.ZuoYanJiaoZhengShiLi = ZuoYanJiaoZhengShiLi;
            fgm.Model.ZuoYanYanYa = ZuoYanYanYa;
            // Unlike SelectCaseTemplate, this path sets no ActionSubmited callback on the
            // fragment.
            Fragment.FragmentStackPush(new FragmentHolder(fgm));
        }

        private void SelectCaseTemplate(object obj)
        {
            MzCaseTemplateManageFgm fgm = new MzCaseTemplateManageFgm();
            // ApplyCaseTemplate is registered as ActionSubmited before the push, so it is the
            // method handed the fragment's model.
            fgm.ActionSubmited = ApplyCaseTemplate;
            Fragment.FragmentStackPush(new FragmentHolder(fgm));
        }

        private void ApplyCaseTemplate(ModalViewModel model)
        {
            // The direct cast throws InvalidCastException for any model that is not an
            // MzCaseTemplateManageVM. Every assignment below is unconditional, so each current
            // value is overwritten even where the template's value is empty.
            MzCaseTemplateManageVM vm = (MzCaseTemplateManageVM)model;
            ZhuSu = vm.ZhuSu;
            BingShi = vm.BingShi;
            JiWangShi = vm.JiWangShi;
            IsGuoMingShi = vm.IsGuoMingShi;
            GuoMingShi = vm.GuoMingShi;
            TiWen = vm.TiWen;
            MaiBo = vm.MaiBo;
            HuXi = vm.HuXi;
            XueYang = vm.XueYang;
            XueTang = vm.XueTang;
            CanHouXueTang = vm.CanHouXueTang;
            XueYaDi = vm.XueYaDi;
            XueYaGao = vm.XueYaGao;
            PingJunYa = vm.PingJunYa;
            TiJian = vm.TiJian;
            ChuLi = vm.ChuLi;
            ShenGao = vm.ShenGao;
            TiZhong = vm.TiZhong;
            XinLv = vm.XinLv;
            SuiJiXueTang = vm.SuiJiXueTang;
            BMI = vm.BMI;
            YouYanShiLi = vm.YouYanShiLi;
            YouYanJiaoZhengShiLi = vm.YouYanJiaoZhengShiLi;
            YouYanYanYa = vm.YouYanYanYa;
            ZuoYanShiLi = vm.ZuoYanShiLi;
            ZuoYanJiaoZhengShiLi = vm.ZuoYanJiaoZhengShiLi;
            ZuoYanYanYa = vm.ZuoYanYanYa;
        }


        /// <summary>
        /// 跳转至眼科视光仪器采集结果页面
        /// </summary>
        /// <param name="obj"></param>
        private void OpenEyeInspectionResults(object obj)
        {
            // When the plug-in is not in use, the method returns silently and shows no message.
            if (!MellaTixPlug.IsUse)
            {
                return;
            }
            if (patientInfo == null)
            {
                ShowErrorMsg("请选择病人以加载数据！", RenneZa.Common.Constant.IconType.Warning);
                return;
            }
            try
            {
                // The first two entries would be joined as "cardNo=A1&orgSign=u2" for the values
                // A1 and u2. The fixed idCard segment is placed ahead of the joined pairs in the
                // URL.
                Dictionary<string, object> entity = new Dictionary<string, object>();
                entity.Add("cardNo", patientInfo.cardNo);
                entity.Add("orgSign", RenneZa.His.Common.His.his.UserId);
                entity.Add("hospitalId", patientInfo.patientId);
                entity.Add("orgCode", RenneZa.His.Common.His.his.OrganizationCode);
                string idCard = "415089";
                string param = string.Join("&", entity.Select(m => m.Key + "=" + m.Value));
                Process.Start(MellaTixPlug.webUrl + "/his2hrp/eyeInspectionResults.htm?" + idCard + "&" + param);
            }
            catch (Exception ex)
            {
                // Any exception from building the URL or from Process.Start is shown as a warning
                // instead of being propagated.
                ShowErrorMsg("操作异常：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
            }
        }
    }
}
