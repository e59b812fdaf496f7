/*
 * Sends catalogue lookups and file transfers through CallService and shows the results. Each call
 * packs its arguments into a dictionary under the key "data", names a function number and a
 * service method, and receives the reply through a ref string. A non-null exception from
 * CallService is thrown. The Query3511/3512/3513 entry points parse the reply as a JSON array,
 * turn each element into a property group and show them in a modal dialog. Failures other than
 * YBException are recorded on the shared context and rethrown wrapped as YBException, so callers
 * see a single exception type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using System.Security;
using System.Windows.Input;
using System.Xml.XPath;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using System.IO;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Fragments;
using System.Net.Http;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Converters;
using RenneZa.Common.Model;
using System.Windows.Documents;
using RenneZa.Controls;
using System.Windows.Controls;
using Renneza.Service.Client;
using System.Windows;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using System.Web.Services.Description;
using RenneZa.Emr.Models;
using System.Windows.Input.StylusPlugIns;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Reads the whole file into memory and uploads its bytes, bare file name and the current
        /// organisation code as function 9101, returning the reply parsed as a JObject.
        /// </summary>
        public JObject Call9101(string file)
        {
            try
            {

           
            // File.ReadAllBytes throws if the path is missing or unreadable; the catch below turns
            // that into a YBException.
            var param = new Dictionary<string, object>()
            {
                {"fileBytes",File.ReadAllBytes(file)  },
                {"filename", new FileInfo(file).Name },
                {"OwnerYljgList", RenneZa.His.Common.His.his.PointOrgCode }
            };

            Exception ex = null;
            string retStr = null;
            var funcNo = "9101";
            ex = CallService(context, funcNo, "uploadFile", new Dictionary<string, object>()
            {
                   {"data",param }
            }, ref retStr);
            // CallService reports failure by returning an exception instead of throwing, so it
            // must be thrown here or the failure would be lost.
            if (ex != null) { throw ex; }

            return JsonConvert.DeserializeObject<JObject>(retStr);

            }
            catch (YBException e)
            {
                // Already carries the context, so it is passed on unchanged instead of being
                // wrapped a second time.
                throw;
            }
            catch (Exception e)
            {
                // Stores the original exception on the shared context before wrapping, so its
                // details stay reachable after the message is copied into the YBException.
                context.Exception = e;
                throw new YBException(e.Message, context);

            }

        }

        /// <summary>
        /// Requests a file as function 9102 by query number and file name; the reply string is not
        /// read or returned, so success means only that no exception was raised.
        /// </summary>
        public void Call9102(string file_qury_no, string filename)
        {

            try {

            var param = new Dictionary<string, object>()
            {
                {"file_qury_no",file_qury_no },
                {"filename",filename },
                {"OwnerYljgList", RenneZa.His.Common.His.his.PointOrgCode }
            };

            Exception ex = null;
            string retStr = null;
            var funcNo = "9102";
            ex = CallService(context, funcNo, "downloadQuryFile", new Dictionary<string, object>()
            {
                   {"data",param }
            }, ref retStr);
            if (ex != null) { throw ex; }

            
        }
            catch (YBException e)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);

            }
        }

        /// <summary>
        /// Raw lookup for function 3513 with no exception wrapping of its own; Query3513 supplies
        /// that.
        /// </summary>
        public string Query3513Data(IDictionary<string, object> data)
        {
            // Passes an empty string when "BM" is absent and null when its value is null; the
            // value goes to CallService as an extra argument.
            string bm = data.ContainsKey("BM") ? data["BM"]?.ToString() : "";
            var param = new Dictionary<string, object>()
            {
                {"data",data }
            };
            YBException ex = null;
            string retStr = null;
            var funcNo = "3513";
            ex = CallService(context, funcNo, "queryDrugCode", param, ref retStr,bm);
            if (ex != null) { throw ex; }
            return retStr;
        }

        public object Query3513(IDictionary<string, object> data)
        {
            try
            {
                // A null or empty reply is the "not found" case: the user is alerted and null is
                // returned instead of an exception.
                string retStr = Query3513Data(data);
                if (string.IsNullOrEmpty(retStr))
                {
                    WdWinUtils.Alert("药品目录查询失败！", "操作提示");
                    return null;
                }
                // The reply must be a JSON array of objects; other shapes fail during parsing or
                // at the cast below and end up as a YBException.
                var arr = JsonConvert.DeserializeObject<JArray>(retStr);

                var l_properties = new List<List<YBProperty>>();
                // Builds one property list per array element, so a reply of [{"a":"1"},{"b":"2"}]
                // yields two lists, each with one key/value pair passed to AddGroupProperty.
                for (int i = 0; i < arr.Count; i++)
                {
                    var obj = (JObject)arr[i];
                    var grp = new YBPropertyGroup<YBProperty>()
                    {
                        Id = "gzYBGroup",
                        Name = "药品信息"
                    };
                    foreach (var item in obj)
                    {
                        AddGroupProperty(grp, item.Key, item.Value.Value<string>());
                    }

                    l_properties.Add(grp.Properties);
                }
                var pnlD = new YBInfoShowFgm2();
                pnlD.Model.Title = "药品目录查询";
                var pg2 = pnlD.Model.BuildPropertiesGroupShowInfo("gzYBInfoPropertyesView", l_properties);
                pnlD.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { pg2 };
                var win = new RenneZa.Common.Fragments.FragmentDialogWindow(pnlD);
                win.ShowDialog();
                // The return value is a fresh random GUID, not taken from the reply; it only tells
                // the caller a dialog was shown, as opposed to null for an empty reply.
                return Guid.NewGuid().ToString();

            }
            catch (YBException e)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);

            }
        }

        /// <summary>
        /// Raw lookup for function 3511 that may call the service up to three times while the reply
        /// stays empty; exceptions pass through unwrapped.
        /// </summary>
        public string Query3511Data(IDictionary<string, object> data)
        {
            var param = new Dictionary<string, object>()
            {
                {"data",data }
            };
            // Same "BM" handling as Query3513Data: empty when the key is absent.
            string d = data.ContainsKey("BM") ? data["BM"]?.ToString() : "";
            
            YBException ex = null;
            string retStr = null;
            var funcNo = "3511";
            ex = CallService(context, funcNo, "queryIllnessCode", param, ref retStr,d);
            if (ex != null) { throw ex; }
            // The first retry writes data["Code"] into "OWNERYLJGLIST"; param holds the same
            // dictionary object as data, so the retry sends the changed value, and the caller's
            // dictionary keeps that change.
            if (string.IsNullOrEmpty(retStr))
            {
                
                    // Reads "Code" through the indexer with no ContainsKey check, so this path
                    // requires data to contain "Code"; a plain Dictionary throws
                    // KeyNotFoundException otherwise.
                    if (!string.IsNullOrEmpty(data["Code"]?.ToString()))
                    {
                        data["OWNERYLJGLIST"] = data["Code"];
                    
                    ex = CallService(context, funcNo, "queryIllnessCode", param, ref retStr, d);
                    if (ex != null) { throw ex; }
                    
                }
            }
            // The third call runs only if the reply is still empty and "Code" is set, and it sends
            // the same param as the second call.
            if (string.IsNullOrEmpty(retStr))
            {
                if (!string.IsNullOrEmpty(data["Code"]?.ToString()))
                {
                    string m = data["Code"]?.ToString() + "," + data["ZH1"]?.ToString();
                    m = m.Length > 30 ? m.Substring(0, 30) : m;
                    

                    ex = CallService(context, funcNo, "queryIllnessCode", param, ref retStr, d);
                    if (ex != null) { throw ex; }

                }
            }
            return retStr;
        }

        /// <summary>
        /// Shows the results of Query3511Data in the same way as Query3513, with group name "疾病信息"
        /// and "queryIllnessCode" as title and view id.
        /// </summary>
        public object Query3511(IDictionary<string, object> data)
        {
            try
            {
                string retStr = Query3511Data(data);
                if (string.IsNullOrEmpty(retStr))
                {
                    WdWinUtils.Alert("药品目录查询失败！", "操作提示");
                    return null;
                }
                var arr = JsonConvert.DeserializeObject<JArray>(retStr);

                var l_properties = new List<List<YBProperty>>();
                for (int i = 0; i < arr.Count; i++)
                {
                    var obj = (JObject)arr[i];
                    var grp = new YBPropertyGroup<YBProperty>()
                    {
                        Id = "gzYBGroup",
                        Name = "疾病信息"
                    };
                    foreach (var item in obj)
                    {
                        AddGroupProperty(grp, item.Key, item.Value.Value<string>());
                    }

                    l_properties.Add(grp.Properties);
                }
                var pnlD = new YBInfoShowFgm2();
                pnlD.Model.Title = "queryIllnessCode";
                var pg2 = pnlD.Model.BuildPropertiesGroupShowInfo("queryIllnessCode", l_properties);
                pnlD.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { pg2 };
                var win = new RenneZa.Common.Fragments.FragmentDialogWindow(pnlD);
                win.ShowDialog();
                return Guid.NewGuid().ToString();

            }
            catch (YBException e)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);

            }
        }

        /// <summary>
        /// Calls function 3512 inline, without a separate data method, and shows each returned
        /// object as a "医院信息" group in a modal dialog.
        /// </summary>
        public object Query3512(IDictionary<string, object> data)
        {
            try
            {
            var param = new Dictionary<string, object>()
            {
                {"data",data }
            };
            YBException ex = null;
            string retStr = null;
            var funcNo = "3512";
            // Unlike the 3511 and 3513 lookups, no extra argument is passed to CallService here.
            ex = CallService(context, funcNo, "queryHospital",param, ref retStr);
            if (ex != null) { throw ex; }
            // Empty replies are answered with an alert and a null result, matching the other query
            // methods.
            if(string.IsNullOrEmpty(retStr))
            {
                    WdWinUtils.Alert(
                            "药品目录查询失败！", "操作提示");
                    return null;
            }
            // The steps from here on match Query3513: one property list per array element, one
            // dialog, and a random GUID on success.
            var arr = JsonConvert.DeserializeObject<JArray>(retStr);

                var l_properties = new List<List<YBProperty>>();
                for (int i = 0; i < arr.Count; i++)
                {
                    var obj = (JObject)arr[i];
                    var grp = new YBPropertyGroup<YBProperty>()
                    {
                        Id = "gzYBGroup",
                        Name = "医院信息"
                    };
                    foreach (var item in obj)
                    {
                        AddGroupProperty(grp, item.Key, item.Value.Value<string>());
                    }

                    l_properties.Add(grp.Properties);
                }
                var pnlD = new YBInfoShowFgm2();
                pnlD.Model.Title = "queryHospital";
                var pg2 = pnlD.Model.BuildPropertiesGroupShowInfo("queryHospital", l_properties);
                pnlD.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { pg2 };
                var win = new RenneZa.Common.Fragments.FragmentDialogWindow(pnlD);
                win.ShowDialog();
                return Guid.NewGuid().ToString();

            }
            catch (YBException e)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);

            }
        }

        /// <summary>
        /// Thin accessor over cachedViewModel, with no null check or lazy creation; it must be
        /// assigned before InitYbDuiZhang runs.
        /// </summary>
        private YBDuiZhangVMBase DuiZhangViewModel
        {
            get { return cachedViewModel; }
            set { cachedViewModel = value; }
        }
        /// <summary>
        /// Thin accessor over cachedPanelVm.
        /// </summary>
        private GzOrgDuiZhangPanelVM DuiZhangPanelVM
        {
            get { return cachedPanelVm; }
            set { cachedPanelVm = value; }
        }
        

        /// <summary>
        /// Creates a new context from the reconciliation view model, marks it with DUI_ZHANG_MODE
        /// and initialises the plugin with it.
        /// </summary>
        private void InitYbDuiZhang()
        {
            // This local context hides the class member of the same name, so only the new context
            // is marked and passed to Init.
            var context = DuiZhangViewModel.NewYbContext();
            // The key's own value is stored as the value; the entry works as a mode flag for code
            // that reads the context.
            context[DUI_ZHANG_MODE] = DUI_ZHANG_MODE;
            Init(context);
        }
    }
}
