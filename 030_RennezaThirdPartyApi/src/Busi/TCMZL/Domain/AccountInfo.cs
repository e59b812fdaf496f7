/*
 * Defines the XML shape of an account record and its line items, and checks that their fields are
 * filled in. XmlSerializer maps each public property to a child element of <Account> using the
 * names in its attributes, and writes into the private backing fields through the setters. The
 * setters accept any value without checks, so checks happen only when Validate is called.
 * AccountInfo.Validate passes each scalar field by name to RequestValidator.ValidateRequired and
 * then hands the detail list to BelviVexUtils.BatchValidateObject. The nested AccountDetail has
 * its own Validate, which follows the same pattern for its nine fields.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    /// <summary>
    /// <para>账户体系结构</para>
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Account")]
    public class AccountInfo : IValidate
    {
        private String id;
        private String type;
        private String serialNo;
        /// <summary>
        /// The patient ID is kept as plain text, and nothing in this class links it to the detail
        /// lines.
        /// </summary>
        private String patiId;
        /// <summary>
        /// The decimal and short fields cannot be null. When the matching element is absent,
        /// XmlSerializer leaves them at 0, so a missing returnFlag reads as the normal (0) state.
        /// </summary>
        private Decimal amountTotal;
        private short returnFlag;
        /// <summary>
        /// The settlement time is kept as raw text, and no parsing or format check happens in this
        /// class.
        /// </summary>
        private String feeDate;
        private String orgCode;
        /// <summary>
        /// This stays null until it is assigned or deserialized, and Validate passes it to the
        /// batch validator as it is.
        /// </summary>
        private List<AccountDetail> accountDetailList;

        /// <summary>
        /// <para>账户ID</para>
        /// </summary>
        [XmlElement(ElementName = "id")]
        public String Id
        {
            get { return this.id; }
            set { this.id = value; }
        }


        /// <summary>
        /// <para>账户类型</para>
        /// </summary>
        [XmlElement(ElementName = "type")]
        public String Type
        {
            get { return this.type; }
            set { this.type = value; }
        }


        /// <summary>
        /// <para>序列号</para>
        /// </summary>
        [XmlElement(ElementName = "serialNo")]
        public String SerialNo
        {
            get { return this.serialNo; }
            set { this.serialNo = value; }
        }


        /// <summary>
        /// <para>患者ID</para>
        /// </summary>
        [XmlElement(ElementName = "patiId")]
        public String PatiId
        {
            get { return this.patiId; }
            set { this.patiId = value; }
        }


        /// <summary>
        /// <para>总费用</para>
        /// </summary>
        [XmlElement(ElementName = "amountTotal")]
        public Decimal AmountTotal
        {
            get { return this.amountTotal; }
            set { this.amountTotal = value; }
        }


        /// <summary>
        /// <para>退费标志：0正常，1退费</para>
        /// </summary>
        [XmlElement(ElementName = "returnFlag")]
        public short ReturnFlag
        {
            get { return this.returnFlag; }
            set { this.returnFlag = value; }
        }


        /// <summary>
        /// <para>结算时间</para>
        /// </summary>
        [XmlElement(ElementName = "feeDate")]
        public String FeeDate
        {
            get { return this.feeDate; }
            set { this.feeDate = value; }
        }


        /// <summary>
        /// <para>医院机构代码</para>
        /// </summary>
        [XmlElement(ElementName = "orgCode")]
        public String OrgCode
        {
            get { return this.orgCode; }
            set { this.orgCode = value; }
        }


        /// <summary>
        /// <para>账户项目明细</para>
        /// </summary>
        [XmlArray(ElementName = "accountDetailList")]
        public List<AccountDetail> AccountDetailList
        {
            // With [XmlArray] and no item attribute, each item is written as an <AccountDetail>
            // element, named after the nested type, inside <accountDetailList>.
            get { return this.accountDetailList; }
            set { this.accountDetailList = value; }
        }


        /// <summary>
        /// <para>账户明细项目</para>
        /// </summary>
        [Serializable]
        public class AccountDetail : IValidate
        {
            /// <summary>
            /// Each detail line carries its own account ID in accountId, and nothing here checks
            /// that it equals the owning AccountInfo.Id.
            /// </summary>
            private String accountId;
            private String itemId;
            private String itemName;
            private Decimal retailPrice;
            private Decimal amountTotal;
            private String id;
            private String ordId;
            /// <summary>
            /// Seq is a short, so it holds only -32768 to 32767, and like the decimals it reads as
            /// 0 when its element is missing.
            /// </summary>
            private short seq;
            private String standard;

            /// <summary>
            /// <para>账户ID</para>
            /// </summary>
            [XmlElement(ElementName = "accountId")]
            public String AccountId
            {
                get { return this.accountId; }
                set { this.accountId = value; }
            }


            /// <summary>
            /// <para>项目代码</para>
            /// </summary>
            [XmlElement(ElementName = "itemId")]
            public String ItemId
            {
                get { return this.itemId; }
                set { this.itemId = value; }
            }


            /// <summary>
            /// <para>项目名称</para>
            /// </summary>
            [XmlElement(ElementName = "itemName")]
            public String ItemName
            {
                get { return this.itemName; }
                set { this.itemName = value; }
            }


            /// <summary>
            /// <para>项目单价</para>
            /// </summary>
            [XmlElement(ElementName = "retailPrice")]
            public Decimal RetailPrice
            {
                get { return this.retailPrice; }
                set { this.retailPrice = value; }
            }


            /// <summary>
            /// <para>总费用</para>
            /// </summary>
            [XmlElement(ElementName = "amountTotal")]
            public Decimal AmountTotal
            {
                get { return this.amountTotal; }
                set { this.amountTotal = value; }
            }


            /// <summary>
            /// <para>账户项目ID</para>
            /// </summary>
            [XmlElement(ElementName = "id")]
            public String Id
            {
                get { return this.id; }
                set { this.id = value; }
            }


            /// <summary>
            /// <para>订单ID</para>
            /// </summary>
            [XmlElement(ElementName = "ordId")]
            public String OrdId
            {
                get { return this.ordId; }
                set { this.ordId = value; }
            }


            /// <summary>
            /// <para>流水号</para>
            /// </summary>
            [XmlElement(ElementName = "seq")]
            public short Seq
            {
                get { return this.seq; }
                set { this.seq = value; }
            }


            /// <summary>
            /// <para>项目规格</para>
            /// </summary>
            [XmlElement(ElementName = "standard")]
            public String Standard
            {
                get { return this.standard; }
                set { this.standard = value; }
            }

            /// <summary>
            /// 校验入参
            /// </summary>
            public void Validate()
            {
                // Runs nine required checks in a fixed order starting with AccountId. RetailPrice,
                // AmountTotal and Seq are value types and are never null, so a missing element
                // reaches the check as 0.
                RequestValidator.ValidateRequired("AccountId", this.AccountId);
                RequestValidator.ValidateRequired("ItemId", this.ItemId);
                RequestValidator.ValidateRequired("ItemName", this.ItemName);
                RequestValidator.ValidateRequired("RetailPrice", this.RetailPrice);
                RequestValidator.ValidateRequired("AmountTotal", this.AmountTotal);
                RequestValidator.ValidateRequired("Id", this.Id);
                RequestValidator.ValidateRequired("OrdId", this.OrdId);
                RequestValidator.ValidateRequired("Seq", this.Seq);
                RequestValidator.ValidateRequired("Standard", this.Standard);
            }
        }

        /// <summary>
        /// 校验入参
        /// </summary>
        public void Validate()
        {
            // Checks the eight account-level fields by name. AmountTotal and ReturnFlag arrive as
            // numbers, so a missing element reaches the check as 0 rather than null.
            RequestValidator.ValidateRequired("Id", this.Id);
            RequestValidator.ValidateRequired("Type", this.Type);
            RequestValidator.ValidateRequired("SerialNo", this.SerialNo);
            RequestValidator.ValidateRequired("PatiId", this.PatiId);
            RequestValidator.ValidateRequired("AmountTotal", this.AmountTotal);
            RequestValidator.ValidateRequired("ReturnFlag", this.ReturnFlag);
            RequestValidator.ValidateRequired("FeeDate", this.FeeDate);
            RequestValidator.ValidateRequired("OrgCode", this.OrgCode);
            // The detail list goes to BelviVexUtils.BatchValidateObject with false, even when it
            // is null. This method never calls AccountDetail.Validate directly.
            BelviVexUtils.BatchValidateObject(this.AccountDetailList, false);
        }
    }
}
