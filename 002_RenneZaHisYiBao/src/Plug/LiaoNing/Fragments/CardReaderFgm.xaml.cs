/*
 * Collects card-reader input in a modal dialog and hands it back to the caller. The parameterless
 * dialog constructor calls Init, which fills the card-type choices and selects "1". The iniPath
 * constructor also stores the dialog and the INI path on the view model. Both are needed later by
 * the command. On submit, the command checks the fields that the chosen type needs and packs them
 * into Param. It then writes the type to the INI file, closes the dialog and finally calls
 * OnReadCard.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class CardReaderFgmVM : ModalViewModel
    {
        /// <summary>
        /// Set only by the CardReaderFgm(string) constructor; OnCommandReaderCard calls
        /// Fragment.Close, so it depends on that constructor having been used.
        /// </summary>
        private CardReaderFgm fragment;

        /// <summary>
        /// Shape depends on CardType: {Password} for "1"/"4", {EVoucher} for "13", and {CardNo,
        /// Password} for any other code.
        /// </summary>
        public string[] Param;

        public string iniPath;

        /// <summary>
        /// Runs after the dialog has closed and receives this model, so the caller can read Param
        /// and CardType.
        /// </summary>
        public Action<CardReaderFgmVM> OnReadCard;

        public CardReaderFgm Fragment { get => fragment; internal set => fragment = value; }

        public CardReaderFgmVM()
        {
            //  标题
            this.Title = "配置医保读卡器";

            CommandReaderCard = new ActionCommand(OnCommandReaderCard);
        }
        public void Init()
        {
            // Keys are the codes that CardType holds, and the command branches on these same
            // strings; a key other than "1", "4" or "13" falls into the two-element
            // CardNo/Password branch.
            CardTypeMap = new Dictionary<string, string>() {
                {"1",  "城镇/居民医保卡" },
                {"4",  "残疾证卡" },
                {"13",  "二维码号" },
                {"5",  "外部读卡器" }
            };

            // 默认
            CardType = "1";
        }

        /// <summary>
        /// 完成
        /// </summary>
        public System.Windows.Input.ICommand CommandReaderCard { get => (System.Windows.Input.ICommand)this.GetValue(); set => this.SetValue(value); }

        internal void OnCommandReaderCard(object obj)
        {
            var typ = CardType;
            if ((typ == "1" || typ == "4")
                && string.IsNullOrWhiteSpace(Password))
            {
                Messager?.Error("读卡器PIN码 不能为空！");
                return; ;
            }
            if (typ == "13"
                && string.IsNullOrWhiteSpace(EVoucher))
            {
                Messager?.Error("电子凭证码 不能为空！");
                return; ;
            }
            // Blocks only when both fields are empty; e.g. CardNo "123" with no PIN passes and
            // gives Param {"123", Password}.
            if (typ == "5"
                && string.IsNullOrWhiteSpace(CardNo)
                && string.IsNullOrWhiteSpace(Password))
            {
                Messager?.Error("卡号/读卡器PIN码 不能为空！");
                return; ;
            }
            if (typ == "1" || typ == "4")
            {
                Param = new string[] { Password };
            }
            else if (typ == "13")
            {
                Param = new string[] { EVoucher };
            }
            else
            {
                Param = new string[] { CardNo, Password };
            }

            // Reached only after validation passes, so a rejected submit leaves the saved type
            // unchanged.
            INIUtil.Write("CARDREADER", "TYPE", CardType, iniPath);

            // Close runs the base submit first, so OnReadCard sees the dialog already closed and
            // Param already filled.
            Fragment.Close(obj);
            OnReadCard?.Invoke(this);
        }

        public Dictionary<string, string> CardTypeMap { get => (Dictionary<string, string>)this.GetValue(); set => this.SetValue(value); }
        public string CardType { get => this.GetString(); set => this.SetValue(value); }

        public string CardNo { get => this.GetString(); set => this.SetValue(value); }
        public string Password { get => this.GetString(); set => this.SetValue(value); }
        public string EVoucher { get => this.GetString(); set => this.SetValue(value); }
    }

    public partial class CardReaderFgm : DialogFragmentModal
    {
        public CardReaderFgm()
        {
            this.InitializeComponent();
            // Because the iniPath constructor chains here, every instance gets the card-type map
            // and the default type "1".
            this.Model.Init();
        }

        public CardReaderFgm(string iniPath) : this()
        {
            this.Model.Fragment = this;
            this.Model.iniPath = iniPath;
        }

        public void Close(object obj)
        {
            OnCommandSubmit(obj);
        }
    }
}
