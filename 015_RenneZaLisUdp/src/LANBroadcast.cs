using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using RenneZa.Lis.Agreement.Model;

namespace RenneZa.Lis.Udp
{
    /// <summary>
    /// 局网内部广播信息服务
    /// </summary>
    public class LANBroadcast
    {
        private static LANBroadcast broadcast;
        private string lanAddr;    //局域网地址
        private int port;        //端口号
        private LANBroadcast(string lanAddr, int port)
        {
            this.lanAddr = lanAddr;
            this.port = port;
        }

        /// <summary>
        /// Only the first call's address and port are used; later calls return the same instance
        /// and ignore their arguments.
        /// </summary>
        public static LANBroadcast New(string lanAddr = "192.168.1.255", int port = 9999)
        {
            if (broadcast == null)
            {
                broadcast = new LANBroadcast(lanAddr, port);
            }
            return broadcast;
        }

        /// <summary>
        /// 发送信息到局网内
        /// </summary>
        /// <param name="message"></param>
        /// <param name="splitText"></param>
        /// <returns></returns>
        public bool BroadcastMessage(string type, string message, string splitText = "|")
        {
            bool result = false;
            UdpClient send = null;
            try
            {
                // A null, empty or whitespace message sends nothing and returns false.
                if (string.IsNullOrWhiteSpace(message))
                    return result;

                //局域网地址
                IPAddress boardcastAddress;
                // The return value reflects whether lanAddr parsed. An unparsable address leaves a
                // null address, and the endpoint constructor throws; the catch swallows that, so
                // false is returned.
                result = IPAddress.TryParse(lanAddr, out boardcastAddress);

                //组合终结点
                IPEndPoint endpoint = new IPEndPoint(boardcastAddress, port);

                //转换信息
                byte[] data = Encoding.UTF8.GetBytes(type + splitText + message);

                // Each call opens a new client, which the finally block closes. Sending to a
                // broadcast address needs the broadcast option, or the send is refused.
                send = new UdpClient { EnableBroadcast = true };
                send.Send(data, data.Length, endpoint);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (send != null)
                    send.Close(); //释放UdpClient
            }

            return result;
        }

    }
}
