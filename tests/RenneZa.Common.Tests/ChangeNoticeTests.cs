using System.Collections.Generic;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using Xunit;

namespace RenneZa.Common.Tests
{
    public class ChangeNoticeTests
    {
        [Fact]
        public void SetterStoringUnderHiddenKey_AnnouncesItsOwnProperty()
        {
            var model = new ModalViewModel();
            var heard = new List<string>();
            model.PropertyChanged += (s, e) => heard.Add(e.PropertyName);
            var command = new ActionCommand();
            model.CommandSubmit = command;
            Assert.Contains(nameof(ModalViewModel.CommandSubmit), heard);
            Assert.Same(command, model.CommandSubmit);
            heard.Clear();
            model.CommandSubmit = command;
            Assert.Empty(heard);
        }
    }
}
