/*
 * Runs a modal card-reading dialog. The view model offers four card types and checks that the
 * input the chosen type needs is filled. It packs that input into Param, saves the chosen type to
 * the settings file, and closes the dialog before firing OnReadCard. Init must run before use,
 * because it fills the type map and the default type. The parameterless constructor calls it after
 * InitializeComponent.
 */
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// CardReaderFgm.xaml 的交互逻辑
    /// </summary>
    public partial class CardReaderFgm : DialogFragmentModal
    {
        public CardReaderFgm()
        {
            InitializeComponent();
            Model.Init();
        }
    }

    public class CardReaderFgmVM : ModalViewModel
    {
        public CardReaderFgm Fragment { get; internal set; }

        /// <summary>
        /// Filled by OnCommandReaderCard just before OnReadCard fires; it holds one or two strings
        /// depending on the card type.
        /// </summary>
        public string[] Param;
        public string iniPath;
        public CardReaderFgmVM() {
            Title = "读取卡";
            CommandReaderCard = new ActionCommand(OnCommandReaderCard);
        }

        public ICommand CommandReaderCard
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public void Init() {
            CardTypeMap = new Dictionary<string, string>()
            {
                { "101001","社保卡" },
                { "101002","医保电子凭证" },
                { "101004","枢纽码(自费码)" },
                { "101003","银行卡" },
            };
            // The default code 101001 is the first entry in the map above.
            CardType = "101001";//默认社保卡
        }

        /// <summary>
        /// Validation and Param packing branch on the same codes; for example 101004 yields Param =
        /// { EVoucher }, and any code outside the first two branches yields { CardNo, Password }.
        /// </summary>
        internal void OnCommandReaderCard(object obj)
        {
            if (string.Equals(CardType, "101001") || string.Equals(CardType, "101002"))
            {
                if (string.IsNullOrWhiteSpace(Password))
                {
                    // Messager is null-checked, so with no messager the command still returns
                    // early but gives no feedback.
                    Messager?.Error("请输入读取密码");
                    return;
                }
            }else if (string.Equals(CardType, "101004"))
            {
                if (string.IsNullOrWhiteSpace(EVoucher))
                {
                    Messager?.Error("请输入枢纽码(自费码)");
                    return;
                }
            }

            if (string.Equals(CardType, "101003") && string.IsNullOrWhiteSpace(CardNo) && string.IsNullOrWhiteSpace(Password) )
            {
                Messager?.Error("请输入银行卡密码");
                return;
            }

            if (string.Equals(CardType, "101001") || string.Equals(CardType, "101002"))
            {
                Param = new string[] { Password };
            }
            else if(string.Equals(CardType, "101004"))
            {
                Param = new string[] { EVoucher };
            }
            else
            {
                Param = new string[] { CardNo, Password };
            }

            //记录本次使用信息
            INIUtil.Write("Config", "CardType", CardType, this.iniPath);

            // Close runs first and OnReadCard second, so the callback runs after the dialog has
            // been submitted and reads Param and the other values from this view model.
            Fragment.Close(obj);
            OnReadCard?.Invoke(this);
        }

        public Dictionary<string, string> CardTypeMap
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        public string CardType
        {
            get => GetString();
            set => SetValue(value);
        }
        public string CardNo
        {
            get => GetString();
            set => SetValue(value);
        }
        public string Password
        {
            get => GetString();
            set => SetValue(value);
        }
        public string EVoucher
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 读卡后回调
        /// </summary>

        public System.Action<CardReaderFgmVM> OnReadCard; 
    }
}
