/*
 * Calls a SOAP web service method by URL without a proxy built ahead of time. The first time a URL
 * is used, the code downloads its WSDL, generates client proxy code and compiles it in memory. The
 * compiled assembly is cached per URL in a shared Hashtable, and later calls reuse it. The named
 * class is then created with its parameterless constructor, and the named method is invoked by
 * reflection.
 */
using System;
using System.Collections;
using System.CodeDom;
using System.IO;
using System.Net;
using System.Reflection;
using System.Web.Services.Description;
using System.Xml.Serialization;
using Microsoft.CSharp;

namespace RenneZa.Common.Util
{
    public class WSHelper
    {
        /// <summary>
        /// Maps each service URL to its compiled proxy Assembly; an entry is added only when
        /// compiling succeeds, so a URL that failed is tried again on the next call.
        /// </summary>
        static Hashtable _assemblys = new Hashtable();

        public static object Invoke(string url, string className, string methodName, object[] parameters)
        {
            // Lets only one thread check and compile at a time, so two threads never compile the
            // same URL at once.
            lock (_assemblys.SyncRoot)
            {
                if (!_assemblys.ContainsKey(url))
                {
                    var wc = new WebClient();
                    // The WSDL is read from url + "?wsdl", so url must be the service endpoint
                    // with no query string.
                    using (Stream stream = wc.OpenRead(url + "?wsdl"))
                    {
                        var serviceNS = new CodeNamespace();
                        var codeUnit = new CodeCompileUnit();
                        var sd = ServiceDescription.Read(stream);
                        var importer = new ServiceDescriptionImporter
                        {
                            ProtocolName = "Soap",
                            Style = ServiceDescriptionImportStyle.Client,
                            CodeGenerationOptions = CodeGenerationOptions.GenerateProperties | CodeGenerationOptions.GenerateNewAsync
                        };
                        importer.AddServiceDescription(sd, null, null);
                        codeUnit.Namespaces.Add(serviceNS);
                        importer.Import(serviceNS, codeUnit);

                        var prov = new CSharpCodeProvider();
                        var compileParams = new System.CodeDom.Compiler.CompilerParameters { GenerateInMemory = true };
                        compileParams.ReferencedAssemblies.Add("System.dll");
                        compileParams.ReferencedAssemblies.Add("System.XML.dll");
                        compileParams.ReferencedAssemblies.Add("System.Web.Services.dll");
                        compileParams.ReferencedAssemblies.Add("System.Data.dll");
                        var results = prov.CompileAssemblyFromDom(compileParams, codeUnit);
                        // On compile errors nothing is cached, so the check below throws
                        // DllNotFoundException.
                        if (!results.Errors.HasErrors)
                        {
                            _assemblys[url] = results.CompiledAssembly;
                        }
                    }
                }
            }

            if (!_assemblys.ContainsKey(url))
            {
                throw new DllNotFoundException();
            }
         
            // The generated types sit in the unnamed CodeNamespace created above, so className is
            // the plain generated class name.
            Type type = ((Assembly)_assemblys[url]).GetType(className);
            // A new proxy instance is created for every call, and parameters must match the target
            // method's parameter count and types.
            return type.GetMethod(methodName).Invoke(Activator.CreateInstance(type), parameters);
        }
    }
}
