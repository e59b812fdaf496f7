using System;
using RenneZa.Common.Fragments;
using RenneZa.Admin;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.Calling.Core;
using Newtonsoft.Json;
using System.Windows;
using RenneZa.ThirdParty.Api;
using Application = System.Windows.Application;
using RenneZa.Controls;
using System.Linq.Expressions;
using RenneZa.Emr.View;
using RenneZa.DocView;
using RenneZa.His.YiBao;
using System.Windows.Controls;
using System.Printing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using RenneZa.Calling;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Web;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's AddPateint: nothing calls it; it names AddOrderDialog, DoctorWorkstationViewModel.GetQueueing, which no part has
        /// <summary>
        /// Returns void, so the caller neither waits for the queue reload nor sees its exceptions.
        /// </summary>
        private async void AddPateint(object pateint)
        {
            // The patient object becomes the dialog's DataContext, so the dialog's bindings read
            // from it.
            var dialog = new AddOrderDialog()
            {
                DataContext = pateint
            };

            // Modal: execution stops here until the dialog closes.
            var result = dialog.ShowDialog();
            // ShowDialog returns null or false when cancelled or closed, so only a confirmed
            // dialog reloads the queue.
            if (result.HasValue && result.Value == true)
            {
                await this.GetQueueing();
            }
        }
#endif
    }
}
