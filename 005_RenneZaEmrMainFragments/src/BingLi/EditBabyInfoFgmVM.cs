/*
 * Holds the editable state of the baby-info dialog: birth date, Times, sex, diagnosis text,
 * diagnosis code, parameters and a remark, each stored through the base model's Get/SetValue
 * helpers. Each [Validate] property re-checks its own rule whenever it is assigned. The override
 * of Validate() reduces any failures to a single error. Callers construct it, call Init to set
 * edit mode and build the diagnosis parameters, and can register an extra Times check through
 * ValidateTimes. The constructor's Times = 1 runs before any such check exists.
 */
using RenneZa.Api.V2;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using System.Linq;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
    public class EditBabyInfoFgmVM: ModalViewModel
    {
        public EditBabyInfoFgmVM()
        {
            Title = "编辑关联婴儿信息";
            BornDate = DateTime.Now;
            Times = 1;
        }

        public void Init(bool isEdit = false)
        {
            try
            {
                IsEdit = isEdit;
                // Builds a JSON string from the two codes, with an empty value field; for example,
                // codes A and B give {"wsjCode":"A","hospitalCode":"B","value":""}. If reading the
                // codes throws, IsEdit has already been set and only the error is shown.
                ZhenDuanParams = "{\"wsjCode\":\"" + His.his.WsjCode + "\",\"hospitalCode\":\"" + His.his.HospitalCode + "\",\"value\":\"\"}";
            }
            catch (Exception e)
            {
                ShowErrorMsg("初始化失败：" + e.Message);
            }
        }
        public bool IsEdit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public DateTime BornDate
        {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        [Validate]
        public int Times
        {
            get { return GetInt(); }
            set
            {
                // The value is stored before the rule runs, so a rejected value still stays in the
                // model. An exception thrown by the registered action becomes the error text. The
                // rule fails when the action throws or the value is 0 or negative.
                SetValue(value);
                string errorTips = "";
                bool err = false;
                try
                {
                    ValidateTimesAction?.Invoke(value);
                }
                catch (Exception e)
                {
                    errorTips = e.Message;
                    err = true;
                }
                Validate(() => !err && value > 0, errorTips);
            }
        }

        [Validate]
        public string Sex
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(Sex), "请选择婴儿性别");
            }
        }

        public string ZhenDuanParams
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string ZhenDuan
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string ZhenDuanCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [Validate]
        public string Remark
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Null, empty and strings of up to 100 characters pass; a 101-character remark
                // fails.
                Validate(() => string.IsNullOrEmpty(value) || value.Length <= 100, "备注长度应该小于100");
            }
        }

        public Dictionary<object, object> SexList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Set only through ValidateTimes; stays null until then, so the ?.Invoke in Times is
        /// skipped.
        /// </summary>
        private Action<int> ValidateTimesAction;
        public void ValidateTimes(Action<int> action)
        {
            ValidateTimesAction = action;
        }
        /// <summary>
        /// When the base check fails, only the first entry of Errors is kept. The rest are cleared
        /// and that one is re-added through AddError with the save-failure text.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                var error = Errors.First();
                ClearError();
                AddError(error, "保存失败：");
                return false;
            }
            return true;
        }
    }
}
