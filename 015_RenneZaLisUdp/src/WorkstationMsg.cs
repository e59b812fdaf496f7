/*
 * Takes UDP datagrams through UdpServiceBase and hands each one to a thread-pool worker, which
 * passes the raw bytes with an empty message on to the base class's OnReceiveDatas.
 */
using System;
using System.Threading;

using RenneZa.Lis.Agreement.Udp;

namespace RenneZa.Lis.Udp
{
    /// <summary>
    /// 工作站信息服务
    /// </summary>
    public class WorkstationMsg : UdpServiceBase
    {
        /// <summary>
        /// The buffer size is fixed at 1024 here instead of being taken from the caller.
        /// </summary>
        public WorkstationMsg(string strHostIp, int iPort) : base(strHostIp, iPort, 1024)
        {
        }

        /// <summary>
        /// 读取接收信息
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="isOver"></param>
        protected override object ReadReceived(Object datas = null, Object isOver = null)
        {
            // Queuing returns at once, so each packet is processed on a pool thread and
            // OnReceiveDatas may run concurrently and out of arrival order.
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
            // If datas is not a byte array, the cast yields null and null is passed on.
            Byte[] recBytes = objRecBytes as byte[];
            //处理数据
            base.OnReceiveDatas(recBytes, "");
        }
    }
}
