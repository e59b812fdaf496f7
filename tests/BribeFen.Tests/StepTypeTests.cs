using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BribeFen.Model;
using BribeFen.TDataWork;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BribeFen.Tests
{
    public class StepTypeTests
    {
        /// <summary>The parts that define steps: the engine, 031's fragments, 002's YiBao and 029's interfaces.</summary>
        private static readonly string[] StepAssemblies = { "BribeFen", "RenneZa.BribeFen", "RenneZa.His.YiBao", "RenneZa.ThirdParty.Interface" };

        private static IEnumerable<Type> Steps(Type baseType) => StepAssemblies.SelectMany(name =>
        {
            Type[] types;
            // Some types of the WPF parts don't load under Mono; the steps do.
            try { types = Assembly.Load(name).GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
            return types.Where(t => t != null && !t.IsAbstract && Derives(t, baseType));
        });

        private static bool Derives(Type type, Type baseType)
        {
            try { return baseType.IsAssignableFrom(type); } catch (TypeLoadException) { return false; }
        }

        [Fact]
        public void AProjectNamingEachOfTheProgramsStepTypesKeepsThemAll()
        {
            using (var reader = new StreamReader(typeof(TDataWorkProject).Assembly.GetManifestResourceStream("conv")))
            {
                TConverterTypeList.Load(JArray.Parse(reader.ReadToEnd())[0]["dict_map"]["conv"].ToObject<Dictionary<string, object>>(), true);
            }
            var loaders = Steps(typeof(ITDataLoader)).ToList();
            var workers = Steps(typeof(ITDataWorker)).ToList();
            var pushers = Steps(typeof(ITDataPusher)).ToList();
            Assert.Contains(loaders, t => t.Name == "YbInsuplcLoader");
            Assert.Contains(pushers, t => t.Name == "GxCacnelUploadPusher");
            JArray Named(IEnumerable<Type> types) => new JArray(types.Select(t => new JObject { ["type"] = t.Name, ["code"] = t.Name }));
            var work = new JObject { ["code"] = "all", ["loaders"] = Named(loaders), ["workers"] = Named(workers), ["pushers"] = Named(pushers) };
            var json = new JArray(new JObject { ["code"] = "p", ["interfaces"] = new JArray(new JObject { ["type"] = "mgr", ["code"] = "i", ["works"] = new JArray(work) }) });

            var loaded = JsonConvert.DeserializeObject<List<TDataWorkProject>>(json.ToString()).Single().Interfaces.Single().Works.Single();

            Assert.Equal(loaders, loaded.Loaders.Select(l => l.GetType()));
            Assert.Equal(workers, loaded.Workers.Select(w => w.GetType()));
            Assert.Equal(pushers, loaded.Pushers.Select(p => p.GetType()));
        }
    }
}
