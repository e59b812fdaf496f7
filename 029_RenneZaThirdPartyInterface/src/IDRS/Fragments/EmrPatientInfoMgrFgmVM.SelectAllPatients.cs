/*
 * Sets the Selected flag on every entry of PatientList to one shared value, chosen from the
 * command argument.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using System.Data.SqlClient;
using System.Timers;
using Timer = System.Timers.Timer;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
	public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
	{
		private void SelectAllPatients(object obj)
		{
			// A null PatientList leaves nothing to change.
			if (PatientList != null)
			{
				foreach (dynamic item in PatientList)
				{
					// Equals is called on the literal, so a null obj does not throw. Only the
					// exact string "全选" yields false, and any other argument, null included, marks
					// the item selected.
					item.Selected = !"全选".Equals(obj);
				}
			}
		}
	}
}
