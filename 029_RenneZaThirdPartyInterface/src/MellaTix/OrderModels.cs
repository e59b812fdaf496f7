/*
 * Plain data holders that the .NET XmlSerializer maps to and from XML. Each public property
 * carries an XmlElement attribute that gives its lowerCamelCase element name. Each getter and
 * setter only reads or writes its private backing field, with no validation or conversion.
 * Medicine and Orders name their own root element. AccountDetail has no root attribute, so it
 * takes its class name when serialized alone, or the enclosing member's name when nested. Every
 * constructor fills its string properties with empty strings, and Orders starts with an empty
 * list, so these defaults remain whenever the matching elements are absent from the input.
 */
namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// One charge line of an account, keyed by several string identifiers, with prices, quantities
    /// and amounts held as nullable decimals. Strings and numbers behave differently on round
    /// trips. A string defaults to empty, while a number that was never supplied stays null and is
    /// never replaced by zero, so callers must check HasValue before doing arithmetic.
    /// </summary>
    public class AccountDetail {
        
        private string accountFeeIdField;
        
        private string accountIdField;
        
        private string itemIdField;
        
        private string itemNameField;
        
        private string standardField;
        
        private decimal? retailPriceField;
        
        private decimal? wholPriceField;
        
        private string chargeCateIdField;
        
        private string dispensUnitField;
        
        private decimal? dispensQuantityField;
        
        private string basicUnitField;
        
        private decimal? basicQuantityField;
        
        private decimal? factorField;
        
        private string idField;
        
        private string ordIdField;
        
        private int? seqField;
        
        private decimal? execQuantityField;
        
        private decimal? amountPaymentField;
        
        private decimal? percentField;
        
        private decimal? discountAmountField;
        
        /// <summary>
        /// Only the reference-type properties are reset here; the numeric ones stay null. If
        /// XmlSerializer reads a document with no &lt;itemName&gt; element, ItemName therefore
        /// stays empty rather than null. Writing that object back emits &lt;itemName /&gt; instead
        /// of dropping the element. Assigning null to a string afterwards makes the serializer omit
        /// that element entirely.
        /// </summary>
        public AccountDetail() {
            this.AccountFeeId = string.Empty;
            this.AccountId = string.Empty;
            this.ItemId = string.Empty;
            this.ItemName = string.Empty;
            this.Standard = string.Empty;
            this.ChargeCateId = string.Empty;
            this.DispensUnit = string.Empty;
            this.BasicUnit = string.Empty;
            this.Id = string.Empty;
            this.OrdId = string.Empty;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("accountFeeId")]
        public string AccountFeeId {
            get {
                return this.accountFeeIdField;
            }
            set {
                this.accountFeeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("accountId")]
        public string AccountId {
            get {
                return this.accountIdField;
            }
            set {
                this.accountIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("itemId")]
        public string ItemId {
            get {
                return this.itemIdField;
            }
            set {
                this.itemIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("itemName")]
        public string ItemName {
            get {
                return this.itemNameField;
            }
            set {
                this.itemNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("standard")]
        public string Standard {
            get {
                return this.standardField;
            }
            set {
                this.standardField = value;
            }
        }
        
        /// <summary>
        /// Decimal values are read and written in invariant culture, so the text must use a dot as
        /// the separator. For example, &lt;retailPrice&gt;12.50&lt;/retailPrice&gt; gives 12.50m,
        /// while a comma-separated value fails deserialization. Only a missing element or an
        /// xsi:nil marker leaves this property null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("retailPrice")]
        public decimal? RetailPrice {
            get {
                return this.retailPriceField;
            }
            set {
                this.retailPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("wholPrice")]
        public decimal? WholPrice {
            get {
                return this.wholPriceField;
            }
            set {
                this.wholPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("chargeCateId")]
        public string ChargeCateId {
            get {
                return this.chargeCateIdField;
            }
            set {
                this.chargeCateIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("dispensUnit")]
        public string DispensUnit {
            get {
                return this.dispensUnitField;
            }
            set {
                this.dispensUnitField = value;
            }
        }
        
        /// <summary>
        /// DispensQuantity, BasicQuantity, Factor and ExecQuantity are independent stored values.
        /// No property derives one from another, so changing one never updates the others.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("dispensQuantity")]
        public decimal? DispensQuantity {
            get {
                return this.dispensQuantityField;
            }
            set {
                this.dispensQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("basicUnit")]
        public string BasicUnit {
            get {
                return this.basicUnitField;
            }
            set {
                this.basicUnitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("basicQuantity")]
        public decimal? BasicQuantity {
            get {
                return this.basicQuantityField;
            }
            set {
                this.basicQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("factor")]
        public decimal? Factor {
            get {
                return this.factorField;
            }
            set {
                this.factorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("id")]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ordId")]
        public string OrdId {
            get {
                return this.ordIdField;
            }
            set {
                this.ordIdField = value;
            }
        }
        
        /// <summary>
        /// Nullable so that an absent &lt;seq&gt; element can be told apart from an explicit zero.
        /// The text is parsed as a 32-bit integer, so a value outside the Int32 range fails
        /// deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("seq")]
        public int? Seq {
            get {
                return this.seqField;
            }
            set {
                this.seqField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("execQuantity")]
        public decimal? ExecQuantity {
            get {
                return this.execQuantityField;
            }
            set {
                this.execQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountPayment")]
        public decimal? AmountPayment {
            get {
                return this.amountPaymentField;
            }
            set {
                this.amountPaymentField = value;
            }
        }
        
        /// <summary>
        /// The class does not compute or check any relation between Percent, DiscountAmount and
        /// AmountPayment. Each holds exactly the value that was set or read, with no scaling or
        /// range check.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("percent")]
        public decimal? Percent {
            get {
                return this.percentField;
            }
            set {
                this.percentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("discountAmount")]
        public decimal? DiscountAmount {
            get {
                return this.discountAmountField;
            }
            set {
                this.discountAmountField = value;
            }
        }
    }
    
    /// <summary>
    /// Reference record for a single medicine, serialized with &lt;Medicine&gt; as its document
    /// root. Unlike AccountDetail, every property is a string, so no element can fail numeric
    /// parsing. Once the constructor has run, no property distinguishes an absent element from an
    /// empty one.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("Medicine")]
    public class Medicine {
        
        private string idField;
        
        private string codeField;
        
        private string nameField;
        
        private string otherNameField;
        
        private string specificationField;
        
        private string manufacturerField;
        
        private string basicUnitField;
        
        private string typeField;
        
        private string activeFlagField;
        
        private string orgCodeField;
        
        /// <summary>
        /// Resetting all ten properties to empty means a deserialized Medicine never exposes null
        /// for an element the input omitted. A property becomes null only if a caller later assigns
        /// null to it.
        /// </summary>
        public Medicine() {
            this.Id = string.Empty;
            this.Code = string.Empty;
            this.Name = string.Empty;
            this.OtherName = string.Empty;
            this.Specification = string.Empty;
            this.Manufacturer = string.Empty;
            this.BasicUnit = string.Empty;
            this.Type = string.Empty;
            this.ActiveFlag = string.Empty;
            this.OrgCode = string.Empty;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("id")]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("code")]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("name")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("otherName")]
        public string OtherName {
            get {
                return this.otherNameField;
            }
            set {
                this.otherNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("specification")]
        public string Specification {
            get {
                return this.specificationField;
            }
            set {
                this.specificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("manufacturer")]
        public string Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("basicUnit")]
        public string BasicUnit {
            get {
                return this.basicUnitField;
            }
            set {
                this.basicUnitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("type")]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <summary>
        /// Kept as raw text; the class does not interpret or restrict the values it may hold.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("activeFlag")]
        public string ActiveFlag {
            get {
                return this.activeFlagField;
            }
            set {
                this.activeFlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("orgCode")]
        public string OrgCode {
            get {
                return this.orgCodeField;
            }
            set {
                this.orgCodeField = value;
            }
        }
    }
    
    /// <summary>
    /// Top-level wrapper for a batch of orders, serialized as an &lt;Orders&gt; root element.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("Orders")]
    public class Orders {
        
        private System.Collections.Generic.List<Order> orderListField;
        
        /// <summary>
        /// Creating the list up front lets callers add items straight away. It also means an
        /// &lt;Orders&gt; document with no &lt;Order&gt; children comes back with an empty list
        /// rather than null.
        /// </summary>
        public Orders() {
            this.OrderList = new System.Collections.Generic.List<Order>();
        }
        
        /// <summary>
        /// Because the attribute sits on a list, each item is written as a repeated &lt;Order&gt;
        /// element directly under &lt;Orders&gt;, in list order, with no extra wrapping element.
        /// Replacing the list with null makes the serializer write no &lt;Order&gt; elements at
        /// all.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Order")]
        public System.Collections.Generic.List<Order> OrderList {
            get {
                return this.orderListField;
            }
            set {
                this.orderListField = value;
            }
        }
    }
}
