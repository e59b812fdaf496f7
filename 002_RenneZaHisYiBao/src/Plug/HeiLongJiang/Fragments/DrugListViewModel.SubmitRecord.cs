/*
 * Sends the selected record for the current patient to the insurance plug. It first checks that a
 * record is selected, then builds a dictionary keyed by SSP codes and hands it, with the record's
 * memo, to the plug obtained from YBService.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using System.Windows;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        private void SubmitRecord(object obj)
        {
            #region sr1
            // With no selection, an error message is shown and nothing is sent.
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选择一条数据!", IconType.Error);
                return;
            }
            try
            {
                // Both values are dynamic, so their property names are only resolved at run time,
                // and a missing property throws there.
                dynamic rec = SelectedRec;
                dynamic pat = Patient;
                // Only SSP003 and SSP008 come from data; every other entry is a fixed number, an
                // empty string or null.
                var dic = new Dictionary<string, object>
                {
                    {"SSP002",""},
                    {"SSP004",null},//慢病病种编码
                    {"SSP003",pat.PATADD_IBASEINSUCODE},//个人编号 
                    {"SSP006",1},//慢病生效标识
                    {"SSP009",999},//就诊序号
                    {"SSP010",null},//就诊日期
                    {"SSP011",null},//就诊类型
                    {"SSP013",""},//医院名称
                    {"SSP015",1},//操作人
                    {"SSP016",null},//操作时间
                    {"SSP017",""},//备注
                    {"SSP008",rec.CNTTREA_IDOCISSUEDATE},//确认时间
                    {"SSP019",null},//慢病到期时间
                    {"SSP020",null},//慢病确诊医院编号
                    {"SSP021",null},//慢病年度公式编号 
                };

                // The cast throws if the returned interface is not a RaldaVioYbPlug.
                RaldaVioYbPlug plug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                // The memo travels as a separate argument, not as a dictionary entry.
                plug.f2356(dic, rec.CNTTREA_ICOMMEMO);
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so callers see the failure
                // unchanged.
                throw ;
            }
            #endregion
        }
    }
}
