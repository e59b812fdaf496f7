using System;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace RenneZa.Lis.Agreement.Tcp
{
    /// <summary>
    /// 使用对象池原理对上下文对象循环利用，
    /// </summary>
    internal sealed class TcpContextPool
    {
        /// <summary>
        /// 上下文列表
        /// </summary>
        private List<SocketAsyncEventArgs> lstPool;
        /// <summary>
        /// 池的容量
        /// </summary>
        private int iCapacity;

        /// <summary>
        /// Entries at indexes below Boundary are available; entries at or above it have been handed
        /// out.
        /// </summary>
        public int Boundary {
            get;
            private set;
        }

        /// <summary>
        /// 构造一个上下文池
        /// </summary>
        /// <param name="capacity">池的容量</param>
        internal TcpContextPool(int capacity)
        {
            // The capacity only presizes the list; Add enforces the limit.
            lstPool = new List<SocketAsyncEventArgs>(capacity);
            Boundary = 0;
            this.iCapacity = capacity;
        }

        /// <summary>
        /// 将一个上下文添加到池中
        /// </summary>
        /// <param name="arg">上下文</param>
        /// <returns>如果成功，则为true，否则为false</returns>
        internal bool AddSocket(SocketAsyncEventArgs arg)
        {
            if (arg != null) 
            {
                lock (lstPool)
                {
                    if (lstPool.IndexOf(arg) < 0)
                    {
                        return Add(arg);
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Add is the only method that grows the list. Each new entry counts as available, up to
        /// iCapacity; it is inserted at Boundary so handed-out entries stay above it.
        /// </summary>
        internal bool Add(SocketAsyncEventArgs arg)
        {
            if (arg != null && lstPool.Count < iCapacity)
            {
                lstPool.Insert(Boundary, arg);
                Boundary++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 从池中获取一个可用的上下文
        /// </summary>
        /// <returns>上下文，如果池为空，则返回null</returns>
        internal SocketAsyncEventArgs Pop()
        {
            lock (lstPool)
            {
                if (Boundary > 0)
                {
                    // Last in, first out: the entry pushed most recently is returned first.
                    return lstPool[--Boundary];
                }
                return null;
            }
        }

        /// <summary>
        /// 将一个上下文放回池中
        /// </summary>
        internal bool Push(SocketAsyncEventArgs arg)
        {
            if (arg != null)
            {
                lock (lstPool)
                {
                    // The search starts at Boundary, so only handed-out entries are matched.
                    // Swapping keeps the available entries contiguous below Boundary. For example,
                    // with 3 entries and Boundary 1, pushing the entry at index 2 moves index 1's
                    // entry to index 2, puts the pushed entry at index 1, and sets Boundary to 2.
                    int index = lstPool.IndexOf(arg, Boundary);
                    if (index == Boundary)
                    {
                        lstPool[Boundary++] = arg;
                    }
                    else
                    {
                        lstPool[index] = lstPool[Boundary];
                        lstPool[Boundary++] = arg;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
