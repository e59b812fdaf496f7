namespace RenneZa.His.ZhuYuan.Model
{
    /// <summary>
    /// One fee item of the local "often used" history of the fee pages: written one JSON object a
    /// line to the settings file and read back in most-used order.
    /// </summary>
    public class FareRecordModel
    {
        public string FareCode { get; set; }
        public string FareName { get; set; }
        /// <summary>Kind of item (drug, lab, exam...), as the page that saved it names it.</summary>
        public string FareType { get; set; }
        public string FareToolTip { get; set; }
        /// <summary>How many times the item was saved; the history is sorted on it.</summary>
        public int UseCount { get; set; }
        /// <summary>Cost category the nurse valuation page matches its rows on.</summary>
        public string costCateGoryId { get; set; }
    }
}
