/*
 * Holds one line of an order as a flat set of string properties that XmlSerializer maps to and
 * from the child elements named in each XmlElement attribute. Every value is kept as raw text,
 * including quantities, prices and status flags, so nothing is parsed, checked or calculated here;
 * callers read and convert the strings themselves. The constructor sets every property to an empty
 * string before any deserialized values are assigned.
 */
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// There is no XmlRoot attribute, so when this class is serialized on its own the root element
    /// takes the class name OrderItem. The element names of its members come from their attributes,
    /// not from the property names.
    /// </summary>
    public class OrderItem
    {

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor. It runs the constructor first
		/// and then assigns only the elements present in the input, so any element missing from
		/// incoming XML leaves that property as an empty string rather than null.
		/// </summary>
		public OrderItem()
		{
			// Starting from empty strings also matters when writing. XmlSerializer leaves out an
			// element whose string member is null, but writes an empty element such as <id /> for
			// an empty string, so a new instance emits every field unless a caller sets one to
			// null.
			this.Id = string.Empty;
			this.OrderId = string.Empty;
			this.Seq = string.Empty;
			this.ItemId = string.Empty;
			this.ItemName = string.Empty;
			this.Quantity = string.Empty;
			this.UnitQuantity = string.Empty;
			this.UnitName = string.Empty;
			this.PermedQuantity = string.Empty;
			this.PerQuantity = string.Empty;
			this.Factor = string.Empty;
			this.FreqCode = string.Empty;
			this.UsageCode = string.Empty;
			this.UsageName = string.Empty;
			this.FreqUnit = string.Empty;
			this.FreqQuantity = string.Empty;
			this.Price = string.Empty;
			this.PurchasePrice = string.Empty;
			this.GroupNo = string.Empty;
			this.MediUnit = string.Empty;
			this.Itemspec = string.Empty;
			this.BasicUnit = string.Empty;
			this.MedFactor = string.Empty;
			this.InputUnitSign = string.Empty;
			this.AmountTotal = string.Empty;
			this.AmountPayment = string.Empty;
			this.AmountAccount = string.Empty;
			this.ChargeStatus = string.Empty;
			this.DosageStatus = string.Empty;
			this.ChargeCateCode = string.Empty;
			this.Fried = string.Empty;
		}

		/// <summary>
		/// Each property below passes straight through to its private field with no checks. Setting
		/// null is accepted, and that null brings back the left-out-element behaviour on output.
		/// </summary>
		private string id;

		/// <summary>
		/// 医嘱ID
		/// </summary>
		[XmlElement("id")]
		public string Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		private string orderId;

		/// <summary>
		/// 订单ID
		/// </summary>
		[XmlElement("orderId")]
		public string OrderId
		{
			get { return this.orderId; }
			set { this.orderId = value; }
		}

		private string seq;

		/// <summary>
		/// 排序号
		/// </summary>
		[XmlElement("seq")]
		public string Seq
		{
			get { return this.seq; }
			set { this.seq = value; }
		}

		private string itemId;

		/// <summary>
		/// 项目编码
		/// </summary>
		[XmlElement("itemId")]
		public string ItemId
		{
			get { return this.itemId; }
			set { this.itemId = value; }
		}

		private string itemName;

		/// <summary>
		/// 项目名称
		/// </summary>
		[XmlElement("itemName")]
		public string ItemName
		{
			get { return this.itemName; }
			set { this.itemName = value; }
		}

		/// <summary>
		/// Quantity and UnitQuantity are separate strings. Nothing here keeps them consistent or
		/// combines them, so a caller that needs the full amount must parse and join both.
		/// </summary>
		private string quantity;

		/// <summary>
		/// 整数数量(数量的整数部分, 每次(once)医嘱的数量)
		/// </summary>
		[XmlElement("quantity")]
		public string Quantity
		{
			get { return this.quantity; }
			set { this.quantity = value; }
		}

		private string unitQuantity;

		/// <summary>
		/// 实际数量(数量的小数部分, 每次(once)医嘱的数量)
		/// </summary>
		[XmlElement("unitQuantity")]
		public string UnitQuantity
		{
			get { return this.unitQuantity; }
			set { this.unitQuantity = value; }
		}

		private string unitName;

		/// <summary>
		/// 单位名称
		/// </summary>
		[XmlElement("unitName")]
		public string UnitName
		{
			get { return this.unitName; }
			set { this.unitName = value; }
		}

		private string permedQuantity;

		/// <summary>
		/// 整数数量(数量的整数部分,每日次(per)医嘱的数量。此字段为方便数据处理：药物医嘱的单次使用量、彩超检查的默认执行次数为1。)
		/// </summary>
		[XmlElement("permedQuantity")]
		public string PermedQuantity
		{
			get { return this.permedQuantity; }
			set { this.permedQuantity = value; }
		}

		private string perQuantity;

		/// <summary>
		/// 实际数量(数量的小数部分,每日次(per)医嘱的数量。此字段为方便数据处理：药物医嘱的单次使用量、彩超检查的默认执行次数为1。)
		/// </summary>
		[XmlElement("perQuantity")]
		public string PerQuantity
		{
			get { return this.perQuantity; }
			set { this.perQuantity = value; }
		}

		private string factor;

		/// <summary>
		/// 系数
		/// </summary>
		[XmlElement("factor")]
		public string Factor
		{
			get { return this.factor; }
			set { this.factor = value; }
		}

		/// <summary>
		/// The listed frequency values are not enforced. Any string, in any case, is stored and
		/// serialized unchanged.
		/// </summary>
		private string freqCode;

		/// <summary>
		/// 服药频次(xml中药品医嘱的取值固定为QD、BID、TID、QID、一次、一日一次、一日两次、一日三次、一日四次)
		/// </summary>
		[XmlElement("freqCode")]
		public string FreqCode
		{
			get { return this.freqCode; }
			set { this.freqCode = value; }
		}

		private string usageCode;

		/// <summary>
		/// 途径代码
		/// </summary>
		[XmlElement("usageCode")]
		public string UsageCode
		{
			get { return this.usageCode; }
			set { this.usageCode = value; }
		}

		private string usageName;

		/// <summary>
		/// 途径名称
		/// </summary>
		[XmlElement("usageName")]
		public string UsageName
		{
			get { return this.usageName; }
			set { this.usageName = value; }
		}

		private string freqUnit;

		/// <summary>
		/// 频次单位
		/// </summary>
		[XmlElement("freqUnit")]
		public string FreqUnit
		{
			get { return this.freqUnit; }
			set { this.freqUnit = value; }
		}

		private string freqQuantity;

		/// <summary>
		/// 频次数量
		/// </summary>
		[XmlElement("freqQuantity")]
		public string FreqQuantity
		{
			get { return this.freqQuantity; }
			set { this.freqQuantity = value; }
		}

		/// <summary>
		/// Price is text, so its decimal separator is whatever the XML contains. No
		/// culture-specific parsing is applied here.
		/// </summary>
		private string price;

		/// <summary>
		/// 单价
		/// </summary>
		[XmlElement("price")]
		public string Price
		{
			get { return this.price; }
			set { this.price = value; }
		}

		private string purchasePrice;

		/// <summary>
		/// 进货价
		/// </summary>
		[XmlElement("purchasePrice")]
		public string PurchasePrice
		{
			get { return this.purchasePrice; }
			set { this.purchasePrice = value; }
		}

		private string groupNo;

		/// <summary>
		/// 组号
		/// </summary>
		[XmlElement("groupNo")]
		public string GroupNo
		{
			get { return this.groupNo; }
			set { this.groupNo = value; }
		}

		private string mediUnit;

		/// <summary>
		/// 药物　　　　　药物单位
		/// </summary>
		[XmlElement("mediUnit")]
		public string MediUnit
		{
			get { return this.mediUnit; }
			set { this.mediUnit = value; }
		}

		private string itemspec;

		/// <summary>
		/// 检验检查　　  物资规格
		/// </summary>
		[XmlElement("itemspec")]
		public string Itemspec
		{
			// The element name is all lower-case itemspec while the property is Itemspec. XML
			// element matching is case-sensitive, so the attribute string, not the property name,
			// must match the incoming tag.
			get { return this.itemspec; }
			set { this.itemspec = value; }
		}

		private string basicUnit;

		/// <summary>
		/// 药物　　　　　药物剂量单位
		/// </summary>
		[XmlElement("basicUnit")]
		public string BasicUnit
		{
			get { return this.basicUnit; }
			set { this.basicUnit = value; }
		}

		private string medFactor;

		/// <summary>
		/// 药物　　　　　药物系数
		/// </summary>
		[XmlElement("medFactor")]
		public string MedFactor
		{
			get { return this.medFactor; }
			set { this.medFactor = value; }
		}

		private string inputUnitSign;

		/// <summary>
		/// 药物　　　　　医嘱单位标志
		/// </summary>
		[XmlElement("inputUnitSign")]
		public string InputUnitSign
		{
			get { return this.inputUnitSign; }
			set { this.inputUnitSign = value; }
		}

		/// <summary>
		/// The three amount fields are independent stored values, and this class never derives one
		/// from another. The relation stated for AmountAccount holds only if whoever produced the
		/// XML kept it.
		/// </summary>
		private string amountTotal;

		/// <summary>
		/// 总计 
		/// </summary>
		[XmlElement("amountTotal")]
		public string AmountTotal
		{
			get { return this.amountTotal; }
			set { this.amountTotal = value; }
		}

		private string amountPayment;

		/// <summary>
		/// 应付 
		/// </summary>
		[XmlElement("amountPayment")]
		public string AmountPayment
		{
			get { return this.amountPayment; }
			set { this.amountPayment = value; }
		}

		private string amountAccount;

		/// <summary>
		/// 实付 (=应付 - 记账)
		/// </summary>
		[XmlElement("amountAccount")]
		public string AmountAccount
		{
			get { return this.amountAccount; }
			set { this.amountAccount = value; }
		}

		private string chargeStatus;

		/// <summary>
		/// 计费状态
		/// </summary>
		[XmlElement("chargeStatus")]
		public string ChargeStatus
		{
			get { return this.chargeStatus; }
			set { this.chargeStatus = value; }
		}

		private string dosageStatus;

		/// <summary>
		/// 发药状态
		/// </summary>
		[XmlElement("dosageStatus")]
		public string DosageStatus
		{
			get { return this.dosageStatus; }
			set { this.dosageStatus = value; }
		}

		private string chargeCateCode;

		/// <summary>
		/// 收费类别代码
		/// </summary>
		[XmlElement("chargeCateCode")]
		public string ChargeCateCode
		{
			get { return this.chargeCateCode; }
			set { this.chargeCateCode = value; }
		}

		/// <summary>
		/// This is stored as the string from the XML. The class does not limit it to the two
		/// documented values, so empty or other text passes through.
		/// </summary>
		private string fried;

		/// <summary>
		/// 否液体药的辅料，0-否，1液体药的辅料
		/// </summary>
		[XmlElement("fried")]
		public string Fried
		{
			get { return this.fried; }
			set { this.fried = value; }
		}

	}
}
