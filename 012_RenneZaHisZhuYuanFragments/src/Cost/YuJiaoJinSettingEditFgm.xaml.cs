/*
 * A view model for a modal editor holds a type choice, a minimum amount and an edit flag; the
 * fragment's constructor builds the view and tags its model with module id 801071. Setting
 * IsMedicalType or IsKeShi to true points TypeMap at MedicalTypeMap or KeShiMap, so the selectable
 * list follows whichever flag was last set to true.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Model;
using RenneZa.Common;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Api;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public class YuJiaoJinSettingEditFgmVM : ModalViewModel
    {
        public YuJiaoJinSettingEditFgmVM()
        {
            Title = "预交金科室定点编辑";

            IsEdit = false;
            // This runs in the constructor, before any caller can fill MedicalTypeMap, so TypeMap
            // gets whatever that map holds now; a map assigned later is not reflected until a flag
            // is set to true again.
            IsMedicalType = true;
        }

        public bool IsMedicalType
        {
            get { return GetBool(); }
            set
            {

                SetValue(value);
                // Only a true value switches the map: false leaves TypeMap as it was, and nothing
                // here clears IsKeShi, so both flags can be true at once.
                if (value)
                {
                    TypeMap = MedicalTypeMap;
                }

            }
        }
        public bool IsKeShi
        {
            get { return GetBool(); }
            set
            {

                SetValue(value);
                if (value)
                {
                    TypeMap = KeShiMap;
                }

            }
        }


        public Dictionary<object, object> TypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        [Validate]
        public string TypeId
        {
            get { return GetString(); }
            set
            {
                SetValue(value);

                // This runs after SetValue, so it checks the new value; a null or empty id records
                // the message against TypeId.
                Validate(() => !string.IsNullOrEmpty(TypeId), "请选择科设置", nameof(TypeId));

            }
        }
        public string TypeName
        {
            get { return GetString(); }
            set
            {
                SetValue(value);


            }
        }
        public bool IsEdit
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);


            }
        }
        public decimal MinMoney
        {
            get { return GetDecimal(); }
            set
            {
                SetValue(value);


            }
        }
        public Dictionary<object, object> KeShiMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> MedicalTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }



    }
    /// <summary>
    /// 预交金科室定点编辑<see cref="YuJiaoJinSettingEditFgm"/>
    /// </summary>
    public partial class YuJiaoJinSettingEditFgm
    {
        public static int MODULE_ID = 801071;

         

        public YuJiaoJinSettingEditFgm()
        {
            InitializeComponent();
            // Unlike the upload fragment, only the module id is set on the model here; Fragment is
            // not assigned.
            Model.ModuleId = MODULE_ID;
        }
    }
}
