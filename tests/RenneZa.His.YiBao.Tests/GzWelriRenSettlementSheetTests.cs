using System;
using System.Reflection;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Service;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    [Collection("yb hosts")]
    public class GzWelriRenSettlementSheetTests
    {
        [Fact]
        public void ANonlocalPatientsSheetSendsTheMedicalCategoryAsYilbz()
        {
            string template = Environment.CurrentDirectory + @"\Plug\GuiZhou\WelriRen\YbFun\YinHayb_Jsr_入参格式.xml";
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(template));
            if (!System.IO.File.Exists(template)) System.IO.File.WriteAllText(template, "<input>{0}</input>");
            var plug = (GzWelriRenYbPlug)YBInterfaceFactory.Create(5202, null);
            var context = new YBContext { ["REG_ID"] = "R1" };
            plug.Init(context);   // no Yinhai component here: the context is kept, the call fails
            bool nonlocal = GzWelriRenYbPlug.isNonlocal;
            try
            {
                GzWelriRenYbPlug.isNonlocal = true;
                Assert.Throws<YBException>(() => plug.PrintJieSuanDan(new YBMenZhenPatient { YBCenterCode = "H520", YBPayType = "21" }));
            }
            finally
            {
                GzWelriRenYbPlug.isNonlocal = nonlocal;
            }
            var sent = (string)typeof(GzWelriRenYbPlug).GetField("astr_jysr_xml", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Contains("<Yilbz>21</Yilbz>", sent);
        }
    }
}
