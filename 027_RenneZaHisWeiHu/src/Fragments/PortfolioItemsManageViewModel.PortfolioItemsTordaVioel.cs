/*
 * Posts the selected row's Id to the PortfolioItemsManage/PortfolioItemsTordaVioel service
 * endpoint, then reloads the portfolio items.
 */
using System;
using System.Data;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.DocView;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2;
using RenneZa.ThirdParty.Interface;
using RenneZa.Controls;
using DataTable = System.Data.DataTable;
using MessageBox = System.Windows.MessageBox;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class PortfolioItemsManageViewModel : ListViewModel<ExpandoObject>
    {
		/// <summary>
		/// Because this is async void, callers cannot await it, and an exception from the request
		/// is not returned to them.
		/// </summary>
		private async void PortfolioItemsTordaVioel(dynamic rowData)
		{
			// The Id member is bound at runtime through dynamic, so a row without one, or with an
			// unconvertible value, throws.
			string id = rowData.Id;
			await ServiceRequestV2.Post("PortfolioItemsManage/PortfolioItemsTordaVioel").Add("id", id, false).RequestAsync("", true, 1);
			// The reload runs only after the awaited post finishes.
			LoadPortfolioItem();
		}
	}
}
