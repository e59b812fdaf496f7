/*
 * A modal fragment that loads its XAML layout, which hands it a view model and a data grid through
 * Connect. It then attaches an export command that writes the grid to Excel and initializes the
 * model. When the fragment closes, it runs an optional callback.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Excel;
namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
	public class YuJiaoJinQueryFgm : FragmentModal, IComponentConnector
	{
		public Action ClosedEventAction;

		internal YuJiaoJinQueryFgmVM Model;

		internal DataGrid dgCost;

		private bool _contentLoaded;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public YuJiaoJinQueryFgm()
		{
			VariableBarrier.EnsureEquality();
			// This must run first, because Model and dgCost are only assigned through Connect
			// while the layout loads; without it, the next line would hit a null Model.
			this.InitializeComponent();
			this.Model.ExportCommand = new ActionCommand(new Action<object>(this.OnExportCommand), 500L, default(bool?));
			this.Model.Init();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnExportCommand(object obj)
		{
			ExcelExport.ExportExcel(this, this.dgCost, StringHelper.Get(57454), false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// The callback runs after the base close handling and is skipped when nobody set it.
			bool flag = this.ClosedEventAction != null;
			if (flag)
			{
				this.ClosedEventAction();
			}
		}

		[DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), MethodImpl(MethodImplOptions.NoInlining)]
		public void InitializeComponent()
		{
			bool contentLoaded = this._contentLoaded;
			if (!contentLoaded)
			{
				this._contentLoaded = true;
				Uri resourceLocator = new Uri(StringHelper.Get(57472), UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never), MethodImpl(MethodImplOptions.NoInlining)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			// Id 1 supplies the view model and id 2 the grid; any other id only marks the content
			// as loaded.
			if (connectionId != 1)
			{
				if (connectionId != 2)
				{
					this._contentLoaded = true;
				}
				else
				{
					this.dgCost = (DataGrid)target;
				}
			}
			else
			{
				this.Model = (YuJiaoJinQueryFgmVM)target;
			}
		}

	}
}
