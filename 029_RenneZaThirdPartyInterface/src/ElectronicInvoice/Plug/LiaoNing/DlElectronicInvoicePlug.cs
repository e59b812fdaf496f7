/*
 * Sets up a plugin for the invoice device module identified by ID that talks to a SQL Server
 * database through SqlSugar. The constructor registers a logger and fills two lookup tables that
 * map charge category names to codes, one for outpatient and one for inpatient bills. Init then
 * reads one semicolon-separated system parameter, stores the connection settings, bill codes and
 * place code from it, and builds the database client. Until Init succeeds, db stays null.
 */
using log4net;
using SqlSugar;
using System;
using System.Collections.Generic;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    public partial class DlElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// The enum value cast to int; the constructor uses it as the key when registering this
        /// module's logger.
        /// </summary>
        private static readonly int ID = (int)EnumElectronicInvoiceDeviceModuleId.发票打印_辽宁东软;
        /// <summary>
        /// 服务器位置
        /// </summary>
        private string serverIp;

        /// <summary>
        /// 数据库名
        /// </summary>
        private string database;

        /// <summary>
        /// 连接账户
        /// </summary>
        private string userId;

        /// <summary>
        /// 密码
        /// </summary>
        private string password;
        /// <summary>
        /// 门诊发票类型
        /// </summary>
        private string mzBillCode;
        /// <summary>
        /// 住院发票类型
        /// </summary>
        private string zyBillCode;
        /// <summary>
        /// 院内代码
        /// </summary>
        private string placeCode;

        /// <summary>
        /// This empty initializer is replaced by the populated dictionary in the constructor; the
        /// inpatient field below works the same way.
        /// </summary>
        private Dictionary<string, string> chargeNameMzDict = new Dictionary<string, string>();
        private Dictionary<string, string> chargeNameZyDict = new Dictionary<string, string>();

        /// <summary>
        /// 数据库操作
        /// </summary>
        private SqlSugarClient db;

        public DlElectronicInvoicePlug()
        {
            BiiLogger.RegisterLog(ID, LogManager.GetLogger(ToString()));
            // The collection initializer calls Add, so a repeated key would throw at construction.
            chargeNameMzDict = new Dictionary<string, string>()
            {
                {"挂号","B49"},
                {"西药","A04"},
                {"抗菌药物","A05"},
                {"中成药","A06"},
                {"中药饮片","A09"},
                {"贵重药品","A11"},
                {"诊疗费","B07"},
                {"石油产品","A12"},
                {"除颤仪","B32"},
                {"超声费","B13"},
                {"CT费","B18"},
                {"输血费","B39"},
                {"放射费","B15"},
            };
            // Every outpatient entry is repeated here with the same code. Some codes have several
            // names, such as 西药 and 西药费 both mapping to A04, and 材料费 and 手术材料费 both mapping to
            // A16.
            chargeNameZyDict = new Dictionary<string, string>()
            {
                {"挂号","B49"},
                {"西药","A04"},
                {"贵重药品","A11"},
                {"抗菌药物","A05"},
                {"中成药","A06"},
                {"中药饮片","A09"},
                {"诊疗费","B07"},
                {"经血液透析超滤治疗","B12"},
                {"实验室诊断","B10"},
                {"材料费","A16"},
                {"体外循环费","B36"},
                {"手术费","B34"},
                {"放射费","B15"},
                {"超声费","B13"},
                {"输血费","B39"},
                {"CT费","B18"},
                {"病房诊察费","B06"},
                {"石油产品","A12"},
                {"其它","B51"},
                {"西药费","A04"},
                {"中成药费","A06"},
                {"中药费","A09"},
                {"治疗费","B08"},
                {"手术材料费","A16"},
                {"接生费","B37"},
                {"除颤仪","B32"},
                {"麻醉费","B35"},
            };
        }

        public override bool Init()
        {
            try
            {
                var strParam = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100071);
                if (string.IsNullOrWhiteSpace(strParam))
                {
                    throw new Exception("请先配置参数[100071]");
                }

                // Fields 0 and 1 are skipped, so at least nine fields are needed. For example,
                // "a;b;host;db;u;p;M;Z;P" gives serverIp "host" and placeCode "P". A shorter
                // string throws and is handled by the catch below.
                var data = strParam.Split(';');
                serverIp = data[2];
                database = data[3];
                userId = data[4];
                password = data[5];
                mzBillCode = data[6];
                zyBillCode = data[7];
                placeCode = data[8];

                // With IsAutoCloseConnection set, SqlSugar closes the connection after each
                // operation. Nothing connects here, so bad credentials only show up on first use.
                db = new SqlSugarClient(new ConnectionConfig()
                {
                    DbType = SqlSugar.DbType.SqlServer, // 数据库类型
                    ConnectionString = $"server={serverIp};database={database};uid={userId};pwd={password};",
                    IsAutoCloseConnection = true
                });
            }
            catch (Exception)
            {
                // Any failure in the block, including the missing-parameter exception, is reported
                // to the caller with this single message.
                throw new Exception("发票模块初始化失败，请联系管理员");
            }
            // Reached only when configuration succeeded; the base result becomes Init's result.
            return base.Init();
        }
    }
}
