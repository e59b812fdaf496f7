using System.Linq;
using RenneZa.Common.Model;
using Xunit;

namespace RenneZa.Common.Tests
{
    public class ValidationTests
    {
        private class Patient : ValidateModel
        {
            [Validate]
            public string Name
            {
                get => null;
                set => Validate(() => !string.IsNullOrEmpty(value));
            }
        }

        [Fact]
        public void RequiredField_WithoutErrorText_IsMarkedUnderItsPropertyAndCleared()
        {
            var patient = new Patient { Name = "" };
            Assert.True(patient.HasErrors);
            Assert.Equal("输入有误", patient.GetErrors("Name").Cast<string>().Single());
            patient.Name = "张三";
            Assert.False(patient.HasErrors);
        }
    }
}
