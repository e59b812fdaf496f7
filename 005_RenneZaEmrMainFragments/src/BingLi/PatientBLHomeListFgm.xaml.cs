using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
  public class PatientBLHomeListFgmVM : PatientBLHomeExportFgmVM
  {
    /// <summary>
    /// Stored by property name, so renaming it changes its storage key.
    /// </summary>
    public ICommand CommandCancel
    {
      get => (ICommand) this.GetValue(nameof (CommandCancel));
      set => this.SetValue(value, nameof (CommandCancel));
    }

    public ICommand CommandSubmit
    {
      get => (ICommand) this.GetValue(nameof (CommandSubmit));
      set => this.SetValue(value, nameof (CommandSubmit));
    }

    public PatientBLHomeListFgmVM()
    {
    }

    /// <summary>
    /// The listed front pages: the rows the export list keeps under PatientList.
    /// </summary>
    public List<object> Patients => (List<object>) this.GetValue("PatientList") ?? new List<object>();
  }

  public partial class PatientBLHomeListFgm : DialogFragmentModal
  {
    public static int MODULE_ID = 902000;

    /// <summary>
    /// The listed front pages, read by the DIP page's window import (their IsSelect marks, Id,
    /// PKey and HospitalId).
    /// </summary>
    public IEnumerable<dynamic> Patients => this.Model.Patients;

    // The page loads its view and the front-page list as the export page does; its submit and cancel
    // commands (declared on the list view model, which is no ModalViewModel) end the dialog.
    public PatientBLHomeListFgm()
    {
      InitializeComponent();
      this.Model.ModuleId = MODULE_ID;
      this.Model.Fragment = this;
      this.Model.CommandSubmit = new RenneZa.Common.Command.ActionCommand(OnSubmit);
      this.Model.CommandCancel = new RenneZa.Common.Command.ActionCommand(OnCommandCancel);
      this.Model.LoadDataAsync();
    }

    private void OnSubmit(object obj)
    {
      // Copying the handler to a local first means the null check and the call use the same
      // delegate, even if it is cleared in between.
      Action<ModalViewModel> actionSubmited = this.ActionSubmited;
      if (actionSubmited == null)
        return;
      // No result model is passed; null only signals that the dialog is done.
      actionSubmited(null);
    }
  }
}
