using System;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Service;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    // In the hosts collection: the plug-in types load one test at a time (Mono can fail a type load
    // that two threads start at once).
    [Collection("yb hosts")]
    public class GuiZhouPlugTests
    {
        [Fact]
        public void TheFactoryServesTheGuizhouPlugUnderItsId()
        {
            IYBInterface plug = YBInterfaceFactory.Create(5206, null);
            Assert.IsType<GzOrgYbPlug>(plug);
            Assert.Equal(GzOrgYbPlug.ID, plug.Id());
            Assert.IsType<GzOrgYbPlug>(YBInterfaceFactory.CreateStatic(5206));
        }

        [Fact]
        public void TheYinhaiPlugIsServedUnderItsIdAndTellsTheAreaOfAnInsuredPlace()
        {
            // The plug reads the Yinhai request template of its install folder when its type loads;
            // a one-slot template stands for it here.
            string template = Environment.CurrentDirectory + @"\Plug\GuiZhou\WelriRen\YbFun\YinHayb_Jsr_入参格式.xml";
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(template));
            if (!System.IO.File.Exists(template)) System.IO.File.WriteAllText(template, "<input>{0}</input>");
            var plug = Assert.IsType<GzWelriRenYbPlug>(YBInterfaceFactory.Create(5202, null));
            Assert.Equal(5202, plug.Id());
            string centre = RenneZa.His.Common.His.his.YBCenterCode;
            try
            {
                RenneZa.His.Common.His.his.YBCenterCode = "440100";
                Assert.Equal(0, plug.GetAreaType(null));
                Assert.Equal(0, plug.GetAreaType("440199"));   // same city as the centre
                Assert.Equal(1, plug.GetAreaType("440300"));   // same province, other city
                Assert.Equal(2, plug.GetAreaType("520100"));   // other province
            }
            finally
            {
                RenneZa.His.Common.His.his.YBCenterCode = centre;
            }
        }

        [Fact]
        public void DictionaryLookupsReadTheCentreCodesAndRefuseAnUnknownDictionary()
        {
            // A known code reads its text; an unknown one comes back as given.
            Assert.Equal("医保待遇暂停", GzOrgYbPlug.GetFieldValueByKey("DUTY_CODE", "2"));
            Assert.Equal("X9", GzOrgYbPlug.GetFieldValueByKey("DUTY_CODE", "X9"));
            Assert.Equal("医保待遇享受中", GzOrgYbPlug.GetMapByField("DUTY_CODE")["1"]);
            var ex = Assert.Throws<Exception>(() => GzOrgYbPlug.GetMapByField("NO_SUCH_DICT"));
            Assert.Contains("NO_SUCH_DICT", ex.Message);
        }
    }
}
