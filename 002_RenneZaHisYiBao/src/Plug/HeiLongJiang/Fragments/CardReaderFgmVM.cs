/*
 * View model for the card-reading dialog. Init fills the card-type map and selects ZN. The reader
 * command checks the fields the chosen type needs, packs them into Param, saves the type to the
 * INI file, closes the dialog and then raises OnReadCard. The dialog's iniPath constructor must
 * set Fragment and iniPath before the command runs.
 */
using Newtonsoft.Json.Linq;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using System.Collections.Generic;
using System.Windows.Input;
using System;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public class CardReaderFgmVM : ModalViewModel
    {
        public CardReaderFgm Fragment { get; internal set; }

        /// <summary>
        /// Set by the reader command. It holds one element (Password or EVoucher) for ZN, MK and
        /// JMK, and two (CardNo, Password) for every other type.
        /// </summary>
        public string[] Param;
        public string iniPath;

        public Action<CardReaderFgmVM> OnReadCard;

        public CardReaderFgmVM()
        {
            Title = "读卡";
            CommandReaderCard = new ActionCommand(OnCommandReaderCard);
        }

        public void Init()
        {
            CardTypeMap = new Dictionary<string, string> {
                {"ZN","住院证/急诊证" },
                {"MK","医师卡" },
                {"JMK","居民健康卡" },
                {"SIM","社会保障卡/释放卡" }
            };

            CardType = "ZN";
        }

        #region 屬性

        public ICommand CommandReaderCard
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Each failing check shows an error and returns before Param or the INI file is touched,
        /// leaving the dialog open.
        /// </summary>
        internal void OnCommandReaderCard(object obj)
        {
            if (string.Equals(CardType, "ZN") || string.Equals(CardType, "MK"))
            {
                if (string.IsNullOrWhiteSpace(Password))
                {
                    Messager?.Error("请读卡");
                    return;
                }
            }
            if (string.Equals(CardType, "JMK") && string.IsNullOrWhiteSpace(EVoucher))
            {
                Messager?.Error("社保卡读取失败，请重试读卡");
                return;
            }

            // SIM is rejected only when both CardNo and Password are blank, so one filled field is
            // enough to pass.
            if (string.Equals(CardType, "SIM") && string.IsNullOrWhiteSpace(CardNo) && string.IsNullOrWhiteSpace(Password))
            {
                Messager?.Error("请输入医师卡卡号和密码");
                return;
            }

            if (string.Equals(CardType, "ZN") || string.Equals(CardType, "MK"))
            {
                Param = new string[] { Password };
            }
            else if (string.Equals(CardType, "JMK"))
            {
                Param = new string[] { EVoucher };
            }
            else
            {
                Param = new string[] { CardNo, Password };
            }

            // Stored under section Config, key CardType, in the file at iniPath.
            INIUtil.Write("Config", "CardType", CardType, iniPath);

            // The dialog closes before OnReadCard runs, so the handler sees the filled Param after
            // the modal has submitted obj.
            Fragment.Close(obj);
            OnReadCard?.Invoke(this);
        }


        public Dictionary<string, string> CardTypeMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public string CardType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string CardNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string Password
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string EVoucher
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion
    }
}
