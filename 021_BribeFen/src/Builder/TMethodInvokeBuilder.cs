using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BribeFen.TDataWork;

namespace BribeFen.Builder
{
    /// <summary>
    /// Builds and makes the call of the object-method-invoke loader, worker and pusher: the object
    /// is the context entry under object_id, the method is found by name and argument count, and
    /// args is a JSON array. An element "@id" passes the context entry id; any other element is a
    /// literal converted to the parameter's type. Empty args call the method without arguments.
    /// </summary>
    public static class TMethodInvokeBuilder
    {
        public const string DataRefPrefix = "@";

        /// <summary>
        /// Calls the method and returns its result (null for a void method). A missing object id
        /// throws KeyNotFoundException, like the context indexer; a method the arguments do not
        /// fit throws MissingMethodException. An exception thrown by the method comes out as is.
        /// </summary>
        public static object Invoke(TDataWorkContext context, string objectId, string methodName, string args)
        {
            var target = context[objectId];
            if (target == null)
            {
                throw new InvalidOperationException("object " + objectId + " is null");
            }
            var argTokens = ParseArgs(args);
            foreach (var method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == methodName && m.GetParameters().Length == argTokens.Count))
            {
                if (!TryBuildArgs(context, method.GetParameters(), argTokens, out var values))
                {
                    continue;
                }
                try
                {
                    return method.Invoke(method.IsStatic ? null : target, values);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            throw new MissingMethodException(target.GetType().FullName, methodName);
        }

        private static List<JToken> ParseArgs(string args)
        {
            if (string.IsNullOrWhiteSpace(args))
            {
                return new List<JToken>();
            }
            return JsonConvert.DeserializeObject<JArray>(args).ToList();
        }

        private static bool TryBuildArgs(TDataWorkContext context, ParameterInfo[] parameters, List<JToken> tokens, out object[] values)
        {
            values = new object[tokens.Count];
            for (int i = 0; i < tokens.Count; i++)
            {
                var type = parameters[i].ParameterType;
                var token = tokens[i];
                try
                {
                    if (token.Type == JTokenType.String && token.Value<string>().StartsWith(DataRefPrefix))
                    {
                        var value = context[token.Value<string>().Substring(DataRefPrefix.Length)];
                        // A context value of another type is converted only between simple types
                        // (numbers, strings, dates), e.g. a long 5 for an int parameter.
                        values[i] = value == null || type.IsInstanceOfType(value)
                            ? value
                            : Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
                    }
                    else
                    {
                        values[i] = token.ToObject(type);
                    }
                }
                catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
