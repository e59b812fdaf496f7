/*
 * Backs a modal form that edits one record-type setup: name, creator and patient-sex filters, a
 * standard template, paper, orientation, margins, and header and footer choices. Most values are
 * kept in the base class's property store through GetValue/SetValue, and required fields re-run
 * their rule each time they are set. LoadData fills the paper, header and footer pick lists from
 * the APIs. If StandardTypeId is already set, LoadData also turns it into a display name.
 * StandardTypeCommand opens a template picker owned by Fragment, and its callback writes the
 * chosen name and id back, so Fragment must be assigned before the command runs.
 */
#region using

using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Main.Controls;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models;

#endregion

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class EditBLFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Starting values go through the normal setters, so they land in the same store as later
        /// user edits: every margin is 20 and both enum filters use their unrestricted value.
        /// </summary>
        public EditBLFragmentVM()
        {
            this.Left = 20;
            this.Right = 20;
            this.Top = 20;
            this.Bottom = 20;
            this.HeaderMargin = 20;
            this.FooterMargin = 20;

            CreatorType = UseType.不限;      //创建者			
            PatientSex = UseSex.不限;      //病人性别
            PaperOrientation = PaperOrientation.纵向;      //纸张方向

            StandardTypeCommand = new ActionCommand(OnStandardTypeCommand);
        }

        public string TypeName
        {
            get { return GetString(nameof(TypeName)); }
            set { SetValue(value, nameof(TypeName)); }
        }

        /// <summary>
        /// 名称
        /// </summary>
        [Common.Model.Validate]
        public string Name
        {
            get { return (string)GetValue(nameof(Name)); }
            set
            {
                SetValue(value, nameof(Name));
                // SetValue runs before Validate, so an empty value is still stored and then
                // flagged. Only null or "" fail, so a name of "   " passes.
                Validate(() => !string.IsNullOrEmpty(value), "必填", nameof(Name));
            }
        }

        /// <summary>
        /// 创建者
        /// </summary>
        [Common.Model.Validate]
        public UseType CreatorType
        {
            get { return (UseType)GetValue(nameof(CreatorType)); }
            set { SetValue(value, nameof(CreatorType)); }
        }

        /// <summary>
        /// 病人性别
        /// </summary>
        [Common.Model.Validate]
        public UseSex PatientSex
        {
            get { return (UseSex)GetValue(nameof(PatientSex)); }
            set { SetValue(value, nameof(PatientSex)); }
        }

        /// <summary>
        /// 国标模板
        /// </summary>
        [Common.Model.Validate]
        public string StandardTypeName
        {
            get { return GetString(nameof(StandardTypeName)); }
            set
            {
                SetValue(value, nameof(StandardTypeName));
                // Both OnStandardTypeSelected and LoadData assign this property, so a picked or
                // loaded template clears the required-field error.
                Validate(() => !string.IsNullOrEmpty(value), "必填", nameof(StandardTypeName));
            }
        }

        /// <summary>
        /// A plain auto-property outside the store, so assigning it raises no notification and runs
        /// no rule. It only changes together with StandardTypeName in the selection callback.
        /// </summary>
        public string StandardTypeId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (string)GetValue(nameof(Remark)); }
            set { SetValue(value, nameof(Remark)); }
        }


        /// <summary>
        /// 使用默认纸张
        /// </summary>
        public bool IsUseDefaultPaper 
        { 
            get { return GetBool(nameof(IsUseDefaultPaper)); }
            set { SetValue(value, nameof(IsUseDefaultPaper)); }
        }

        /// <summary>
        /// 纸张名称
        /// </summary>
        public List<DictPaper> PaperCodeList
        {
            get { return (List<DictPaper>)GetValue(nameof(PaperCodeList)); }
            set { SetValue(value, nameof(PaperCodeList)); }
        }

        [Common.Model.Validate]
        public string PaperCode
        {
            get { return GetString(nameof(PaperCode)); }
            set
            {
                SetValue(value, nameof(PaperCode));
                // This rule checks only that a code is present; IsUseDefaultPaper is not
                // consulted.
                Validate(() => !string.IsNullOrEmpty(value), "必选", nameof(PaperCode));
            }
        }

        /// <summary>
        /// 纸张方向
        /// </summary>
        [Common.Model.Validate]
        public PaperOrientation PaperOrientation
        {
            get { return (PaperOrientation)GetValue(nameof(PaperOrientation)); }
            set { SetValue(value, nameof(PaperOrientation)); }
        }

        /// <summary>
        ///  左边距
        /// </summary>
        public int Left
        {
            get { return GetInt(nameof(Left)); }
            set { SetValue(value, nameof(Left)); }
        }

        /// <summary>
        /// 右边距
        /// </summary>
        public int Right
        {
            get { return GetInt(nameof(Right)); }
            set { SetValue(value, nameof(Right)); }
        }

        /// <summary>
        /// 上边距
        /// </summary>
        public int Top
        {
            get { return GetInt(nameof(Top)); }
            set { SetValue(value, nameof(Top)); }
        }

        /// <summary>
        /// 下边距
        /// </summary>
        public int Bottom
        {
            get { return GetInt(nameof(Bottom)); }
            set { SetValue(value, nameof(Bottom)); }
        }


        /// <summary>
        /// 页脚列表
        /// </summary>
        public List<DictCaseHeaderFooter> FooterList
        {
            get { return (List<DictCaseHeaderFooter>)GetValue(nameof(FooterList)); }
            set { SetValue(value, nameof(FooterList)); }
        }

        /// <summary>
        /// 页脚Id
        /// </summary>
        [Common.Model.Validate]
        public long? FooterId
        {
            get { return (long?)GetValue(nameof(FooterId)); }
            set
            {
                SetValue(value, nameof(FooterId));
                // Only null fails here, so an id of 0 counts as a selection. The same rule holds
                // for HeaderId.
                Validate(() => value != null, "必选", nameof(FooterId));
            }
        }

        /// <summary>
        /// 页眉列表
        /// </summary>
        public List<DictCaseHeaderFooter> HeaderList
        {
            get { return (List<DictCaseHeaderFooter>)GetValue(nameof(HeaderList)); }
            set { SetValue(value, nameof(HeaderList)); }
        }

        /// <summary>
        /// 页眉Id
        /// </summary>
        [Common.Model.Validate]
        public long? HeaderId
        {
            get { return (long?)GetValue(nameof(HeaderId)); }
            set
            {
                SetValue(value, nameof(HeaderId));
                Validate(() => value != null, "必选", nameof(HeaderId));
            }
        }

        /// <summary>
        /// 页眉边距
        /// </summary>
        public int HeaderMargin
        {
            get { return GetInt(nameof(HeaderMargin)); }
            set { SetValue(value, nameof(HeaderMargin)); }
        }

        /// <summary>
        /// 页脚边距
        /// </summary>
        public int FooterMargin
        {
            get { return GetInt(nameof(FooterMargin)); }
            set { SetValue(value, nameof(FooterMargin)); }
        }

        /// <summary>
        /// The owner passed to the template dialog in OnStandardTypeCommand; only this assembly can
        /// set it.
        /// </summary>
        public Fragment Fragment { get; internal set; }

        public ICommand StandardTypeCommand { get; set; }


        /// <summary>
        /// Being async void, callers cannot await it or see its exceptions, so every failure is
        /// reported through Message and MessageLevel instead. Control returns to the caller at the
        /// first await.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                WaitMessage = "请求数据...";

                //纸张
                PaperCodeList = await DictPaperApi.List();

                //页眉
                HeaderList = await DictCaseHeaderFooterApi.List(RenneZa.His.Common.His.his.HospitalCode, "0");

                //页脚
                FooterList = await DictCaseHeaderFooterApi.List(RenneZa.His.Common.His.his.HospitalCode, "1");


                //国标模板
                if (!string.IsNullOrEmpty(StandardTypeId))
                {
                    // Runs only when an id was set before loading; a null or empty id leaves
                    // StandardTypeName untouched, so its required rule stays unmet until the user
                    // picks one.
                    StandardTypeName = await new StandardTypeFragment().GetName(StandardTypeId);
                }

                Message = "加载成功";
                MessageLevel = Common.Constant.IconType.Success;
            }
            catch (Exception ex)
            {
                Message = "加载数据异常：" + ex.Message;
                MessageLevel = Common.Constant.IconType.Error;
            }
            finally
            {
                // Runs on both success and failure, so the wait indicator is always cleared.
                WaitMessage = null;
            }
        }


        /// <summary>
        /// 国标类型
        /// </summary>
        /// <param name="obj"></param>
        private async void OnStandardTypeCommand(object obj)
        {
            try
            {
                WaitMessage = "请求数据...";

                // Passes OnStandardTypeSelected as the callback along with the owner fragment. The
                // catch below reports only exceptions that surface through this awaited call.
                await new StandardTypeFragment().Show(Fragment, OnStandardTypeSelected, "1");

            }
            catch (Exception ex)
            {
                Message = "加载数据异常：" + ex.Message;
                MessageLevel = Common.Constant.IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        private void OnStandardTypeSelected(ModalViewModel vm)
        {
            // Expects the dialog to hand back a TreeDialogFragmentVM with a non-null SelectedItem.
            // Any other view model makes the cast throw, and a missing selection throws on the
            // next line.
            var dm = (RenneZa.Controls.Component.TreeDialogFragmentVM)vm;

            // The name goes through the validating setter, while the id is a plain assignment; the
            // two stay in step only because this callback writes both.
            StandardTypeName = dm.SelectedItem.Name;
            StandardTypeId = dm.SelectedItem.ID;
        }
    }
}
