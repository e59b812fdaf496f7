/*
 * Holds the editable basic settings of a medical-record fragment: its name, creator and sex
 * restrictions, standard type, remark, and the default page setup (paper, orientation, margins,
 * header and footer). Each property stores its value in the base class through GetValue/SetValue
 * under its own name. Several setters call Validate right after storing, so each rule is checked
 * on every assignment rather than at save time. The constructor seeds defaults. LoadData fills the
 * paper, header, footer and standard-type option lists from the API, then reassigns StandardTypeId
 * so its setter runs again.
 */
using System;
using System.Collections.Generic;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 编辑病历基本信息
    /// </summary>
    public class EditBLFragmentVM : RenneZa.DocView.ViewModels.DocViewBaseViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public EditBLFragmentVM()
        {
            // All four page margins start at 20, with HeaderMargin and FooterMargin likewise
            // below; these are plain ints with no validation on assignment.
            Left = 20;
            Right = 20;
            Top = 20;
            Bottom = 20;

            HeaderMargin = 20;
            FooterMargin = 20;

            // The enum defaults 不限 and 纵向 are assigned through the setters, so they are in the
            // keyed store before any binding reads them and the casts in the getters have a value
            // to unbox.
            CreatorType = UseType.不限;
            PatientSex = UseSex.不限;
            PaperOrientation = PaperOrientation.纵向;
            //多种病历可以使用
            StandardTypeId = 0;
        }
        /// <summary>
        /// 获取父级模块
        /// </summary>
        /// <returns></returns>
        public override string GetParentModule()
        {
            // ParentModule is not declared in this class; the value comes unchanged from the base
            // view model.
            return ParentModule;
        }
        /// <summary>
        /// Backing field kept outside the GetValue/SetValue store, so assigning Fragment runs no
        /// SetValue and no validation; only code in the same assembly can set it.
        /// </summary>
        private RenneZa.Common.Fragments.Fragment fragment;
        /// <summary>
        /// 病历自己的碎片信息
        /// </summary>
        public RenneZa.Common.Fragments.Fragment Fragment { get { return fragment; } internal set { fragment = value; } }

        /// <summary>
        /// 病历首选类型
        /// </summary>
        public string TypeName { get { return GetString("TypeName"); } set { SetValue(value, "TypeName"); } }
        /// <summary>
        /// 名称
        /// </summary>
        [RenneZa.Common.Model.Validate]
        public string Name { get { return (string)GetValue("Name"); } set { SetValue(value, "Name"); Validate(() => !string.IsNullOrEmpty(value), "名称不能为空", "Name"); } }
        /// <summary>
        /// 创建人
        /// </summary>
        [RenneZa.Common.Model.Validate]
        public UseType CreatorType { get { return (UseType)GetValue("CreatorType"); } set { SetValue(value, "CreatorType"); } }
        /// <summary>
        /// 限定性别
        /// </summary>
        [RenneZa.Common.Model.Validate]
        public UseSex PatientSex { get { return (UseSex)GetValue("PatientSex"); } set { SetValue(value, "PatientSex"); } }

        /// <summary>
        /// 病历归纳类型名称
        /// </summary>
        [RenneZa.Common.Model.Validate]
        public string StandardTypeName { get { return GetString("StandardTypeName"); } set { SetValue(value, "StandardTypeName"); } }
        /// <summary>
        /// 病历归纳类型Id
        /// </summary>
        public long StandardTypeId { get { return (long)GetValue("StandardTypeId"); } set { SetValue(value, "StandardTypeId"); Validate(() => value > 0, "病历归纳类型不能为空", "StandardTypeId"); } }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get { return (string)GetValue("Remark"); } set { SetValue(value, "Remark"); } }
        /// <summary>
        /// 是否使用默认页设置
        /// </summary>
        public bool IsUseDefaultPaper { get { return GetBool("IsUseDefaultPaper"); } set { SetValue(value, "IsUseDefaultPaper"); } }
        /// <summary>
        /// 纸张大小(默认页时使用)
        /// </summary>
        public List<Models.DictPaper> PaperCodeList { get { return (List<Models.DictPaper>)GetValue("PaperCodeList"); } set { SetValue(value, "PaperCodeList"); } }
        /// <summary>
        /// 纸张大小(默认页时使用)
        /// </summary>
        [RenneZa.Common.Model.Validate]
        public string PaperCode { get { return GetString("PaperCode"); } set { SetValue(value, "PaperCode"); Validate(() => !string.IsNullOrEmpty(value), "纸张大小不能为空", "PaperCode"); } }
        /// <summary>
        /// 纸张方向(默认页时使用)
        /// </summary>
        [RenneZa.Common.Model.Validate]
        public PaperOrientation PaperOrientation { get { return (PaperOrientation)GetValue("PaperOrientation"); } set { SetValue(value, "PaperOrientation"); } }
        /// <summary>
        /// 左边距(默认页时使用)
        /// </summary>
        public int Left { get { return GetInt("Left"); } set { SetValue(value, "Left"); } }
        /// <summary>
        /// 右边距(默认页时使用)
        /// </summary>
        public int Right { get { return GetInt("Right"); } set { SetValue(value, "Right"); } }
        /// <summary>
        /// 上边距(默认页时使用)
        /// </summary>
        public int Top { get { return GetInt("Top"); } set { SetValue(value, "Top"); } }
        /// <summary>
        /// 下边距(默认页时使用)
        /// </summary>
        public int Bottom { get { return GetInt("Bottom"); } set { SetValue(value, "Bottom"); } }

        /// <summary>
        /// 页尾列表(默认页时使用)
        /// </summary>
        public List<Models.DictDocHeaderFooter> FooterList { get { return (List<Models.DictDocHeaderFooter>)GetValue("FooterList"); } set { SetValue(value, "FooterList"); } }
        /// <summary>
        /// 页尾内容id(默认页时使用)
        /// </summary>
        [RenneZa.Common.Model.Validate]
        public long? FooterId { get { return (long?)GetValue("FooterId"); } set { SetValue(value, "FooterId"); Validate(() => value != null, "请选择页尾", "FooterId"); } }
        /// <summary>
        /// 页眉列表(默认页时使用)
        /// </summary>
        public List<Models.DictDocHeaderFooter> HeaderList { get { return (List<Models.DictDocHeaderFooter>)GetValue("HeaderList"); } set { SetValue(value, "HeaderList"); } }
        /// <summary>
        /// 页眉内容Id(默认页时使用)
        /// </summary>
        [RenneZa.Common.Model.Validate]
        public long? HeaderId { get { return (long?)GetValue("HeaderId"); } set { SetValue(value, "HeaderId"); Validate(() => value != null, "请选择页眉", "HeaderId"); } }
        /// <summary>
        /// 距页眉多少字符开始打印正文(默认页时使用)
        /// </summary>
        public int HeaderMargin { get { return GetInt("HeaderMargin"); } set { SetValue(value, "HeaderMargin"); } }
        /// <summary>
        /// 距页尾多少字符开始打印正文(默认页时使用)
        /// </summary>
        public int FooterMargin { get { return GetInt("FooterMargin"); } set { SetValue(value, "FooterMargin"); } }

        /// <summary>
        /// 病历归纳类型列表
        /// </summary>
        public List<object> StandardList { get { return (List<object>)GetValue("StandardList"); } set { SetValue(value, "StandardList"); } }

        /// <summary>
        /// 加载参数
        /// </summary>
        /// <returns></returns>
        public async void LoadData()
        {
            // LoadData is async void, so callers cannot await it or catch its errors; every
            // failure is turned into Message and MessageLevel here instead.
            try
            {
                // WaitMessage stays set for the whole load and is cleared only in the finally
                // block.
                WaitMessage = "正在读取纸张设置...";
                // The five API calls run one after another; each await completes before the next
                // request starts.
                PaperCodeList = await Api().DictPaperApi.List();
                // "H" and "F" select the two lists that are stored in HeaderList and FooterList;
                // both are filtered by the hospital code.
                HeaderList = await Api().DictDocHeaderFooterApi.List(Common.DocSysParam.HospitalCode, "H");
                FooterList = await Api().DictDocHeaderFooterApi.List(Common.DocSysParam.HospitalCode, "F");
          
                // The result is serialized to JSON and read back as ExpandoObject items, so
                // StandardList holds dynamic objects with the serialized property names, whatever
                // type the API returns.
                var vv = await Api().DictStandardApi.List();
                // A null result becomes an empty list, so StandardList is never null after a
                // successful load.
                if (vv != null)
                    StandardList = new List<object>(Newtonsoft.Json.JsonConvert.DeserializeObject<List<System.Dynamic.ExpandoObject>>(Newtonsoft.Json.JsonConvert.SerializeObject(vv)));
                else
                    StandardList = new List<object>();

                // A value set before loading, for example 5, is set to 0 and then back to 5. The
                // final assignment runs SetValue and the "> 0" check again, now that StandardList
                // is filled. At the default of 0 this step is skipped.
                if (StandardTypeId != 0)
                {
                    var z = StandardTypeId;
                    StandardTypeId = 0;
                    StandardTypeId = z;
                }
                // Reached only when every call above succeeded.
                Message = "读取完成！";
                MessageLevel = RenneZa.Common.Constant.IconType.Info;
            }
            catch (Exception ex)
            {
                // A failure stops the sequence; lists assigned by earlier calls keep their new
                // values, and later ones keep their old values.
                Message = "读取出错：" + ex.Message;
                MessageLevel = RenneZa.Common.Constant.IconType.Error;
            }
            finally
            {
                // Runs on both success and failure, so the wait message never stays behind after
                // the load ends.
                WaitMessage = null;
            }

        }
    }
}
