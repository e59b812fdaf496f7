/*
 * Checks the selected sales record, requests its uploaded sales entries and keeps only those with
 * a positive wplslsh. It then pushes a text-input panel whose task passes the entered text, the
 * record, the kept entries and Caption to FetchAsync. Any exception thrown along the way ends Load
 * and is shown as an error message instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;


using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Component;

using RenneZa.Common.Constant;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<dynamic>
    {
        public override async Task Load()
        {
            try
            {
                var patient = Patient;
                var rec = SelectedRec;

                if (rec == null || rec.xsfs == 1 || rec.xsfs == 1 || !StringTable.StringLookup.Lookup(411242).Equals(rec.xszt))
                {
                    throw new Exception("没有销售记录无需打印");
                }

                // A null mxList becomes an empty list with Count 0. Loading stops once the detail
                // count reaches mxCount; for example, 3 details against an mxCount of 3 stops it.
                var details = (List<dynamic>)rec.mxList ?? new List<dynamic>();
                if (details.Count >= rec.mxCount)
                {
                    throw new Exception(StringTable.StringLookup.Lookup(411318));
                }

                // Caption picks the identifier sent in the request: ghh when it equals lookup 804,
                // otherwise zyh. Caption is also handed on to FetchAsync.
                string Caption = patient.mzOrZy;

                var req = new Dictionary<string, object>()
                {
                    { "organizationCode", RenneZa.His.Common.His.his.HospitalCode },
                    { "admissionId", rec.mzh },
                    { StringTable.StringLookup.Lookup(411362), rec.cfh },
                    { StringTable.StringLookup.Lookup(409048), rec.fph },
                    { StringTable.StringLookup.Lookup(411416), rec.xm },
                    { StringTable.StringLookup.Lookup(411442), StringTable.StringLookup.Lookup(804).Equals(Caption) ? rec.ghh : rec.zyh },
                    { StringTable.StringLookup.Lookup(411480), Caption },
                    { StringTable.StringLookup.Lookup(411496), StringTable.StringLookup.Lookup(798) },
                    { StringTable.StringLookup.Lookup(411508), rec.ghh }
                };

                List<dynamic> list = await RaldaVioYbApi.ListYbUploadXiaoShouTracingCode(req);

                if ((list == null) || (!list.Any()))
                {
                    throw new Exception("无相关销售记录");
                }

                // Entries whose wplslsh is zero or negative are dropped, and an empty result stops
                // the load.
                list = list.FindAll((p) =>
                {
                    long wplslsh = p.wplslsh;
                    if (wplslsh <= 0L)
                    {
                        return false;
                    }
                    return true;
                });
                if (!list.Any())
                {
                    throw new Exception("无同步成功的可查询的记录");
                }

                var input = new TextInputPanel("销售查询", "请确认是否追溯销售(0-关闭；1-打开)", "")
                {
                    Task = xsStr => FetchAsync(xsStr, rec, list, Caption)
                };

                // Load returns once the panel is pushed. The query itself runs later, when the
                // panel invokes its Task with the entered text.
                MgrPanelVm.Fragment.FragmentStackPush(new FragmentHolder(input, false));
            }
            catch (Exception ex)
            {
                ShowErrorMsg("销售主单追溯查询 => " + ex.Message, IconType.Error);
            }
        }
    }
}
