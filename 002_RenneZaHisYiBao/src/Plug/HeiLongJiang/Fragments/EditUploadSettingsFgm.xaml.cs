/*
 * Backs a modal dialog for adding a personal-information entry, which holds two required strings,
 * an optional memo, and two string dictionaries kept alongside the required values. Each string
 * setter stores its value first and then passes its rule to Validate, so the value is stored
 * whether or not the rule holds.
 */
using RenneZa.Common.Fragments;
using System;
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public class EditUploadSettingsFgmVM : ModalViewModel
    {
        public EditUploadSettingsFgmVM()
        {
			Title = "新增个人信息列表";
		}

		public Dictionary<String, String> IPT_PSN_SP_FLAG_TYPE_MAP
		{
			get { return (Dictionary<String, String>)GetValue(); }
			set { SetValue(value); }
		}

		public String IPT_PSN_SP_FLAG_TYPE
		{
			get { return GetString(); }
			set { 
				SetValue(value);
				Validate(() => !String.IsNullOrEmpty(value), "特殊人员类型不能为空");
			}
		}

		public Dictionary<String, String> RIPT_PSN_SP_FLAG_MAP
		{
			get { return (Dictionary<String, String>)GetValue(); }
			set { SetValue(value); }
		}

		public String IPT_PSN_SP_FLAG
		{
			get { return GetString(); }
			set { 
				SetValue(value);
				Validate(() => !String.IsNullOrEmpty(value), "类型标志不能为空");
			}
		}

		public String MEMO
		{
			get { return GetString(); }
			set { 
				SetValue(value);
				// Null or empty passes; 500 characters passes and 501 fails.
				Validate(() => String.IsNullOrEmpty(value) || value.Length <= 500, "备注长度超过限制");
			}
		}
	}

    /// <summary>
    /// EditUploadSettingsFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditUploadSettingsFgm : DialogFragmentModal
    {
        public EditUploadSettingsFgm()
        {
            InitializeComponent();
        }
    }
}
