/*
 * Holds the closure classes for the plug's card and upload handling. They cover a dynamic member
 * check on a department query, a prefix test on insured-place codes, and a card password change
 * sent to the remote service. They also copy patient properties into an output group and collect
 * cost-item errors. Each class keeps captured values in public fields, which the owning plug sets
 * before it calls the instance method. DeptQuery's call sites are created lazily, once, in the
 * shared ConvertCallSites2 holder and reused on later calls.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    using Microsoft.CSharp.RuntimeBinder;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Text;
    using RenneZa.His.Common;
    using RenneZa.His.YiBao.Exceptions;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.YiBao.Model;
    using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;

    public partial class HuaXinYbPlug : YBBase
    {
        private sealed partial class DeptQuery
        {
            /// <summary>
            /// Returns a flag from four late-bound steps. It reads a looked-up member from d, adds
            /// an empty string to it, invokes a looked-up member on this.id with that text, and
            /// converts the result to bool. A member lookup failure at runtime surfaces as a binder
            /// exception.
            /// </summary>
            internal bool CheckDynamicFlag(object d)
            {
                // Each site is built only when its field is still null, so later calls reuse the
                // cached binders.
                if (ConvertCallSites2.CheckCondition == null)
                {
                    ConvertCallSites2.CheckCondition = CallSite<Func<CallSite, object, bool>>.Create(
                        Microsoft.CSharp.RuntimeBinder.Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(HuaXinYbPlug)));
                }
                if (ConvertCallSites2.InvokeNamed == null)
                {
                    ConvertCallSites2.InvokeNamed = CallSite<Func<CallSite, string, object, object>>.Create(
                        Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(HuaXinYbPlug), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                if (ConvertCallSites2.ReadIndexedText == null)
                {
                    ConvertCallSites2.ReadIndexedText = CallSite<Func<CallSite, object, string, object>>.Create(
                        Microsoft.CSharp.RuntimeBinder.Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(HuaXinYbPlug), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                        }));
                }
                if (ConvertCallSites2.ReadValue == null)
                {
                    ConvertCallSites2.ReadValue = CallSite<Func<CallSite, object, object>>.Create(
                        Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(401192), typeof(HuaXinYbPlug), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                object memberValue = ConvertCallSites2.ReadValue.Target(ConvertCallSites2.ReadValue, d);
                // The dynamic Add with a constant empty string turns the member value into text
                // before it is passed on.
                object memberText = ConvertCallSites2.ReadIndexedText.Target(ConvertCallSites2.ReadIndexedText, memberValue, "");
                object result = ConvertCallSites2.InvokeNamed.Target(ConvertCallSites2.InvokeNamed, this.id, memberText);
                return ConvertCallSites2.CheckCondition.Target(ConvertCallSites2.CheckCondition, result);
            }
        }

        private sealed class AdmdvsPrefixMatcher
        {
            public string insuplc_admdvs;

            /// <summary>
            /// Compares only the first four characters of insuplc_admdvs. With "210102", any ia
            /// starting with "2101" matches. If insuplc_admdvs is shorter than four characters,
            /// Substring throws.
            /// </summary>
            internal bool MatchesAdmdvsPrefix(string ia) => 
                ia.StartsWith(this.insuplc_admdvs.Substring(0, 4));
        }

        private sealed class PinChangeHandler
        {
            public HuaXinReadCardFgm ReadCardFragment;
            public HuaXinYbPlug PlugOwner;

            /// <summary>
            /// Validates the card data, then sends the password change and reports the outcome
            /// through alerts or the model's error message. The argument o is not read.
            /// </summary>
            internal void ChangeCardPassword(object o)
            {
                HuaXinReadCardFgmVM model = this.ReadCardFragment.Model;
                // When no card data has been loaded, it tries one card read first. The second
                // check then decides whether that read filled BASEINFO.
                if (model.BASEINFO == null)
                {
                    model.OnReadCardCommand(null);
                }
                if (model.BASEINFO == null)
                {
                    model.ShowErrorMsg("未读取卡内信息", global::RenneZa.Common.Constant.IconType.Error);
                }
                else if (string.IsNullOrEmpty(model.OPT_TYPE))
                {
                    model.ShowErrorMsg("请选择密码验证类型", global::RenneZa.Common.Constant.IconType.Error);
                }
                else
                {
                    int oldPwd;
                    // Both limits are exclusive, so the old value must parse to an int from 100001
                    // to 999998. For example, "100000" and "999999" are rejected, and "123456"
                    // passes.
                    if ((string.IsNullOrEmpty(model.CARD_PWD_OLD) || (!int.TryParse(model.CARD_PWD_OLD, out oldPwd) || (oldPwd <= 0x186a0))) || (oldPwd >= 0xf423f))
                    {
                        model.ShowErrorMsg("辽宁华信开发的211050省密码卡6字节信息校验码(原始密码卡6字节信息校验码)格式错误", global::RenneZa.Common.Constant.IconType.Error);
                    }
                    else
                    {
                        int newPwd;
                        // The new value has the same 100001 to 999998 rule as the old one.
                        if ((string.IsNullOrEmpty(model.CARD_PWD_NEW) || (!int.TryParse(model.CARD_PWD_NEW, out newPwd) || (newPwd <= 0x186a0))) || (newPwd >= 0xf423f))
                        {
                            model.ShowErrorMsg("辽宁华信开发的211050省密码卡6字节信息校验码(新密码卡6字节信息校验码)格式错误", global::RenneZa.Common.Constant.IconType.Error);
                        }
                        else
                        {
                            try
                            {
                                // Both the old and the new value are sent as the original strings,
                                // not the parsed ints, so leading zeros or spaces accepted by
                                // int.TryParse are passed through unchanged.
                                Dictionary<string, object> ownerInfo = new Dictionary<string, object> {
                                    { "idetypecodechg", model.MDTRT_CERT_TYPE },
                                    { "id", model.CERTNO },
                                    { "ownnamechg", model.PSN_NAME },
                                    { "isvalidphone", model.OPT_TYPE },
                                    { "cardPwd1", model.CARD_PWD_OLD },
                                    { "cardPwd2", model.CARD_PWD_NEW }
                                };
                                Dictionary<string, object> input = new Dictionary<string, object> { { "owninf", ownerInfo } };
                                YBException error = null;
                                string response = null;
                                string path = "ramiesImportant/ChangeCardPwdInterface";
                                // The call reports failure by returning a YBException rather than
                                // throwing. Rethrowing it sends the message to the catch below.
                                error = HuaXinYbPlug.CallService(this.PlugOwner.context, path, "ChangeCardPwdInterface", input, ref response, model.SelectedPatient.CenterCode, false, "");
                                if (error != null)
                                {
                                    throw error;
                                }
                                // A response without an "output" object leads to a null reference.
                                // The catch turns that into the same error message as a service
                                // failure.
                                JObject output = JsonConvert.DeserializeObject<JObject>(response).Value<JObject>("output");
                                string retCode = output.Value<string>("retcode");
                                // Only retcode "0" counts as success. Any other code shows the
                                // retdetail text in the failure alert.
                                if ("0".Equals(retCode))
                                {
                                    WdWinUtils.Alert("辽宁华信211050省密码卡6字节信息校验码修改成功!", "提示信息");
                                }
                                else
                                {
                                    WdWinUtils.Alert("辽宁华信211050省密码卡6字节信息校验码修改失败: " + output.Value<string>("retdetail"), "提示信息");
                                }
                            }
                            catch (Exception ex)
                            {
                                model.ShowErrorMsg("辽宁华信211050省密码卡6字节信息校验码操作出错：" + ex.Message, global::RenneZa.Common.Constant.IconType.Error);
                            }
                        }
                    }
                }
            }
        }

        private sealed class OutputGroupHolder
        {
            public YBOutputPropertyGroup baseGroup;
            public Action<YBProperty> PropertyAction;

            internal void AddPatientProperties(YBPatientGroup g)
            {
                // The method-group delegate is created on the first call and cached in
                // PropertyAction, so later groups reuse the same delegate.
                g.Properties.ForEach(this.PropertyAction ?? (this.PropertyAction = new Action<YBProperty>(this.AddOutputProperty)));
            }

            internal void AddOutputProperty(YBProperty p)
            {
                // Copies each patient property into baseGroup as an output property, keyed by its
                // Code and carrying its ValueCode.
                HuaXinYbPlug.AddGroupProperty<YBOutputProperty>(this.baseGroup, p.Code, p.ValueCode);
            }
        }

        private sealed class UploadResponse
        {
            public List<YBUploadedCostDetailItem> response;
        }

        private sealed class CostErrorCollector
        {
            public StringBuilder sbErr;

            internal void AppendCostItemError(YBZhuYuanCostDetailItem item)
            {
                // Adds one line per failed item, giving its HIS name and code. The caller reads
                // the accumulated text from sbErr.
                this.sbErr.AppendLine("项目名称:" + item.HisItemName + " =====项目编码:" + item.HisItemCode);
            }
        }

        private sealed partial class CostDetailHolder
        {
            /// <summary>
            /// Holds the cost detail list together with the UploadResponse, whose response list
            /// carries the uploaded items.
            /// </summary>
            public List<YBZhuYuanCostDetailItem> dList;
            public HuaXinYbPlug.UploadResponse Host;
        }
    }
}
