/*
 * Models an orders payload carried as XML through XmlSerializer: an Orders root holds an orderlist
 * of Order entries, and each Order holds an orderItemList of OrderItem entries. Each level
 * implements IValidate. OrdersInfo hands its order list to BelviVexUtils.BatchValidateObject. Each
 * Order checks its own required fields and then hands its item list to the same helper, while each
 * OrderItem checks only its own fields. Validation reads each property as it stands, so it is
 * meant to run after the object has been filled.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    /// <summary>
    /// 医嘱信息
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Orders")]
    public class OrdersInfo : IValidate
    {
        /// <summary>
        /// One order for a patient. Several orders can share a SerialNo when they form a single
        /// order slip, and within it items are told apart by group number plus item number. Because
        /// OrderItemList has XmlArray with no XmlArrayItem, each child element takes its type's
        /// name, so orderItemList contains OrderItem elements.
        /// </summary>
        public class Order : IValidate
        {
            /// <summary>
            /// 主键ID。第三方医嘱的id。主键
            /// </summary>
            [XmlElement(ElementName = "id")]
            public string Id { get; set; }

            /// <summary>
            /// 病人id
            /// </summary>
            [XmlElement(ElementName = "patiId")]
            public string PatiId { get; set; }

            /// <summary>
            /// 医嘱流水号。同一单医嘱（如抗生素皮试加一次性药品本质为两个医嘱但只能算一单医嘱）具有相同的流水号，同一单中再根据（分组号+医嘱项编号）来决定一次药品量，取药数量或者其他医嘱项的唯一性
            /// </summary>
            [XmlElement(ElementName = "serialNo")]
            public string SerialNo { get; set; }

            /// <summary>
            /// 医嘱时间
            /// </summary>
            [XmlElement(ElementName = "ordDate")]
            public DateTime OrdDate { get; set; }

            /// <summary>
            /// 医嘱类型编码
            /// </summary>
            [XmlElement(ElementName = "ordTypeCode")]
            public string OrdTypeCode { get; set; }

            /// <summary>
            /// 医嘱类型：中药/西药/检查/检验/治疗
            /// </summary>
            [XmlElement(ElementName = "ordType")]
            public string OrdType { get; set; }

            /// <summary>
            /// 医生ID
            /// </summary>
            [XmlElement(ElementName = "doctEmpId")]
            public string DoctEmpId { get; set; }

            /// <summary>
            /// 医生名
            /// </summary>
            [XmlElement(ElementName = "doctEmpName")]
            public string DoctEmpName { get; set; }

            /// <summary>
            /// 医嘱频次编码
            /// </summary>
            [XmlElement(ElementName = "freqCode")]
            public string FreqCode { get; set; }

            /// <summary>
            /// 用法编码
            /// </summary>
            [XmlElement(ElementName = "usageCode")]
            public string UsageCode { get; set; }

            /// <summary>
            /// 药品用法数量
            /// </summary>
            [XmlElement(ElementName = "permedQuantity")]
            public double PermedQuantity { get; set; }

            /// <summary>
            /// 医嘱单位
            /// </summary>
            [XmlElement(ElementName = "medunit")]
            public string Medunit { get; set; }

            /// <summary>
            /// 医院编码
            /// </summary>
            [XmlElement(ElementName = "orgCode")]
            public string OrgCode { get; set; }

            /// <summary>
            /// 医嘱明细集合
            /// </summary>
            [XmlArray(ElementName = "orderItemList")]
            public List<OrderItem> OrderItemList { get; set; }

            /// <summary>
            /// Checks the identifying, patient, type, doctor and hospital fields. FreqCode,
            /// UsageCode, PermedQuantity and Medunit are not passed to the validator here, so those
            /// elements may be absent without this method reporting them.
            /// </summary>
            public void Validate()
            {
                RequestValidator.ValidateRequired("Order.Id", Id);
                RequestValidator.ValidateRequired("Order.SerialNo", SerialNo);
                RequestValidator.ValidateRequired("Order.PatiId", PatiId);
                // OrdDate is a non-nullable DateTime, so when the XML leaves out ordDate the
                // serializer keeps its default DateTime.MinValue rather than null. What the
                // validator does with that value decides whether a missing date is caught.
                RequestValidator.ValidateRequired("Order.OrdDate", OrdDate);
                RequestValidator.ValidateRequired("Order.OrdTypeCode", OrdTypeCode);
                RequestValidator.ValidateRequired("Order.OrdType", OrdType);
                RequestValidator.ValidateRequired("Order.DoctEmpId", DoctEmpId);
                RequestValidator.ValidateRequired("Order.DoctEmpName", DoctEmpName);
                RequestValidator.ValidateRequired("Order.OrgCode", OrgCode);
                // The item list is checked only after the order's own fields and is passed with
                // true, whereas OrdersInfo passes its order list with false.
                BelviVexUtils.BatchValidateObject(OrderItemList, true);
            }
        }

        /// <summary>
        /// 医嘱明细信息类
        /// </summary>
        public class OrderItem : IValidate
        {
            /// <summary>
            /// 主键ID。明细id。主键
            /// </summary>
            [XmlElement(ElementName = "id")]
            public string Id { get; set; }

            /// <summary>
            /// 所属医嘱Id，外键。（一单医嘱可以是有多个医嘱项，如：处方+输液）
            /// </summary>
            [XmlElement(ElementName = "ordId")]
            public string OrdId { get; set; }

            /// <summary>
            /// 项目序号，就是医嘱项号
            /// </summary>
            [XmlElement(ElementName = "seq")]
            public short Seq { get; set; }

            /// <summary>
            /// 组号。指明医嘱项之间的关系。配伍药品，加二次性药品等
            /// </summary>
            [XmlElement(ElementName = "groupNo")]
            public string GroupNo { get; set; }

            /// <summary>
            /// 项目代码
            /// </summary>
            [XmlElement(ElementName = "itemId")]
            public string ItemId { get; set; }

            /// <summary>
            /// 项目名称
            /// </summary>
            [XmlElement(ElementName = "itemName")]
            public string ItemName { get; set; }

            /// <summary>
            /// 数量
            /// </summary>
            [XmlElement(ElementName = "quantity")]
            public double Quantity { get; set; }

            /// <summary>
            /// 基本单位（小单位）
            /// </summary>
            [XmlElement(ElementName = "basicUnit")]
            public string BasicUnit { get; set; }

            /// <summary>
            /// Every field of an item goes to the required check, including the value-type Seq and
            /// Quantity, which hold 0 when their elements are missing from the XML.
            /// </summary>
            public void Validate()
            {
                RequestValidator.ValidateRequired("OrderItem.Id", Id);
                RequestValidator.ValidateRequired("OrderItem.OrdId", OrdId);
                RequestValidator.ValidateRequired("OrderItem.Seq", Seq);
                RequestValidator.ValidateRequired("OrderItem.GroupNo", GroupNo);
                RequestValidator.ValidateRequired("OrderItem.ItemId", ItemId);
                RequestValidator.ValidateRequired("OrderItem.ItemName", ItemName);
                RequestValidator.ValidateRequired("OrderItem.Quantity", Quantity);
                RequestValidator.ValidateRequired("OrderItem.BasicUnit", BasicUnit);
            }
        }

        /// <summary>
        /// 医嘱集合
        /// </summary>
        [XmlArray(ElementName = "orderlist")]
        public List<Order> OrderList { get; set; }

        /// <summary>
        /// Top-level check; it adds no field rules of its own and leaves all field checks to the
        /// nested types.
        /// </summary>
        public void Validate()
        {
            // Passes the orders as one batch; item lists are reached only through Order.Validate,
            // not from this method.
            BelviVexUtils.BatchValidateObject(OrderList, false);
        }
    }
}
