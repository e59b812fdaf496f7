using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Config;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The HeiLongJiang 金保工程 plug-in's call to its centre library, which logs every exchange.
    /// (The library is not here, so the call fails after the request is logged, as a failed read does.)
    /// </summary>
    [Collection("yb hosts")]
    public class JinBaoGongChengCallLogTests
    {
        private readonly Host api;

        public JinBaoGongChengCallLogTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        [Fact]
        public void ABankCardReadLogsTheCardNumberButNotItsPassword()
        {
            api.Routes["yb-hospital-use-rec/list"] = Host.Ok("[]");
            YBCommUtil.hospitalUseYB = null;
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "JbYb");
            var memory = new MemoryAppender();
            string repository = "jbyb-" + Guid.NewGuid();
            BasicConfigurator.Configure(LogManager.CreateRepository(repository), memory);
            YBLogger.RegisterLog(JinBaoGongChengYbPlug.ID, LogManager.GetLogger(repository, "jb"));
            string result = "";

            // The bank card's request: its number, then the password wrapped as a reader parameter.
            var ex = JinBaoGongChengYbPlug.CallSvr(new YBContext(), "读卡", "PTMZDJ", "6222020200112233" + JinBaoGongChengYbPlug.GetParam("135790"), ref result, "135790");

            Assert.NotNull(ex);
            string logged = string.Join("\n", memory.GetEvents().Select(e => e.RenderedMessage));
            Assert.Contains("6222020200112233", logged);
            Assert.DoesNotContain("135790", logged);
            YBCommUtil.hospitalUseYB = null;
        }
    }
}
