/*
 * Moves a case template to another template type once the user confirms. Edit checks the target
 * type's hospital code, loads the template's full record, and checks that the template belongs to
 * that hospital. It then asks the user, builds a key/value model and sends it to
 * DictCaseTmplApi.Edit. Last, it reloads the list for the currently selected type.
 */
using btFy13pd5uf4WC4h18;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Windows;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public partial class BingLiTemplateFragmentVM : ModalViewModel
    {
        public async Task Edit(BingLiTemplateType type, dynamic t)
        {
            try
            {
                if (string.IsNullOrEmpty(type.HospCode))
                {
                    this.ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(145006), IconType.Error);
                    return;
                }
                // The full record is fetched before the hospital-membership check because the
                // model below needs its fields, so this server call runs even when a later check
                // rejects the edit.
                dynamic template = await this.GetTemplateDetail(t.Id);
                // Because t is dynamic, the runtime type of HospCodes decides what Contains does:
                // if it is a string, this is a substring test, not an exact match against a list.
                if (!t.HospCodes.Contains(type.HospCode))
                {
                    this.ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(145056), IconType.Error);
                    return;
                }
                string id = kgbOBx7BanbFa22Hp9.ol99ukmDA(3452);
                // If the template has no HospCode, the value passed to Contains is null and the
                // call throws, so the edit ends in the catch block instead of being refused here.
                if (id.Contains(template.HospCode?.ToString()))
                {
                    this.ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(145108), IconType.Error);
                    return;
                }
                string tip4 = kgbOBx7BanbFa22Hp9.ol99ukmDA(145126);
                // The prompt is filled with the template title and the target type's name. Any
                // answer other than Yes leaves everything unchanged.
                if (WdWinUtils.AskYesNo(string.Format(tip4, (object)t.Title, type.Name), kgbOBx7BanbFa22Hp9.ol99ukmDA(6576)) != MessageBoxResult.Yes)
                {
                    return;
                }
                // The model takes its content fields from the fetched template and its ownership
                // fields (type Id, DeptId, UserId, IsSys, IsPrivate) from the target type.
                // Dictionary.Add throws on a repeated key, so each key string must be distinct,
                // including the two that both carry template.Name.
                Dictionary<string, object> model = new Dictionary<string, object>();
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(7524), template.TmplId);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(99598), type.Id);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(141242), template.Name);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(93586), template.Category);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(141274), template.Author);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(93662), template.SpellCode);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(93698), template.ClassCode);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(93688), template.Code);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(93674), template.IsActive);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(107750), template.IsHideClass);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(107778), template.DimUse);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(93796), template.IsLisTran);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(93738), template.IsOverhauls);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(1004), template.Remark);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(141300), template.SchoolDisturbTime);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(141316), template.IsChooseLessTime);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(145204), template.Name);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(99908), template.RoutInp);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(1186), template.RoutOut);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(107666), template.RfreTime);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(107454), template.DeathLimitTimes);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(94822), template.InitInpLimit);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(34170), type.DeptId);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(24318), type.UserId);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(141352), type.IsSys);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(141366), type.IsPrivate);
                // The timestamp comes from the local clock at the moment of sending.
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(141388), DateTime.Now);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(99892), template.HospCode);
                model.Add(kgbOBx7BanbFa22Hp9.ol99ukmDA(141412), 1);
                await DictCaseTmplApi.Edit(model);
                this.ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(143824), IconType.Success);
                // The refresh uses SelectedType, not the type the template was moved to.
                this.LoadTemplateList(this.SelectedType);
            }
            catch (Exception ex)
            {
                // Any exception from the checks, the fetch, the dynamic binding or the API ends up
                // here, with its message appended to the prefix.
                this.ShowErrorMsg(kgbOBx7BanbFa22Hp9.ol99ukmDA(145274) + ex.Message, IconType.Error);
            }
        }
    }
}
