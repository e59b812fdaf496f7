using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace RenneZa.His.Common.Helper
{
    /// <summary>
    /// Runs the report scripts (JScript): each parameter is a variable of the script, and the
    /// value of its last statement is returned. A script holding "&lt;% %&gt;" is a template: its
    /// text is output, "&lt;%= expr %&gt;" outputs the value and "&lt;% code %&gt;" runs the code;
    /// the output text is returned (a report's SQL built from its parameters).
    /// </summary>
    public static class JScriptEval
    {
        private static readonly ConcurrentDictionary<string, MethodInfo> Runners = new ConcurrentDictionary<string, MethodInfo>();
        private static readonly Regex Identifier = new Regex("^[A-Za-z_$][A-Za-z0-9_$]*$");

        public static object Invoke(string script, Dictionary<string, object> parameters)
        {
            parameters = parameters ?? new Dictionary<string, object>();
            if (script.Contains("<%")) script = FromTemplate(script);
            var names = parameters.Keys.Where(k => Identifier.IsMatch(k)).OrderBy(k => k, StringComparer.Ordinal).ToList();
            var run = Runners.GetOrAdd(string.Join(",", names), key => Compile(names));
            return run.Invoke(null, new object[] { new Hashtable(parameters), script });
        }

        /// <summary>
        /// The template as a script that builds its output in __out.
        /// </summary>
        public static string FromTemplate(string template)
        {
            var code = new StringBuilder("var __out = '';\n");
            int pos = 0;
            while (pos < template.Length)
            {
                int start = template.IndexOf("<%", pos, StringComparison.Ordinal);
                if (start < 0) start = template.Length;
                if (start > pos) code.Append("__out += ").Append(Quote(template.Substring(pos, start - pos))).Append(";\n");
                if (start >= template.Length) break;
                int end = template.IndexOf("%>", start + 2, StringComparison.Ordinal);
                if (end < 0) throw new FormatException("报表脚本缺少 %>");
                var inner = template.Substring(start + 2, end - start - 2);
                if (inner.StartsWith("=")) code.Append("__out += (").Append(inner.Substring(1)).Append(");\n");
                else code.Append(inner).Append("\n");
                pos = end + 2;
            }
            return code.Append("__out;").ToString();
        }

        private static string Quote(string text)
        {
            var sb = new StringBuilder("'");
            foreach (var c in text)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.Append('\'').ToString();
        }

        private static MethodInfo Compile(List<string> names)
        {
            var src = new StringBuilder();
            src.Append("import System;\nimport System.Collections;\npackage RenneZaReportScript {\n class Runner {\n");
            src.Append("  static function Run(__p : Hashtable, __s : String) : Object {\n");
            foreach (var n in names) src.Append("   var ").Append(n).Append(" = __p['").Append(n).Append("'];\n");
            src.Append("   return eval(__s, 'unsafe');\n  }\n }\n}\n");
            using (var provider = CodeDomProvider.CreateProvider("JScript"))
            {
                var options = new CompilerParameters { GenerateInMemory = true };
                options.ReferencedAssemblies.Add("System.dll");
                options.ReferencedAssemblies.Add("System.Data.dll");
                options.ReferencedAssemblies.Add(typeof(JScriptEval).Assembly.Location);
                var result = provider.CompileAssemblyFromSource(options, src.ToString());
                if (result.Errors.HasErrors)
                    throw new InvalidOperationException("报表脚本编译失败：" + string.Join("; ", result.Errors.Cast<CompilerError>().Select(e => e.ErrorText)));
                return result.CompiledAssembly.GetType("RenneZaReportScript.Runner").GetMethod("Run");
            }
        }
    }
}
