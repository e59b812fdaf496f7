/*
 * Edits one instrument's quality-control method settings in a modal dialog. InitDatas takes the
 * row and the method options, supplies the draw-type options and turns the row's "Y" flags into
 * check-box booleans. Save writes the booleans back as "Y"/"N" onto that same row object, posts
 * it, and on success treats an empty Id as a new record. It then passes the row to ActionSubmited
 * and closes the fragment. On failure it only shows a warning and the dialog stays open.
 */
namespace RenneZa.Lis.DictManagement.ViewModel.QualityControl
{
    using System;
    using System.Collections.Generic;
    using Renneza.Service.Client;
    using RenneZa.Common.Fragments;
    using RenneZa.Lis.Models.Db;
    class EquipFunctionSettingModel : ModalViewModel
    {
        internal Fragment fragment;

        public QcEquipFunction EquipFunctionRow
        {
            get { return (QcEquipFunction)GetValue("EquipFunctionRow"); }
            set { SetValue(value, "EquipFunctionRow"); }
        }
        public Dictionary<object, object> QcFunctionMap
        {
            get { return (Dictionary<object, object>)GetValue("QcFunctionMap"); }
            set { SetValue(value, "QcFunctionMap"); }
        }
        public Dictionary<object, object> DrawTypeMap
        {
            get { return (Dictionary<object, object>)GetValue("DrawTypeMap"); }
            set { SetValue(value, "DrawTypeMap"); }
        }
        public bool IsDayFirstQc
        {
            get { return GetBool("IsDayFirstQc"); }
            set { SetValue(value, "IsDayFirstQc"); }
        }
        public bool IsValueChange
        {
            get { return GetBool("IsValueChange"); }
            set { SetValue(value, "IsValueChange"); }
        }
        internal void InitDatas(QcEquipFunction equipFunctionRow, Dictionary<object, object> qcFunctionMap)
        {
            Title = "质控方法设定";
            DrawTypeMap = new Dictionary<object, object>
            {
                {"Y","画图" },
                {"N","不画图" },
                {"S","单色图" }
            };
            QcFunctionMap = qcFunctionMap;
            EquipFunctionRow = equipFunctionRow;
            // Any value other than "Y", including null, shows as unticked.
            IsDayFirstQc = "Y".Equals(equipFunctionRow.FirstQc);
            IsValueChange = "Y".Equals(equipFunctionRow.ValueChange);
        }
        /// <summary>
        /// Called with the saved row after a successful save, before the dialog closes.
        /// </summary>
        public Action<QcEquipFunction> ActionSubmited { get; set; }
        internal async void Save()
        {
            try
            {
                QcEquipFunction equipFunction = EquipFunctionRow;
                // These flags are written onto the caller's row before the request, so they stay
                // changed even if the post fails.
                equipFunction.FirstQc = IsDayFirstQc ? "Y" : "N";
                equipFunction.ValueChange = IsValueChange ? "Y" : "N";
                var responseStr = await ServiceRequestV2.Post(LisConstant.QC_EQUIP_FUNCTION_OPT)
                    .AddDataValues(equipFunction, true, true)
                    .RequestOne<string>("data");
                // An empty Id means the row was new: the server's returned string becomes its Id
                // and the current hospital code is filled in locally.
                if (string.IsNullOrEmpty(equipFunction.Id))
                {
                    Messager?.Send("添加成功", Common.Constant.IconType.Info);
                    equipFunction.Id = responseStr;
                    equipFunction.HospitalCode = His.Common.His.his.HospitalCode;
                }
                else
                {
                    Messager?.Send("设置成功", Common.Constant.IconType.Info);
                }
                ActionSubmited?.Invoke(equipFunction);
                // fragment must be set before Save runs.
                fragment.Close();
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }
    }
}
