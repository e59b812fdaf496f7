using System.Windows.Input;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Common;
using Renneza.Service.Client;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using RenneZa.His.Models;
using System.Collections.Generic;
using RenneZa.Api.V2;
using log4net;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        public ICommand CancelCommand
        {
            get
            {
                // Each read of this property builds a new ActionCommand rather than reusing one.
                // Every command in this class passes the same 500, so change them together to keep
                // them alike.
                return new ActionCommand(StartFourthAsyncOperation, 500);
            }
        }

        public ICommand RefreshPatientStatusCommand
        {
            get
            {
                return new ActionCommand(StartFifthAsyncOperation, 500);
            }
        }


        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteTracingCodeCommand
        {
            get
            {
                return new ActionCommand(StartSixthAsyncOperation, 500);
            }
        }


        public ICommand DeleteSelectTracingCodeCommand
        {
            get
            {
                return new ActionCommand(StartSeventhAsyncOperation, 500);
            }
        }

        /// <summary>
        /// 绑定
        /// </summary>
        public ICommand BindingTracingCodeCommand
        {
            get
            {
                return new ActionCommand(StartEighthAsyncOperation, 500);
            }
        }

        /// <summary>
        /// 查询 患者追溯码 3511上传状态
        /// </summary>
        public ICommand SearchUploadTCCommand
        {
            get
            {
                return new ActionCommand(SubmitSelectedRecord, 500);
            }
        }

        public ICommand SearchUploadCommand
        {
            get
            {
                // This one runs SubmitSelectedPatient, while SearchUploadTCCommand runs
                // SubmitSelectedRecord. Keep the two bindings distinct.
                return new ActionCommand(SubmitSelectedPatient, 500);
            }
        }

#if false // the 3511 query body of another version (a key table Query3511In that stands nowhere); nothing calls BuildQuery3511Data
        /// <summary>
        /// Both arguments are dynamic, so every member read here is bound at runtime. A renamed or
        /// missing member on patient or rec throws RuntimeBinderException only when this query is
        /// built, not at compile time.
        /// </summary>
        private IDictionary<string, object> BuildQuery3511Data(dynamic patient, dynamic rec)
        {
            // The same date feeds both fjgmarryType and kzrq, in yyyy-MM-dd form. When rec.fjgm is
            // null, the null-conditional gives null for both keys instead of throwing. Keys not
            // taken from patient or rec are sent as empty strings rather than left out, so the
            // dictionary always carries the full key set. The organisation code comes from casting
            // His.his, and that cast throws if the object is not a His.
            return new Dictionary<string, object>
            {
                [Query3511In.sfzhmarrySbm] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode,
                [Query3511In.sfzhm] = rec.shenfenz,
                [Query3511In.aac147Sbm] = rec.grbh,
                [Query3511In.fjgmarryType] = rec.fjgm?.ToString("yyyy-MM-dd"),
                [Query3511In.kzrq] = rec.fjgm?.ToString("yyyy-MM-dd"),
                [Query3511In.mzlx] = "",
                [Query3511In.ver] = rec.ver2695,
                [Query3511In.pageNum] = "",
                [Query3511In.pageSize] = "",
                [Query3511In.jsly] = "",
                [Query3511In.mzjldjh] = "",
                [Query3511In.blh] = "",
                [Query3511In.qzfylx] = "",
                [Query3511In.zt] = "",
                [Query3511In.ddYljgCode] = "",
                [Query3511In.dhhfFlag] = "",
                [Query3511In.hsDjh] = "",
                [Query3511In.miMaMizhong] = "",
                [Query3511In.mrh] = "",
                [Query3511In.mzJzrq] = "",
                [Query3511In.ysxzbh] = patient.yisxzbh,
                [Query3511In.msMizhong] = "",
                [Query3511In.mzDoctAAE116] = "",
                [Query3511In.mzHl7Sn] = "",
                [Query3511In.mzInfectDisease] = "",
                [Query3511In.mzJz] = "",
                [Query3511In.mzMiMa] = "",
                [Query3511In.nextZt] = "",
                [Query3511In.jzlsh] = rec.jiuzhenlsh,
                [Query3511In.nlType] = "",
                [Query3511In.zdMark] = "",
                [Query3511In.mzYsbm] = "",
                [Query3511In.mzKsbm] = "",
                [Query3511In.mzZdbm] = "",
                [Query3511In.mzZdmc] = "",
                [Query3511In.mzJsrq] = "",
                [Query3511In.mzFyze] = "",
                [Query3511In.mzCbdq] = "",
                [Query3511In.mzXzlx] = "",
                [Query3511In.mzBz] = "",
                [Query3511In.yljgCode] = rec.asd2636ybOrg,
                [Query3511In.hospitalSbm] = patient.yljgsbm
            };

        }

#endif

        /// <summary>
        /// 重置医保上传状态
        /// </summary>
        public ICommand ResetYbUploadCommand
        {
            get
            {
                return new ActionCommand(StartNinthAsyncOperation, 500);
            }
        }

        /// <summary>
        /// 点击过滤药品
        /// </summary>
        public ICommand FilterDrugCommand
        {
            get
            {
                return new ActionCommand(UpdateDrugKey, 500);
            }
        }

    }
}
