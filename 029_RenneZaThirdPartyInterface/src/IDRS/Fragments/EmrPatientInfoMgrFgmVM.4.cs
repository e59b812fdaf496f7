using System;
using System.Windows;
using System.Windows.Controls;
using BribeFen.Entity;
using RenneZa.Controls;
using RenneZa.Controls.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Windows.Addresses;
using RenneZa.His.Common;
using RenneZa.His.Common.Enumerates;
using Model = RenneZa.His.Common.HisModel;
using RenneZa.Properties;
using WindowData = RenneZa.His.Common.ActionCatalog.WindowData;
using BribeFen.I.Class.Entity;
using RenneZa.His.Common.ActionCatalog;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using System.Web.Services.Description;
using System.Xml.Serialization;
using RenneZa.His.Business.Hospital.Cc.Imp;
using RenneZa.His.Business.Hospital.Cl.Imp;
using RenneZa.His.Business.Hospital.Cm.Imp;
using RenneZa.His.Business.Hospital.Cr.Imp;
using RenneZa.His.Business.Hospital.Pc.Imp;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.ServiceAgent;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface.HIS;
using RenneZa.His.Business.Const;
using System.Data.SqlClient;
using System.Timers;
using Timer = System.Timers.Timer;
using RenneZa.ThirdParty.Interface.Windows.Documents;
using RenneZa.ThirdParty.Api.Models.Input;
using RenneZa.ThirdParty.Api.Server;
using RenneZa.ThirdParty.Api.Utilities;
using RenneZa.ThirdParty.Interface.IDRS.Windows;
using RenneZa.Common.Windows;
using RenneZa.His.Business.Hospital.Pc;
using RenneZa.ThirdParty.Api.Models.Input.Yb2101001;
using RenneZa.ThirdParty.Interface.YB.Fragments;
using RenneZa.His.Common.Widgets;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
	public partial class EmrPatientInfoMgrFgmVM : ListViewModel<object>
	{
		/// <summary>
		/// Gives every patient the same Selected value, chosen from the command parameter.
		/// </summary>
		private void SelectAllPatients(object obj)
		{
			// A null list leaves nothing to change.
			if (PatientList != null)
			{
				// dynamic binds Selected at run time, so each item needs a settable Selected
				// property or the loop throws partway, leaving earlier items already changed.
				foreach (dynamic item in PatientList)
				{
					// False only when obj equals this literal, compared by ordinal string
					// equality; null or any other value sets true on every item.
					item.Selected = !"全选".Equals(obj);
				}
			}
		}
	}
}
