using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.Services.Protocols;
using Microsoft.CSharp;

namespace RenneZa.ThirdParty.Api.Core.WebServiceDataProvider
{
    /// <summary>
    /// One web method of a <see cref="Connection"/>: its arguments are set by name, Query calls it
    /// and returns its result, and ParameterValues then holds the arguments as the call left them
    /// (out and ref values included).
    /// </summary>
    public class MethodCommand : CommandBase
    {
        private readonly Type proxyType;
        private readonly MethodInfo method;
        private readonly ParameterInfo[] parameters;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public MethodCommand(Connection connection, string serviceName, string methodName) : base(connection)
        {
            Assembly assembly = connection.GetCachedProxy() ?? Compile();
            connection.CacheProxy(assembly);
            Type[] proxies = assembly.GetTypes().Where(t => typeof(SoapHttpClientProtocol).IsAssignableFrom(t)).ToArray();
            if (proxies.Length == 0)
            {
                throw new InvalidOperationException("The service description holds no SOAP client.");
            }
            proxyType = proxies.FirstOrDefault(t => t.Name == serviceName) ?? proxies[0];
            method = FindMethod(methodName) ?? FindMethod(serviceName);
            if (method == null)
            {
                throw new MissingMethodException(proxyType.Name, string.IsNullOrEmpty(methodName) ? serviceName : methodName);
            }
            parameters = method.GetParameters();
            ParameterValues = new object[parameters.Length];
        }

        public string MethodName
        {
            get { return method.Name; }
        }

        /// <summary>
        /// The method's parameter names, in order (the names this[name] takes).
        /// </summary>
        public string[] ParameterNames => parameters.Select(p => p.Name).ToArray();

        /// <summary>
        /// The argument values of the last call, in the method's parameter order.
        /// </summary>
        public object[] ParameterValues { get; private set; }

        /// <summary>
        /// The value of the argument with this parameter name (case-insensitive).
        /// </summary>
        public object this[string name]
        {
            get
            {
                values.TryGetValue(name, out object value);
                return value;
            }
            set
            {
                values[name] = value;
            }
        }

        /// <summary>
        /// Calls the method at the connection's address. Arguments not set are sent as their type's
        /// default; set values are converted to the parameter type where they differ.
        /// </summary>
        public override object Query()
        {
            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType.IsByRef ? parameters[i].ParameterType.GetElementType() : parameters[i].ParameterType;
                var key = values.Keys.FirstOrDefault(k => string.Equals(k, parameters[i].Name, StringComparison.OrdinalIgnoreCase));
                object value = key == null ? null : values[key];
                if (value != null && !type.IsInstanceOfType(value))
                {
                    value = Convert.ChangeType(value, type);
                }
                if (value == null && type.IsValueType)
                {
                    value = Activator.CreateInstance(type);
                }
                args[i] = value;
            }
            var proxy = (SoapHttpClientProtocol)Activator.CreateInstance(proxyType);
            using (proxy)
            {
                proxy.Url = Connection.ServiceUrl;
                try
                {
                    return method.Invoke(proxy, args);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }
                finally
                {
                    ParameterValues = args;
                }
            }
        }

        private MethodInfo FindMethod(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return proxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name);
        }

        private Assembly Compile()
        {
            using (var provider = new CSharpCodeProvider())
            {
                var options = new CompilerParameters { GenerateInMemory = true };
                options.ReferencedAssemblies.Add("System.dll");
                options.ReferencedAssemblies.Add("System.Xml.dll");
                options.ReferencedAssemblies.Add("System.Web.Services.dll");
                options.ReferencedAssemblies.Add("System.Data.dll");
                CompilerResults results = provider.CompileAssemblyFromDom(options, CodeCompileUnit);
                if (results.Errors.HasErrors)
                {
                    var message = new StringBuilder("The SOAP client could not be built:");
                    foreach (CompilerError error in results.Errors)
                    {
                        message.Append(' ').Append(error.ErrorText);
                    }
                    throw new InvalidOperationException(message.ToString());
                }
                return results.CompiledAssembly;
            }
        }
    }
}
