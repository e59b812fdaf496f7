/*
 * Reads the two download addresses from the message body by their MedicalEleBillConst keys. Each
 * property read does one lookup, and neither getter checks IsError first.
 */
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Response
{
    public class BelviVexMEBGetEBillPicUrlResponse:WdMEBResponse
    {
        /// <summary>
        /// 提示图样pdf下载地址
        /// </summary>
        [JsonIgnore]
        public string PictureUrl
        {
            get
            {
                return GetValueFromMessageBody(MedicalEleBillConst.PictureUrl);
            }
        }

        /// <summary>
        /// 发票版下载地址
        /// </summary>
        [JsonIgnore]
        public string PictureNetUrl
        {
            get
            {
                return GetValueFromMessageBody(MedicalEleBillConst.PictureNetUrl);
            }
        }
    }
}
