/*
 * Code-behind for a user control that binds two routed commands. The queue-calling command
 * requests an MzLsh value from a web service for the current patient's card, then writes it into
 * that patient's registration card record. The other command sends a dictionary to the command bus
 * as a ThirdPartyPush message. In that dictionary only ptMpi holds data, the patient id; every
 * other key is an empty string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.His.MenZhen.Views
{
    /// <summary>
    /// QueueCallingView.xaml 的交互逻辑
    /// </summary>
    public partial class QueueCallingView : UserControl
    {
        public QueueCallingView()
        {
            InitializeComponent();
            // The handler is an async lambda on a void delegate, so the command returns before the
            // request and update finish.
            CommandBindings.Add(new CommandBinding(RoutedCommands.SmQueueCalling, async (sender, e) =>
            {
                await GetMzLsh();
            }));

            CommandBindings.Add(new CommandBinding(RoutedCommands.SmDbjz, (sender, e) =>
            {


                this.Application.CommandBus.Send(RoutedCommands.ThirdPartyPush, new Dictionary<string, object>
                {
                    {"ptMpi",Profile.PatientId },
                    {"vnCardno","" },
                    {"vsName","" },
                    {"vsSex","" },
                    {"vsBirth","" },
                    {"vsPhone","" },
                    {"ldtLastAdm","" },
                    {"vnLastDays","" },
                    {"lastDept","" },
                    {"lastDoct","" },
                    {"vsIcdCode","" },
                    {"vsIcdName","" },
                    {"vsSymptoms","" },
                    {"vsTreat","" },
                    {"vsDisease","" },
                    {"vsClinCase","" },
                    {"vsNursCase","" },
                    {"vsRecoRslt","" },
                    {"vsOpers","" },
                    {"vsPrope","" },
                    {"vsJcxm","" },
                    {"vsWyqk","" },
                    {"vsJzjsqk","" },
                    {"vsImmu","" },
                    {"vsFami","" }

                });

            }));

        }

        private async Task GetMzLsh()
        {

            var result = await this.Application.WebService.RequestAsync(TrustHosWebServicePath.GetMzLsh,
                param: new Dictionary<string, object>
                {
                    {"cardNo",Profile.PatientId }
                });

            // Any code other than 200 leaves the card record untouched, and no error is raised.
            if (result.Code != 200)
                return;

            // This updates rows whose CardNo equals the same Profile.PatientId sent as cardNo.
            // result.Result is cast directly, so a non-string result throws InvalidCastException.
            await this.Application.Db.RegPRegCard.UpdateAsync(value: new
            {
                MzLsh = (string)result.Result
            }, where: new
            {
                CardNo = Profile.PatientId
            });
        }
    }
}
