using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using RenneZa.Lis.Agreement;
using RenneZa.Lis.Agreement.Model;
using RenneZa.Lis.Agreement.Udp;

namespace RenneZa.Lis.Udp
{
    public class UdpFinecareSvr : UdpServiceBase
    {
        public UdpFinecareSvr(string strHostIp, int iPort, int bufferSize):base(strHostIp, iPort, bufferSize)
        {
        }
        /// <summary>
        /// 处理接受到的数据，并返数据处理结果
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected override Object ReadReceived(object datas, object obj)
        {
            // Parsing runs on the thread pool so the receive loop is not held up. Packets may
            // therefore be processed and saved in a different order than they arrived.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcessReceiveData), datas);
            return null;
        }
        /// <summary>
        /// 多线程处理收到的数据
        /// 解决高并发的时候会出现收到的数据丢失的问题,2017/10/12 改成多线程处理方式
        /// 解决数据碰撞丢包的问题。
        /// </summary>
        /// <param name="objRecBytes"></param>
        private void ThreadProcessReceiveData(Object objRecBytes)
        {
            Byte[] recBytes = objRecBytes as byte[];
            try
            {
                // Packets are decoded with code page 936. If datas is not a byte array, recBytes
                // is null, GetString throws, and the catch below reports it.
                var str = Encoding.GetEncoding(936).GetString(recBytes);

                // Empty fields are kept, so each field stays at its position; a packet with one
                // of the first four fields empty does not match. Field 0 is the result number, 1
                // the value, 2 the time and 3 the item code. Fields past 3 are ignored.
                string[] strDatas = str.Split(new string[] { "|" }, StringSplitOptions.None);
                if (strDatas.Length < 4 || Array.IndexOf(strDatas, "", 0, 4) >= 0)
                {
                    throw new Exception("Dayee格式不匹配");
                }
                //记录收到数据中的项目
                StringBuilder sbMessage = new StringBuilder();
                //检验时间.
                var equipDate = strDatas[2].Replace("<", "").Replace(">", "").Replace(@"/", "");
                //结果码.
                var detailNo = strDatas[0];
                List<ChannelModel> itemResult = new List<ChannelModel>();
                var key = strDatas[3];
                var value = strDatas[1];
                itemResult.Add(new ChannelModel
                {
                    ChannelCode = key,
                    ChannelValue = value
                });

                // For key "X" and value "1.2" the package text is "X<1.2" plus
                // AgreementCommon.Spilt.
                sbMessage.Append(key);
                sbMessage.Append("<");
                sbMessage.Append(value);
                sbMessage.Append(AgreementCommon.Spilt);
                var result = SaveReceiveData.SaveReceivePacked(new EquipmentData
                {
                    EquipID = this.HospitalEquipID,
                    ResultNo = detailNo,
                    EquipDate = equipDate,
                    PackageData = sbMessage.ToString(),
                    ResultDetail = itemResult
                });
                base.OnReceiveDatas(str, result);
            }
            catch (Exception ex)
            {
                // Failures pass the raw bytes and the error message, while success passes the
                // decoded string.
                base.OnReceiveDatas(recBytes, ex.Message);
            }

        }

    }
}
