/*
 * Turns calls on an interface into requests to a remote service and the replies into return
 * values. GetClient wraps the interface in a RemoteApiProxy. Each call on the proxy goes to its
 * Invoke, which passes interface methods on to LisApi.Invoke. That method keys the arguments by
 * parameter name, sends them through LisClient and then handles the reply by return type. A
 * Task<T> reply is converted once it completes, a Task reply is only checked, and any other return
 * type makes the caller wait for the reply.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Lis.Net
{
    /// <summary>
    /// The laboratory service's remote interfaces: <c>GetClient&lt;IXxxApi&gt;()</c> gives an object
    /// whose every method is a <see cref="LisClient"/> call to service "XxxApi" and the method's
    /// name, with the arguments sent under their parameter names. A failed reply throws; a result
    /// is converted into the method's return type (<c>Task&lt;T&gt;</c>, <c>Task</c> or a plain type).
    /// </summary>
    public static class LisApi
    {
        public static T GetClient<T>() where T : class
        {
            // Only interfaces are accepted, since the proxy is built from the interface type alone
            // and has no class implementation to stand on.
            if (!typeof(T).IsInterface)
            {
                throw new ArgumentException(typeof(T).FullName + " is not an interface");
            }
            return (T)new RemoteApiProxy(typeof(T)).GetTransparentProxy();
        }

        /// <summary>The service name of an interface: its name without the leading "I".</summary>
        internal static string ServiceName(Type api)
        {
            var name = api.Name;
            // "ILabApi" becomes "LabApi". "Index" and "I" stay as they are, because the second
            // letter must be an upper-case letter.
            return name.Length > 1 && name[0] == 'I' && char.IsUpper(name[1]) ? name.Substring(1) : name;
        }

        /// <summary>
        /// Resolved once here; each Task&lt;T&gt; call closes it over its own T.
        /// </summary>
        private static readonly MethodInfo ConvertTaskMethod = typeof(LisApi).GetMethod(nameof(ConvertTask), BindingFlags.NonPublic | BindingFlags.Static);

        internal static object Invoke(Type api, MethodInfo method, object[] values)
        {
            var args = new Dictionary<string, object>();
            var parameters = method.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                args[parameters[i].Name] = values[i];
            }
            // The request starts before the return type is looked at, so it is sent whatever the
            // method returns.
            Task<ResponseEntityV2> request = LisClient.This.Request(ServiceName(api), method.Name, args);
            var returnType = method.ReturnType;
            if (returnType == typeof(Task))
            {
                return CheckAsync(request);
            }
            if (returnType.IsGenericType && returnType.GetGenericTypeDefinition() == typeof(Task<>))
            {
                // Builds ConvertTask<T> for the T of Task<T>. The caller then gets a properly
                // typed Task<T>.
                return ConvertTaskMethod.MakeGenericMethod(returnType.GetGenericArguments()[0]).Invoke(null, new object[] { request });
            }
            // Blocks the calling thread until the reply arrives.
            var response = Task.Run(() => request).GetAwaiter().GetResult();
            // Checked before the void test, so a failed reply throws even from void methods.
            JsonHelper.Util.CheckRseponse(response);
            if (returnType == typeof(void))
            {
                return null;
            }
            return ConvertResult(response.Data, returnType);
        }

        private static async Task CheckAsync(Task<ResponseEntityV2> request)
        {
            JsonHelper.Util.CheckRseponse(await request.ConfigureAwait(false));
        }

        private static async Task<T> ConvertTask<T>(Task<ResponseEntityV2> request)
        {
            var response = await request.ConfigureAwait(false);
            JsonHelper.Util.CheckRseponse(response);
            return JsonHelper.Util.Serializer<T>(response.Data);
        }

        private static object ConvertResult(object data, Type type)
        {
            if (data == null)
            {
                // A missing result becomes the type's default, for example 0 for int.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            // Going through a JToken converts loosely typed reply data, such as a parsed JSON
            // object, into the declared return type.
            return Newtonsoft.Json.Linq.JToken.FromObject(data).ToObject(type);
        }

        private sealed class RemoteApiProxy : RealProxy
        {
            private readonly Type api;

            public RemoteApiProxy(Type api) : base(api)
            {
                this.api = api;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                try
                {
                    var method = (MethodInfo)call.MethodBase;
                    // Methods declared on object, such as ToString, run on the proxy itself and
                    // send no request.
                    if (method.DeclaringType == typeof(object))
                    {
                        return new ReturnMessage(method.Invoke(this, call.Args), null, 0, call.LogicalCallContext, call);
                    }
                    var result = LisApi.Invoke(api, method, call.Args);
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException ex)
                {
                    // Unwraps reflection's wrapper so the caller sees the exception that was
                    // actually thrown.
                    return new ReturnMessage(ex.InnerException ?? ex, call);
                }
                catch (Exception ex)
                {
                    return new ReturnMessage(ex, call);
                }
            }
        }
    }
}
