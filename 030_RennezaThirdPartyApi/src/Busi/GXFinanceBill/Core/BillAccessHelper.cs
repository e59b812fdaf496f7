using System.Text;
using System.Runtime.InteropServices;

namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Core
{
        /// <summary>
        /// 票据系统通讯
        /// </summary>
        public class BillAccessHelper
        {
                /// <summary>
                /// 登录-有显示窗口
                /// </summary>
                /// <returns></returns>
                [DllImport("NKpJk.dll", CharSet = CharSet.Ansi)]
                public static extern int PConnect();

                /// <summary>
                /// 登录-无显示窗口
                /// </summary>
                /// <param name="aUser"></param>
                /// <param name="aMm"></param>
                /// <param name="aTzh"></param>
                /// <returns></returns>
                [DllImport("NKpJk.dll", CharSet = CharSet.Ansi)]
                public static extern int PAdvConnect(string aUser, string aMm, string aTzh);

                /// <summary>
                /// 检查是否登录成功
                /// </summary>
                /// <returns></returns>
                [DllImport("NKpJk.dll", CharSet = CharSet.Ansi)]
                public static extern int PLoginSuccess();

                /// <summary>
                /// 登出
                /// </summary>
                /// <returns></returns>
                [DllImport("NKpJk.dll", CharSet = CharSet.Ansi)]
                public static extern int PDisConnect();

                /// <summary>
                /// 票据回写入库
                /// </summary>
                /// <param name="ZrTxt"></param>
                /// <param name="IsPrn"></param>
                /// <param name="PjLx"></param>
                /// <param name="Bz"></param>
                /// <param name="Res"></param>
                /// <returns></returns>
                [DllImport("NKpJk.dll", CharSet = CharSet.Ansi)]
                public static extern int PZrPj(string ZrTxt, int IsPrn, string PjLx, string Bz, StringBuilder Res);

                /// <summary>
                /// 作废票据
                /// </summary>
                /// <param name="Flag"></param>
                /// <param name="Res"></param>
                /// <returns></returns>
                [DllImport("NKpJk.dll", CharSet = CharSet.Ansi)]
                public static extern int PDelPj(string Flag, StringBuilder Res);

                /// <summary>
                /// 获取当前票据名称
                /// </summary>
                /// <param name="Res"></param>
                /// <returns></returns>
                [DllImport("NKpJk.dll", CharSet = CharSet.Ansi)]
                public static extern int PGetPjMc(StringBuilder Res);

                /// <summary>
                /// 获取当前票据号
                /// </summary>
                /// <param name="PjLx"></param>
                /// <param name="Res"></param>
                /// <returns></returns>
                [DllImport("NKpJk.dll", CharSet = CharSet.Ansi)]
                public static extern int PGetCurPh(string PjLx, StringBuilder Res);

        }
}
