/*
 * Registers an inpatient record with the insurance service and reports the outcome through the
 * caller's callback. ExecZyRegisterAsync takes the register data from the callback parameter, or
 * loads it through ZyRegisterInfoApi, and checks its state. It copies the record's fields into a
 * request, calls the service, and saves the returned upload id with status "0" on the patient
 * record. Every member and method name is resolved at runtime from StringTable through the private
 * helpers, which build C# runtime binder call sites. Success or failure, the callback runs once in
 * the finally block.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 华信医保
    /// </summary>
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// 登记
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override async Task ExecZyRegisterAsync(YBCallbackParameter parameter)
        {
            object zyRegister = null;
            // Only an ExpandoObject is accepted; any other Data type, or null, leaves zyRegister
            // null and ends in the "数据为空" exception below.
            var data = parameter.Data as ExpandoObject;
            if (data != null) zyRegister = data;
            // Starts as success; only the catch blocks turn IsOk to false.
            var callbackObject = new YBCallbackObject { IsOk = true };
            try
            {
                if (zyRegister == null) throw new Exception("数据为空");

                object registerInfo = null;
                object registerNo = ReadDynamicMember(zyRegister, StringTable.StringLookup.Lookup(210812));
                // Calls a static string method, chosen by name, on registerNo; its result must
                // convert to bool. When true, the incoming data itself is used as the register
                // record and no query is made.
                if (InvokeDynamicStatic(typeof(string), StringTable.StringLookup.Lookup(199342), registerNo))
                {
                    registerInfo = zyRegister;
                }
                else
                {
                    // Calls a static ZyRegisterInfoApi method with the hospital code and
                    // registerNo; the returned value must be awaitable, and its result becomes the
                    // register record.
                    dynamic query = InvokeDynamicStatic(typeof(ZyRegisterInfoApi), StringTable.StringLookup.Lookup(404940), RenneZa.His.Common.His.his.HospitalCode, registerNo);
                    registerInfo = await query;
                }

                // Also catches a query whose awaited result is null.
                if (registerInfo == null) throw new Exception(StringTable.StringLookup.Lookup(404984));

                object registerState = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219760));
                // Calls a string instance method on the literal "0" with the record's state as
                // argument; a true result stops registration with an exception.
                if (InvokeDynamicOnString("0", StringTable.StringLookup.Lookup(212564), registerState))
                    throw new Exception(StringTable.StringLookup.Lookup(405030));

                var input = new Dictionary<string, object>();
                // Nineteen fields are copied from the record under new key names, and the whole
                // set is nested under one key of input.
                var registerData = new Dictionary<string, object>();
                registerData[StringTable.StringLookup.Lookup(193098)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(204574));
                registerData[StringTable.StringLookup.Lookup(131102)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(205300));
                registerData[StringTable.StringLookup.Lookup(193928)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(205384));
                registerData[StringTable.StringLookup.Lookup(205394)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(205406));
                registerData[StringTable.StringLookup.Lookup(205418)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(205444));
                registerData[StringTable.StringLookup.Lookup(196512)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219428));
                registerData[StringTable.StringLookup.Lookup(196534)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219450));
                registerData[StringTable.StringLookup.Lookup(405060)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219472));
                registerData[StringTable.StringLookup.Lookup(405092)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219094));
                registerData[StringTable.StringLookup.Lookup(405128)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219130));
                registerData[StringTable.StringLookup.Lookup(310590)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(218346));
                registerData[StringTable.StringLookup.Lookup(170176)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219668));
                registerData[StringTable.StringLookup.Lookup(170688)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219200));
                registerData[StringTable.StringLookup.Lookup(405168)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219270));
                registerData[StringTable.StringLookup.Lookup(405190)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219292));
                registerData[StringTable.StringLookup.Lookup(405210)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219312));
                registerData[StringTable.StringLookup.Lookup(205794)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(205814));
                registerData[StringTable.StringLookup.Lookup(205834)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(205852));
                registerData[StringTable.StringLookup.Lookup(405232)] = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219594));
                input[StringTable.StringLookup.Lookup(216296)] = registerData;

                YBException ex = null;
                string output = null;
                string method = StringTable.StringLookup.Lookup(224916);
                // CallService reports failure by returning a YBException and passes the reply text
                // back through the ref output. The rethrow lands in the YBException catch, so
                // context.Exception and Source are not set on that path.
                ex = CallService(context, method, StringTable.StringLookup.Lookup(224928), input, ref output, "", false, "");
                if (ex != null) throw ex;

                // The reply must be JSON with an "output" object; one of its string fields becomes
                // UploadId below.
                var resultObj = JsonConvert.DeserializeObject<JObject>(output).Value<JObject>("output");

                // Only the listed properties are set; Id, HospCode and RegisterId come from the
                // register record, whether it came from the input or from the query.
                await ZyPatientZybaAutoApi.Update(new ZyPatientZyba
                {
                    Id = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(209280)),
                    HospCode = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(219710)),
                    RegisterId = ReadDynamicMember(registerInfo, StringTable.StringLookup.Lookup(248230)),
                    OpDate = DateTime.Now,
                    OpUserId = RenneZa.His.Common.His.his.UserId.ToString(),
                    Status = "0", //0代表已登记
                    UploadId = resultObj.Value<string>(StringTable.StringLookup.Lookup(205870))
                });
            }
            catch (YBException ex)
            {
                // Service errors are passed on unchanged, without being recorded on context.
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = ex;
                callbackObject.IsOk = false;
            }
            catch (Exception ex)
            {
                // Any other error, including binder failures from the helpers, is recorded on
                // context and wrapped in a YBException that carries only its message.
                context.Exception = ex;
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = new YBException(ex.Message, context);
                callbackObject.IsOk = false;
                callbackObject.Source = this;
            }
            finally
            {
                // Runs on success and failure alike, so the caller always gets exactly one
                // callback when one is supplied.
                if (parameter.Callback != null) parameter.Callback(callbackObject);
            }
        }

        /// <summary>
        /// 读取动态对象的成员
        /// </summary>
        private static dynamic ReadDynamicMember(object target, string name)
        {
            // A new call site is built on every read. typeof(HuaXinYbPlug) is the accessibility
            // context for binding. A missing member, on an ExpandoObject too, throws
            // RuntimeBinderException.
            var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, name, typeof(HuaXinYbPlug),
                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// 调用类型的静态方法（一个参数）
        /// </summary>
        private static dynamic InvokeDynamicStatic(Type type, string name, object argument)
        {
            // IsStaticType makes the binder treat the Type argument as the type whose static
            // method is called, not as a System.Type instance. The single argument is bound by its
            // runtime type.
            var site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(HuaXinYbPlug),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            return site.Target(site, type, argument);
        }

        /// <summary>
        /// 调用类型的静态方法（两个参数）
        /// </summary>
        private static dynamic InvokeDynamicStatic(Type type, string name, string first, object argument)
        {
            // The string argument is bound by its declared type, string, and the last argument by
            // its runtime type, so overload resolution follows what the record actually holds.
            var site = CallSite<Func<CallSite, Type, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(HuaXinYbPlug),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            return site.Target(site, type, first, argument);
        }

        /// <summary>
        /// 调用字符串的实例方法
        /// </summary>
        private static dynamic InvokeDynamicOnString(string target, string name, object argument)
        {
            // The receiver is bound as string and the argument by its runtime type; the result is
            // returned as dynamic for the caller to convert.
            var site = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(HuaXinYbPlug),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            return site.Target(site, target, argument);
        }
    }
}
