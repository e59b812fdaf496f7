using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using BribeFen.TDataDriver;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class InsuranceUploadViewModel : ListViewModel<object>
    {
#if false // the upload-directory setting of another version (ActionMessage, WorkDriver, WdProgram, a tree-filling EditUploadSettingsFgm constructor): nothing calls it
        /// <summary>
        /// 设置上传目录
        /// </summary>
        public void SetUploadSettings(ActionMessage action)
        {
            var configJson = GetParameter(WdProgram.ProductCode);

            EditUploadSettingsFgm fgm = null;
            // fgm is declared before it is assigned so the callback can reach fgm.Model when it
            // runs. The callback must not run inside the constructor, or fgm is still null.
            fgm = new EditUploadSettingsFgm(node => {
                ((ViewModelModule) fgm.Model).Title = node.Name;

                if (!string.IsNullOrEmpty(configJson))
                {
                    // The saved setting is a JSON object. As an ExpandoObject it can be passed as
                    // a string-keyed dictionary to fill the tree. Nothing is filled the first
                    // time, while no setting exists.
                    node.FillData((IDictionary<string, object>) JsonConvert.DeserializeObject<ExpandoObject>(configJson));
                }
            });

            WorkDriver work = null;
            // work is declared before it is assigned for the same reason, so the delegate can
            // report SubmitOk or SubmitFailed on itself.
            work = new WorkDriver(async input => {
                try
                {
                    // The whole tree state is stored as one JSON string. It is the same shape that
                    // is read back on the next open.
                    var newConfigJson = JsonConvert.SerializeObject(input["treeView"]);

                    await GyParameterApi.Save(new GyParameter
                    {
                        Id = HisSysParam.SYS_PA_100257,
                        HospitalCode = ((RenneZa.His.Common.His) RenneZa.His.Common.His.his).HospitalCode,
                        SysName = "PA_100257",
                        SysValue = newConfigJson,
                        SysExplain = "上传目录设置"
                    });

                    ((RenneZa.His.Common.His) RenneZa.His.Common.His.his).SysParam[HisSysParam.SYS_PA_100257.ToString()] = newConfigJson;

                    WdWinUtils.Alert("保存成功", "提示");

                    work.SubmitOk();
                }
                catch (Exception ex)
                {
                    work.SubmitFailed(ex);
                }
            });

            var dialog = new FragmentDialogWindow(fgm);

            fgm.OnContinue += model => {
                try
                {
                    // ResultOk is reached only when ExcuteWork does not throw. On an exception the
                    // dialog stays open and the message is shown.
                    work.ExcuteWork(true);

                    dialog.ResultOk();
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message, "提示");
                }
            };

            dialog.ShowDialog();
        }

#endif
        private sealed partial class ConditionMatcher
        {
            internal void DispatchRecord(object c)
            {
                // Records failing this check are skipped before any decoding, so no list receives
                // an entry for them.
                if (IsTrue(InvokeStatic(typeof(string), Text(199342), GetValue(c, Text(405908)))))
                {
                    return;
                }

                // The stored value is converted, turned into a UTF-8 string and then parsed as a
                // string-keyed dictionary. Each step binds at runtime, so a missing member throws
                // RuntimeBinderException.
                var json = InvokeOn(Encoding.UTF8, Text(405940), InvokeStatic(typeof(Convert), Text(405962), GetValue(c, Text(405908))));
                var data = InvokeStatic(typeof(JsonConvert), Text(405998), json, typeof(Dictionary<string, object>));
                var record = new Dictionary<string, object>();

                // The key picks exactly one target list. Each branch returns, so a record is added
                // at most once. A key that matches no branch adds nothing.
                if (Text(406036).Equals(KeyValue.Key))
                {
                    FillRecord(Context.Owner.coursrinfo_fields, data, record);
                    record[Text(131424)] = Text(804);
                    Context.coursrinfo.Add(record);
                    return;
                }

                if (Text(204728).Equals(KeyValue.Key))
                {
                    FillRecord(Context.Owner.oprninfo_fields, data, record);
                    // Operation records copy these values from adminfo, so adminfo must already
                    // hold both keys before dispatch.
                    record[Text(200348)] = Context.adminfo[Text(200348)];
                    record[Text(200370)] = Context.adminfo[Text(200370)];
                    Context.oprninfo.Add(record);
                    return;
                }

                if (Text(406082).Equals(KeyValue.Key))
                {
                    FillRecord(Context.Owner.rescinfo_fields, data, record);
                    Context.rescinfo.Add(record);
                    return;
                }

                if (Text(406102).Equals(KeyValue.Key))
                {
                    FillRecord(Context.Owner.dieinfo_fields, data, record);
                    Context.dieinfo.Add(record);
                    return;
                }

                if (Text(196656).Equals(KeyValue.Key))
                {
                    FillRecord(Context.Owner.dscginfo_fields, data, record);
                    record[Text(231488)] = GetValue(Context.Owner.SelectedRec, Text(406120));
                    // The discharge record reuses the adminfo value that operation records store
                    // under a different key.
                    record[Text(200392)] = Context.adminfo[Text(200348)];
                    record[Text(131424)] = Text(804);
                    Context.dscginfo.Add(record);
                }
            }

            private void FillRecord(HashSet<string> fields, object data, Dictionary<string, object> record)
            {
                // The call site is built anew on every call, and the member is resolved by name on
                // the owner at runtime.
                var site = CallSite<Action<CallSite, InsuranceUploadViewModel, HashSet<string>, object, Dictionary<string, object>, string>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, Text(406060), null, typeof(InsuranceUploadViewModel), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                    }));
                site.Target(site, Context.Owner, fields, data, record, Text(254494));
            }

            private static object GetValue(object target, string name)
            {
                var site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, name, typeof(InsuranceUploadViewModel), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                return site.Target(site, target);
            }

            private static object InvokeStatic(Type type, string name, object argument, params Type[] typeArguments)
            {
                var site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, name, typeArguments.Length == 0 ? null : typeArguments, typeof(InsuranceUploadViewModel), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                return site.Target(site, type, argument);
            }

            private static object InvokeOn(Encoding encoding, string name, object argument)
            {
                var site = CallSite<Func<CallSite, Encoding, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(InsuranceUploadViewModel), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                return site.Target(site, encoding, argument);
            }

            private static bool IsTrue(object value)
            {
                var site = CallSite<Func<CallSite, object, bool>>.Create(
                    Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(InsuranceUploadViewModel), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                return site.Target(site, value);
            }

            private static string Text(int id)
            {
                // All member names and keys come from this table, so changing an id changes which
                // member or key is bound.
                return StringTable.StringLookup.Lookup(id);
            }
        }
    }
}
