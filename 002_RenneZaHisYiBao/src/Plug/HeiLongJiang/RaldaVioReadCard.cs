/*
 * Reads a card through a reader library loaded at run time and turns its reply into a
 * RaldaVioCardInfo. ReadCard calls the library's read method and, unless isHaErBinCard is set,
 * checks the card password next. It then splits the read reply by comma and by pipe into eleven
 * fields. Each step's text is gathered in a StringBuilder that is logged whether the call succeeds
 * or throws.
 */
using System;
using System.IO;
using System.Text;
using RenneZa.His.YiBao.Util;
using System.Reflection;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public class RaldaVioReadCard
    {
        /// <summary>
        /// 读卡
        /// </summary>
        public static RaldaVioCardInfo ReadCard(string pDevInfo, string password, bool isHaErBinCard, int pType = 3)
        {
            // Trace text for the finally log; the password is written only as asterisks.
            StringBuilder sb = new StringBuilder();
            try
            {
                // Looks for the .dll in the application base directory first and uses the .loader
                // file when the .dll is absent.
                var file = AppDomain.CurrentDomain.BaseDirectory + "RenneZa.His.YiBao.Ctx.Cmd3030.dll";
                if (!File.Exists(file))
                    file = AppDomain.CurrentDomain.BaseDirectory + "RenneZa.His.YiBao.Ctx.Cmd3030.loader";
                var objType = Assembly.LoadFile(file).GetType("RenneZa.His.YiBao.Ctx.Cmd3030._3030RaldaVioDll");
                // Declared dynamic, so the library's methods are bound by name at run time.
                dynamic objRead3030 = Activator.CreateInstance(objType);
                // The password is sent twice, each followed by a comma, as the argument to
                // RaldaVioDllOpen2.
                string mm = password + "," + password + ",";
                // The card is read before the password check, but this reply is only checked after
                // the check passes.
                string outputStr = objRead3030.RaldaVioReadCard(pType, pDevInfo);
                sb.Append("读卡结果：").Append(outputStr).AppendLine();
                if (!isHaErBinCard)
                {
                    //验证卡密码【主要是单钟卡进行验证】
                    sb.Append("卡密码").Append("******").AppendLine();
                    string outputStr1 = objRead3030.RaldaVioDllOpen2(pType, mm, pDevInfo);
                    sb.Append("卡密码验证结果：").Append(outputStr1).AppendLine();
                    if (string.IsNullOrWhiteSpace(outputStr1))
                        throw new Exception("卡密码验证失败！");
                    // A reply such as "0,..." passes; any other first comma field throws with the
                    // whole reply as the message.
                    if (!string.Equals(outputStr1.Split(',')[0], "0"))
                        throw new Exception(outputStr1);
                }
                if (string.IsNullOrWhiteSpace(outputStr))
                    throw new Exception("未读取到卡数据！");
                // A valid reply looks like "0,a|b|...|k": field 0 is the status and field 1 holds
                // the pipe-separated card data.
                string[] tmepArrStr = outputStr.Split(',');
                if (!string.Equals(tmepArrStr[0], "0"))
                    throw new Exception(outputStr);
                string tempStr = tmepArrStr[1];
                if (string.IsNullOrWhiteSpace(tempStr))
                    throw new Exception("未读取到卡数据！");
                string[] destStr = tempStr.Split('|');
                // Fewer than eleven fields are rejected; any fields past the eleventh are ignored.
                if (destStr == null || destStr.Length < 11)
                    throw new Exception("返回数据格式不正确！");
                RaldaVioCardInfo cardInfo = new RaldaVioCardInfo();
                cardInfo.AreaCode = destStr[0];
                cardInfo.IDCard = destStr[1];
                cardInfo.CardNo = destStr[2];
                cardInfo.CardIdentificationCode = destStr[3];
                cardInfo.Name = destStr[4];
                cardInfo.CardResetInfo = destStr[5];
                cardInfo.VersionNumber = destStr[6];
                cardInfo.IssueDate = destStr[7];
                cardInfo.ValidPeriod = destStr[8];
                cardInfo.TerminalNumber = destStr[9];
                cardInfo.TerminalDeviceNumber = destStr[10];
                return cardInfo;
            }
            catch
            {
                // Rethrows with the original stack trace after the finally block has logged the
                // trace.
                throw;
            }
            finally 
            {
                // Runs on success and failure alike under log code 2306.
                YBLogger.Log(2306, "东软CA设备读卡", "", sb.ToString());
            }
        }
    }

    public class RaldaVioCardInfo 
    {
        public string AreaCode { get; set; }

        public string IDCard { get; set; }

        public string CardNo { get; set; }

        public string CardIdentificationCode { get; set; }

        public string Name { get; set; }

        public string CardResetInfo { get; set; }

        public string VersionNumber { get; set; }

        public string IssueDate { get; set; }

        public string ValidPeriod { get; set; }

        public string TerminalNumber { get; set; }

        public string TerminalDeviceNumber { get; set; }
    }
}
