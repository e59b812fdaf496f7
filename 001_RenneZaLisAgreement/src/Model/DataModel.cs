/*
 * Plain data holders: EquipmentData carries one instrument result (identifier, result number, date
 * and raw packet text) with a list of ChannelModel entries, each holding a code, a value and a
 * remark.
 */
using System.Collections.Generic;

namespace RenneZa.Lis.Agreement.Model
{
    public class ChannelModel
    {
        public string ChannelCode { get; set; }
        public string ChannelValue { get; set; }
        public string ChannelRemark { get; set; }
        public ChannelModel() { }
    }

    public class EquipmentData
    {
        public string EquipID { get; set; }
        public string ResultNo { get; set; }
        public string EquipDate { get; set; }
        public string PackageData { get; set; }
        public List<ChannelModel> ResultDetail { get; set; }
        public EquipmentData() { }
    }
}
