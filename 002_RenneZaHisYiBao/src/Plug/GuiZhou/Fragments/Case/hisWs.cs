namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="hisWsServiceSoapBinding", Namespace="http://service.ws.scpdec.yy.com/")]
    public class hisWsService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback sendRecv4HISOperationCompleted;

        public event sendRecv4HISCompletedEventHandler sendRecv4HISCompleted;

        /// <remarks/>
        public hisWsService() {
            this.Url = "http://203.0.113.10:25009/services/hisWsService";
        }
        
        /// <remarks/>
        public hisWsService(string url) {
            this.Url = url;
        }

        /// <remarks/>
        [SoapDocumentMethod("", RequestNamespace="http://service.ws.scpdec.yy.com/", ResponseNamespace="http://service.ws.scpdec.yy.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string sendRecv4HIS([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string sUser, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string sPwd, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string sJgbm, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string sVersion, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string sXxlx, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string sSign, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string xmlData) {
            return ((string)(this.Invoke("sendRecv4HIS", new object[] {
                sUser,
                sPwd,
                sJgbm,
                sVersion,
                sXxlx,
                sSign,
                xmlData})[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginsendRecv4HIS(string sUser, string sPwd, string sJgbm, string sVersion, string sXxlx, string sSign, string xmlData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sendRecv4HIS", new object[] {
                sUser,
                sPwd,
                sJgbm,
                sVersion,
                sXxlx,
                sSign,
                xmlData}, callback, asyncState);
        }

        /// <remarks/>
        public string EndsendRecv4HIS(System.IAsyncResult asyncResult) {
            return ((string)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <remarks/>
        public void sendRecv4HISAsync(string sUser, string sPwd, string sJgbm, string sVersion, string sXxlx, string sSign, string xmlData) {
            this.sendRecv4HISAsync(sUser, sPwd, sJgbm, sVersion, sXxlx, sSign, xmlData, null);
        }
        
        /// <remarks/>
        public void sendRecv4HISAsync(string sUser, string sPwd, string sJgbm, string sVersion, string sXxlx, string sSign, string xmlData, object userState) {
            if ((this.sendRecv4HISOperationCompleted == null)) {
                this.sendRecv4HISOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendRecv4HISOperationCompleted);
            }
            this.InvokeAsync("sendRecv4HIS", new object[] {
                sUser,
                sPwd,
                sJgbm,
                sVersion,
                sXxlx,
                sSign,
                xmlData}, this.sendRecv4HISOperationCompleted, userState);
        }
        
        private void OnsendRecv4HISOperationCompleted(object arg) {
            if ((this.sendRecv4HISCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendRecv4HISCompleted(this, new sendRecv4HISCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class sendRecv4HISCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal sendRecv4HISCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
