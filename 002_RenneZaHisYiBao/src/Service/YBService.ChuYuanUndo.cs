using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Service
{
    public partial class YBService
    {
        /// <summary>
        /// 撤销出院（医保菜单命令）：undoes the insurance discharge of the inpatient in the
        /// parameter. The outcome reaches the caller only through the callback.
        /// </summary>
        public static async Task OnChuYuanUndoCommand(YBCommandParameter parameter)
        {
            YBCallbackObject yobj = new YBCallbackObject { Source = parameter };
            YBService ybService = null;
            try
            {
                var patient = parameter.Data as YBZhuYuanPatient;
                if (patient == null)
                {
                    throw new YBException("未获取到病人的信息", new YBContext());
                }

                ybService = New(parameter.YBId, parameter.YbContextVM?.NewContext(), true);
                ybService.Input(InputProperty.OptDate, HisUtils.GetDate().ToString(YBContact.DATETIME_FORMAT));
                ybService.InitBuss(patient.AreaType, patient);
                // The discharge being undone was registered by an earlier service, so this
                // instance is told of it before ChuYuanUndo checks the flag.
                ybService.IsChuYuan = true;
                ybService.ChuYuanUndo(patient);
            }
            catch (YBException e)
            {
                yobj.IsOk = false;
                yobj.Exception = e;
            }
            catch (Exception e)
            {
                yobj.IsOk = false;
                if (ybService != null)
                {
                    ybService.Context.Exception = e;
                }
                yobj.Exception = new YBException(e.Message, ybService?.Context ?? new YBContext { Exception = e });
            }
            finally
            {
                parameter.Callback?.Invoke(yobj);
            }
        }

        private sealed partial class CostDetailBatch
        {
            /// <summary>
            /// The batch's items, filled by MapCostDetail in row order.
            /// </summary>
            internal List<YBZhuYuanCostDetailItem> detailList;

            /// <summary>
            /// The batch's cost IDs joined by commas.
            /// </summary>
            internal StringBuilder sbIds;
        }
    }
}
