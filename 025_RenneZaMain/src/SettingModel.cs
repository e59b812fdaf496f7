/*
 * Holds login settings (account, display text, password, organization code and mode flags) in the
 * DictionaryModel key store, and validates the account and password as they are assigned. Clearing
 * the display text also clears the account. Save writes the account and display text to
 * HisConfiguration unless the account is in ACCOUNT_SUPPER, and setting IsOutLineRun also copies
 * its value into HisLocalCacheUtil.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;

namespace RenneZa.Main
{
    public class SettingModel : DictionaryModel
    {
        public static readonly String[] ACCOUNT_SUPPER = { SysConstant.AdminUser };
        public string LoginMode { get; set; } = "account";
        public bool IsChangeOrgLogin = false;
        public bool IsLoginChanged = false;

        [Validate]
        public string Account
        {
            get { return GetString(nameof(Account)); }
            set
            {
                SetValue(value, nameof(Account));
                // The check returns null when the value passes and an empty string when it fails,
                // and its result is keyed by nameof(AccountText) rather than Account. For example,
                // "abc123" passes the pattern, while "ab-c" fails unless it equals an entry of
                // ACCOUNT_SUPPER.
                Validate(new Func<String>[] {
                () => {
                    if(value != null) {
                        if(Regex.IsMatch(value, @"^[\d|a-z|A-Z]+$")
                            || ACCOUNT_SUPPER.Any(s => s == value))
                        {
                            return null;
                        }else {
                            return "";
                        }
                    }else {
                        return "";
                    };

                }
                }, nameof(AccountText));
            }
        }

        public string AccountText
        {
            get { return GetString(nameof(AccountText)); }
            set
            {
                SetValue(value, nameof(AccountText));
                if (string.IsNullOrWhiteSpace(value))
                {
                    // A null, empty or whitespace display text resets Account to "". This reruns
                    // the account check, which fails because the pattern needs at least one
                    // character.
                    Account = "";
                }
            }
        }

        [Validate]
        public string Password
        {
            get { return GetString(nameof(Password)); }
            set
            {
                SetString(value, nameof(Password));
                // Null and "" fail this check, and any string with at least one character on a
                // line passes.
                Validate(()=> {
                    if(value != null && Regex.IsMatch(value, @".+"))
                    {
                        return true;
                    }
                    return false;
                },"", nameof(Password));
            }
        }

        public string OrganCode
        {
            get { return GetString(nameof(OrganCode)); }
            set
            {
                SetString(value, nameof(OrganCode));
            }
        }

        public Boolean IsChangeLogin
        {
            // With no stored value, this property reads as true rather than false.
            get { return GetValue(nameof(IsChangeLogin)) as Boolean? ?? true; }
            set { SetValue(value, nameof(IsChangeLogin)); }
        }
        public Boolean ShowOutLine
        {
            get
            {
                return GetBool(nameof(ShowOutLine));
            }
            set { SetValue(value, nameof(ShowOutLine)); }
        }
        public Boolean IsOutLineRun
        {
            get { return GetBool(nameof(IsOutLineRun)); }
            set {
                SetBool(value, nameof(IsOutLineRun));
                RenneZa.His.Common.HisCache.HisLocalCacheUtil.IsOutLineRuning = value;
            }
        }
        private string caKeyId;
        public String CAKeyId
        {
            get { return caKeyId; }
            set { caKeyId = value; }
        }
        private string yxOpenId;
        public String YxOpenId
        {
            get { return yxOpenId; }
            set { yxOpenId = value; }
        }
        public void Save()
        {
            // Accounts in ACCOUNT_SUPPER are never written as the remembered login account or user
            // name.
            if (!ACCOUNT_SUPPER.Contains(Account))
            {
                HisConfiguration.SetConfig(CacheConstant.LoginAccount, Account);
                HisConfiguration.SetConfig(CacheConstant.LoginUserName, AccountText);
            }

        }
    }
}
