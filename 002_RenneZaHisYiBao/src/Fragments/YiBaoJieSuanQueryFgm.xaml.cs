/*
 * Shows patient query results in a modal fragment's data grid. The constructor sets the model's
 * module id from MODULE_ID, points the model back at this fragment and then calls Init.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Model.View;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
	/// <summary>
	/// YiBaoJieSuanQueryFgm.xaml 的交互逻辑
	/// </summary>
	public partial class YiBaoJieSuanQueryFgm : FragmentModal
	{
		/// <summary>
		/// Only the constructor reads this, so it must be set before an instance is created.
		/// </summary>
		public static int MODULE_ID;

		#region 构造
		/// <summary>
		/// 构造
		/// </summary>
		public YiBaoJieSuanQueryFgm()
		{
			//1.初始化视图
			InitializeComponent();
			this.Model.ModuleId = MODULE_ID;

			//2.注册消息 
			this.Model.Fragment = this;

			//3.初始化数据
			this.Model.Init();
		}
		#endregion

		#region 窗口控件事件
		/// <summary>
		/// 加载完毕
		/// </summary>
		protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
		{
			base.OnFragmentLoaded(sender, e);
		}

		/// <summary>
		/// 展示病人数据
		/// </summary>
		public void ShowPatient(YBZhuYuanPatientQueryResult data)
		{
			// Clearing first stops columns from an earlier result from piling up.
			this.dgPatients.Columns.Clear();
			this.dgPatients.ItemsSource = data.PatientList;
			foreach (var item in data.ShowFields)
			{
				// Each entry's value becomes the header and its key becomes an indexer path, so
				// key Name binds to [Name] on each row.
				this.dgPatients.Columns.Add(new DataGridTextColumn() { Header = item.Value, Binding = new System.Windows.Data.Binding("[" + item.Key + "]") });
			}
		}

		/// <summary>
		/// 展示病人数据
		/// </summary>
		public void ShowPatient(List<YBZhuYuanPatientQueryPatient> list)
		{
			// Columns are left untouched, so they stay as an earlier call or the markup set them.
			this.dgPatients.ItemsSource = list; 
		}
		#endregion
	}
}
