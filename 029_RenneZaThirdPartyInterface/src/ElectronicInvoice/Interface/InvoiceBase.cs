/*
 * Abstract base for electronic invoice plug-ins. It maps HIS fare type codes to the third-party
 * code and name through one static list that all subclasses share. Init fills that list using the
 * subclass's GetInvoiceType. Subclasses must implement settlement invoicing, reversal and
 * printing. Optional features such as registration invoices, prepayment invoices and login either
 * return neutral defaults or throw until a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.GX;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface
{
    public abstract class InvoiceBase : IInvoiceInterface
    {
        /// <summary>
        /// Static, so it is shared by every plug-in type. It stays null until Init loads it, and
        /// GetChargeCode and GetChargeName need Init to have run first.
        /// </summary>
        public static List<ThirdFylxDz> FareTypeMatchCodeList = null;

        /// <summary>
        /// 函数说明
        /// @param hisFareCode 费用类型编码
        /// @param mzOrZy = 1 住院
        /// @param defValue 默认值
        /// @return 返回对码费用代码
        /// </summary>
        public string GetChargeCode(string hisFareCode, int mzOrZy, string defValue = "")
        {
            // A row matches when its HIS fare code equals hisFareCode and its BuiType equals
            // mzOrZy, or is "0" for rows that serve both visit kinds. Find returns the first such
            // row in list order. For example, hisFareCode "12" with mzOrZy 1 accepts a row with
            // BuiType 1 or 0.
            ThirdFylxDz d = FareTypeMatchCodeList.Find((ThirdFylxDz t) =>
                t.HisFylxbm.ToString() == hisFareCode && (
                    (t.BuiType.ToString() ?? "") == mzOrZy.ToString() ||
                    t.BuiType.ToString() == "0")
            );
            if (d == null)
            {
                // With no match and a blank or whitespace defValue, the first row's code is
                // returned as a catch-all. Otherwise the caller's default is returned.
                if (string.IsNullOrWhiteSpace(defValue))
                    return FareTypeMatchCodeList[0].DssFylxbm;
                else
                    return defValue;
            }
            else
                return d.DssFylxbm;
        }

        /// <summary>
        /// 函数说明
        /// @param hisFareCode 费用类型编码
        /// @param mzOrZy = 1 住院
        /// @param defValue 默认值
        /// @return 返回对码费用名
        /// </summary>
        public string GetChargeName(string hisFareCode, int mzOrZy, string defValue = "")
        {
            // Uses the same matching and fallback rules as GetChargeCode but returns the name, so
            // the two lookups should be changed together.
            ThirdFylxDz d = FareTypeMatchCodeList.Find((ThirdFylxDz t) =>
                t.HisFylxbm.ToString() == hisFareCode && (
                    (t.BuiType.ToString() ?? "") == mzOrZy.ToString() ||
                    t.BuiType.ToString() == "0")
            );
            if (d == null)
            {
                if (string.IsNullOrWhiteSpace(defValue))
                    return FareTypeMatchCodeList[0].DssName;
                else
                    return defValue;
            }
            else
                return d.DssName;
        }


        /// <summary>
        /// No plug-in numbers its invoices itself (IsUseInvoiceNo is false by default), so the
        /// default gives "".
        /// </summary>
        public virtual string GetMzInvoiceNo() => "";
        /// <summary>
        /// Returns an empty string unless a plug-in overrides it.
        /// </summary>
        public virtual string GetZyInvoiceNo() => "";
        /// <summary>
        /// Registration invoicing and its reversal throw by default, so only plug-ins that override
        /// them support these operations.
        /// </summary>
        public virtual InvoiceTable MzGuaHaoKaiPiao(InvoiceInfo invoice) => throw new Exception("这个功能没实现");
        public virtual InvoiceTable MzGuaHaoUndo(ReturnInvoiceInfo invoice) => throw new Exception("这个功能没实现");
        /// <summary>
        /// Every plug-in must supply outpatient and inpatient settlement invoicing, reversal and
        /// printing.
        /// </summary>
        public abstract InvoiceTable MzJieSuanKaiPiao(InvoiceInfo invoice);
        public abstract InvoiceTable MzJieSuanUndo(ReturnInvoiceInfo invoice);
        public abstract void MzPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false);
        public abstract InvoiceTable ZyJieSuanKaiPiao(InvoiceInfo invoice);

        /// <summary>
        /// 住院结算并不出差价票，但需要自己产生一个
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public abstract InvoiceTable ZyJieSuanUndo(ReturnInvoiceInfo invoice);
        public abstract void ZyPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false);

        /// <summary>
        /// 是否有打印票据
        /// </summary>
        /// <returns></returns>
        public virtual bool IsHavePrint()
        {
            return true;
        }

        /// <summary>
        /// 票据是否使用票号
        /// </summary>
        /// <returns></returns>
        public virtual bool IsUseInvoiceNo()
        {
            return false;
        }


        /// <summary>
        /// Loads the list only when it is null or empty. Once any plug-in has filled it, later
        /// calls keep that data, whatever their own GetInvoiceType returns.
        /// </summary>
        public virtual bool Init()
        {
            if (FareTypeMatchCodeList == null || FareTypeMatchCodeList.Count == 0)
                FareTypeMatchCodeList = ElectronicInvoiceDao.GetFareTypeMatchCode(GetInvoiceType());
            // Throwing here guarantees a non-empty list after a successful Init, which the
            // FareTypeMatchCodeList[0] fallbacks rely on.
            if (FareTypeMatchCodeList == null || FareTypeMatchCodeList.Count == 0)
                throw new Exception("没有找到费用代码对照");
            return true;
        }

        /// <summary>
        /// 检察网络是否连接成功
        /// </summary>
        /// <returns></returns>
        public virtual bool IsConnection()
        {
            return true;
        }

        #region 以后来实现的，但没实现的
        /// <summary>
        /// 住院 预交金开票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public virtual InvoiceTable ZyYuJiaoJinKaiPiao(InvoiceInfo invoice)
        {
            throw new Exception("这个功能没实现");
        }

        public virtual InvoiceTable ZyYuJiaoJinUndo(ReturnInvoiceInfo invoice)
        {
            throw new Exception("这个功能没实现");
        }

        public virtual void ZyYuJiaoJinPrint(InvoiceInfo invoice, bool isShowPreview = false)
        {
            throw new Exception("这个功能没实现");
        }

        /// <summary>
        /// The default false matches the prepayment methods above, which throw unless overridden.
        /// </summary>
        public virtual bool IsHaveZyYjj()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// 0 - 模式的类型名
        /// 1 - 模式的类型代码
        /// </summary>
        /// <returns></returns>
        public virtual string[] LoginType()
        {
            // The default is a one-element array holding an empty string.
            return new string[] { "" };
        }
        /// <summary>
        /// 返回登录代码
        /// </summary>
        /// <returns></returns>
        public virtual string[] LoginCode(params string[] loginData)
        {
            return new string[] { "" };
        }
        /// <summary>
        /// 返回重登录数据
        /// </summary>
        /// <returns></returns>
        public virtual bool LoginCheck(params string[] loginData)
        {
            // Login checks fail by default until a plug-in overrides this.
            return false;
        }

        /// <summary>
        /// Passed to ElectronicInvoiceDao.GetFareTypeMatchCode in Init to choose which mapping rows
        /// to load. The default is an empty string.
        /// </summary>
        public virtual string GetInvoiceType()
        {
            return "";
        }
    }
}
