/*
 * Holds the person and two lookup tables for the person information fragment, storing each in the
 * base model's value store under a CommonContent key. InitData fills the tables, and CommandClick
 * opens a URL passed as the command parameter.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Domain;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Fragment
{
    public class PersonInformationViewModel : ModalViewModel
    {
        public Person person
        {

            get
            {
                return ((Person)GetValue(CommonContent.MODEL_KEY_PER));
            }

            set { SetValue(value, CommonContent.MODEL_KEY_PER); }
        }
        public Dictionary<object, object> IsYesOrNoDict
        {

            get { return (Dictionary<object, object>)GetValue(CommonContent.MODEL_KEY_SM); }

            set { SetValue(value, CommonContent.MODEL_KEY_SM); }
        }

        public Dictionary<object, object> FollowUpTypeDict
        {

            get { return (Dictionary<object, object>)GetValue(CommonContent.MODEL_KEY_XM); }

            set { SetValue(value, CommonContent.MODEL_KEY_XM); }
        }

        /**
         * <summary>初始化数据</summary>
         */
        public void InitData()
        {
            // The keys are strings, so codes bound against these tables must also be strings to
            // match. Each call replaces the previous dictionaries.
            IsYesOrNoDict = new Dictionary<object, object>
            {
                { "0", "未签约" },
                {"1", "已签约" }
            };
            FollowUpTypeDict = new Dictionary<object, object>
            {
                { "0", "不需要随访管理" },
                { "1", "高血压患者" },
                { "2", "2型糖尿病患者" },
                { "3", "肺结核患者" },
                { "4", "重性精神病患者" }
            };
        }
        /**
         * <summary>超链接点击按钮命令</summary>
         */
        public ICommand CommandClick
        {
            get
            {
                // The getter builds a new ActionCommand on every access, so bindings that read it
                // more than once get separate instances.
                return new ActionCommand(new System.Action<object>((object param) =>
                {
                    // A null parameter, or one whose text is empty or whitespace, does nothing.
                    if (param == null || string.IsNullOrWhiteSpace(param.ToString()))
                    {
                        return;
                    }
                    WdCommUtil.OpenChromeBrowserUrl(param.ToString());

                }), 500L, null);
            }
        }
    }
}
