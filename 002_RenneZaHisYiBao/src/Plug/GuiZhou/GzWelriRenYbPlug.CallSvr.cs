/*
 * Wraps calls to a COM medical-insurance component that is created late-bound by ProgID and driven
 * through dynamic dispatch. Init creates that object if it is missing and runs its initialiser.
 * CallSvr then runs one transaction, and for card payments it can run a second confirm call.
 * CallSvr shares static state: the COM object and the reference return code and message fields
 * that every call overwrites. Failures come back to the caller as a returned YBException rather
 * than a thrown one. A null return means success.
 */
using System;
using System.Linq;
using System.Text;
using RenneZa.Controls;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;
using System.CodeDom.Compiler;
using Org.BouncyCastle.Crypto;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Ink;
using Newtonsoft.Json;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Returns null on success and otherwise a YBException that the caller must check. The
        /// reference parameter receives the main transaction output as a string. When isConfirm is
        /// true, a successful transaction is followed by an IJYQR confirm call that takes the two
        /// extra outputs.
        /// </summary>
        public static RenneZa.His.YiBao.Exceptions.YBException CallSvr(YBContext context, string str_name, string astr_jybh, string astr_jysr_xml, ref string astr_jysc_xml, bool isConfirm = false)
        {
            StringBuilder logOld = new StringBuilder();
            StringBuilder logNew = new StringBuilder();

            try
            {
                logOld.AppendLine("交易编码：").AppendLine(astr_jybh);
                logOld.AppendLine("交易输入：").AppendLine(astr_jysr_xml.ToString());


                // The COM call fills these reference slots as objects, so they start as null and
                // are turned into strings after the call; a null slot would throw there and end up
                // in the general catch.
                Object string_jysc_xml = null;
                Object string_jyzt_xml = null;
                Object astr_jysc_xml1 = null;
                ((dynamic)Com_yhYBClass).IJY(astr_jybh, astr_jysr_xml, ref string_jysc_xml, ref string_jyzt_xml, ref astr_jysc_xml1, ref aint_appcode, ref astr_appmsg);
                astr_jysc_xml = astr_jysc_xml1.ToString();
                // The unprefixed keys hold only the latest transaction's outputs and are
                // overwritten by each call, while the keys prefixed with the transaction code keep
                // outputs per code.
                context["SZJ_"] = string_jysc_xml.ToString();
                context["SZJ_Z_"] = string_jyzt_xml.ToString();
                context[astr_jybh + "SZJ_JSY"] = string_jysc_xml.ToString();
                context[astr_jybh + "SZJ_JSY_Z"] = string_jyzt_xml.ToString();

                logOld.AppendLine("输出金融数据：").AppendLine(string_jysc_xml.ToString());
                logOld.AppendLine("输出险种数据：").AppendLine(string_jyzt_xml.ToString());


                logOld.AppendLine("交易输出：").AppendLine(astr_jysc_xml.ToString());
                logOld.AppendLine("错误代码：").AppendLine(aint_appcode.ToString());
                logOld.AppendLine("错误信息：").AppendLine(astr_appmsg.ToString());

                // A null code or any negative value counts as failure, and zero or positive counts
                // as success. A code that is not numeric makes int.Parse throw, and that error is
                // returned through the general catch.
                if (aint_appcode == null || int.Parse(aint_appcode?.ToString() ?? "") < 0)
                {
                    string message = astr_appmsg.ToString();
                    var isCancel = false;
                    // If the message contains the user-cancel phrase, it is kept as it is and
                    // IsCancel is set. Otherwise the message is prefixed with the name and
                    // transaction code, for example "name.code,msg".
                    if (astr_appmsg.ToString().IndexOf("您已取消本次操作") < 0)
                    {
                        message = string.Format("{0}.{1},{2}", str_name, astr_jybh, astr_appmsg);
                    }
                    else
                    {
                        isCancel = true;
                    }
                    return new YBException(message, context)
                    {
                        IsCancel = isCancel
                    };
                }

                if (isConfirm)
                {
                    // The log buffers are replaced here, so the log written in the finally block
                    // holds only the confirm step's inputs and its result.
                    logOld = new StringBuilder();
                    logOld.AppendLine("输出金融数据：").AppendLine(string_jysc_xml.ToString());
                    logOld.AppendLine("输出险种数据：").AppendLine(string_jyzt_xml.ToString());
                    ((dynamic)Com_yhYBClass).IJYQR(string_jysc_xml.ToString(), string_jyzt_xml.ToString(), ref aint_appcode, ref astr_appmsg);
                    logNew = new StringBuilder();
                    logNew.AppendLine("错误代码：").AppendLine(aint_appcode.ToString());
                    logNew.AppendLine("错误信息：").AppendLine(astr_appmsg.ToString());

                    YBLogger.Log(ID, str_name + ".射频卡确认", logOld.ToString(), logNew.ToString());

                    // Applies the same failure rule to the confirm result, because IJYQR overwrote
                    // the shared code and message fields.
                    if (aint_appcode == null || int.Parse(aint_appcode?.ToString() ?? "") < 0)
                    {
                        string message = astr_appmsg.ToString();
                        var isCancel = false;
                        if (astr_appmsg.ToString().IndexOf("您已取消本次操作") < 0)
                        {
                            message = string.Format("{0}.{1},{2}", str_name, astr_jybh, astr_appmsg);
                        }
                        else
                        {
                            isCancel = true;
                        }
                        return new YBException(message, context)
                        {
                            IsCancel = isCancel
                        };
                    }
                }

                return null;
            }
            catch (YBException)
            {
                // YBException is rethrown unchanged so that the general handler below does not
                // wrap it.
                throw;
            }
            catch (Exception ex)
            {
                // Any other error is logged, recorded on the context and turned into a returned
                // YBException, so callers only have to handle the return value.
                YBLogger.Log(ID, str_name, logOld.ToString(), logNew.AppendLine("调用核心代码时异常：").Append(ex.Message).ToString());
                context.Exception = ex;
                return new YBException(ex.Message, context);
            }
            finally
            {
                // Runs on every path, including the early returns, so each call leaves a log
                // entry.
                YBLogger.Log(ID, str_name, logOld.ToString(), logNew.ToString());
            }
        }

        public override int Id()
        {
            return ID;
        }

        public override bool Init(YBContext context)
        {
            this.context = context;
            try
            {
                if (Com_yhYBClass == null)
                {
                    // Created only when absent, so later Init calls reuse the existing COM
                    // instance.
                    Com_yhYBClass = Activator.CreateInstance(Type.GetTypeFromProgID("YYBGLShell.Classic"));
                }

                ((dynamic)Com_yhYBClass).IInit(ref aint_appcode, ref astr_appmsg);
                if (aint_appcode == null || int.Parse(aint_appcode.ToString()) < 0)
                {
                    context.Exception = new Exception("医保调用初始化失败：" + astr_appmsg?.ToString());
                    // Clearing the instance after a failed initialise makes the next Init create a
                    // fresh COM object instead of reusing this one.
                    Com_yhYBClass = null;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors here are not thrown; they are stored on the context, and false tells the
                // caller that initialisation did not succeed.
                context.Exception = new Exception("医保调用初始化时异常" + ex.Message);
                return false;
            }
        }

        public override YBContext GetContext()
        {
            return this.context;
        }
    }
}
