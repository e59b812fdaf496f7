/*
 * Server side of the display protocol. It listens on Ip and Port, decodes each message as a JSON
 * CallingRequestBody, and answers with a JSON CallingResponseEntity. A queue push replaces the
 * contents of the matching CallingQueue in Queues, and both queue pushes and info pushes are
 * reported through OnRequesedEvent with the port, queue id and queue. Start must run before Stop,
 * because Stop uses the server object that Start creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Calling.Core.Model;
using RenneZa.Common.Tcp;

namespace RenneZa.Calling.Core.Service
{
    public class CallingService
    {
        private WdTcpServerUtil _tcp;

        public delegate void RequesedEventHandle(CallingServices serviceId,CallingRequestBody request, int port, int queueId, CallingQueue queue);

        public string Name { get; set; }

        public string Ip { get; private set; }
        public int Port { get; private set; }

        public Dictionary<int,CallingQueue> Queues { get; private set; }

        public RequesedEventHandle OnRequesedEvent { get; set; }

        /// <summary>
        /// Only each given queue's QueueId is used: new empty queues are created, so items in the
        /// passed list are not copied. A repeated QueueId keeps a single entry, the later one.
        /// </summary>
        public CallingService(string name,string ip,int port,List<CallingQueue> queues)
        {
            Ip = "0.0.0.0";
            Queues = new Dictionary<int, CallingQueue>();
            this.Name = name;
            this.Ip = ip;
            this.Port = port;
            this.Queues.Clear();
            foreach (var queue in queues)
            {
                this.Queues[queue.QueueId] = new CallingQueue() {QueueId = queue.QueueId};
            }
            
        }

        public bool Start()
        {
            _tcp = new WdTcpServerUtil(this.Ip,this.Port,1024*10000)
            {
                ReadReceivedAction = (datas) =>
                {
                    var req = Encoding.UTF8.GetString(datas);
                    // The response starts as 200, so TEST and unknown service ids succeed with no
                    // Data. Any exception, including the 404 CallingServiceException or a null
                    // request body, turns the response into 500 with the exception message; the
                    // exception's own Code is not copied.
                    CallingResponseEntity resp = new CallingResponseEntity()
                    {
                        Code = 200,
                    };
                    try
                    {
                        CallingRequestBody request = JsonConvert.DeserializeObject<CallingRequestBody>(req);
                        var serviceId = (CallingServices) request.ServiceId;
                        switch (serviceId)
                        {
                            case CallingServices.TEST:
                            {
                                break;
                            }
                            case CallingServices.PUSH_QUEUE:
                            {
                                resp.Data = OnPushQueueHandle(request);
                                break;
                            }
                            case CallingServices.PUSH_INFO:
                            {
                                // An unknown QueueId is not an error here; the handler then
                                // receives a null queue.
                                Queues.TryGetValue(request.QueueId, out CallingQueue queue);
                                OnRequesedEvent?.Invoke(CallingServices.PUSH_INFO, request, this.Port, request.QueueId, queue);
                                break;
                            }
                            default:
                                break;
                        }


                    }
                    catch (Exception e)
                    {
                        resp.Code = 500;
                        resp.Message = e.Message;
                    }

                    // The serialized response is assigned after every message, whether it
                    // succeeded or failed.
                    _tcp.ReceivedSendData = JsonConvert.SerializeObject(resp);
                }
            };
            return _tcp.Start();
        }

        /// <summary>
        /// Throws NullReferenceException if Start was never called.
        /// </summary>
        public void Stop()
        {
            _tcp.Stop();
        }
       
        /// <summary>
        /// Rejects unknown queue ids. It then replaces the queue's items with the request's list,
        /// leaving the queue empty when that list is null or empty. CallItem is overwritten, even
        /// with null, before the event is raised, and the returned OK becomes the response Data.
        /// </summary>
        private string OnPushQueueHandle(CallingRequestBody request)
        {
            if (!Queues.ContainsKey(request.QueueId))
            {
               throw new CallingServiceException(404,"不存在队列号"+request.QueueId);
            }
            CallingQueue queue = Queues[request.QueueId];
            if (request.Items ==null || !request.Items.Any())
            {
                queue.Items.Clear();
            }
            else
            {
                queue.Items.Clear();
                queue.Items.AddRange(request.Items);   
            }
            queue.CallItem = request.CallItem;
            OnRequesedEvent?.Invoke(CallingServices.PUSH_QUEUE,request, this.Port, request.QueueId, queue);
            return "OK";
        }
    }
}
