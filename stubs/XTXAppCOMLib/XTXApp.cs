// A stand-in for the CA client's COM type library (XTXAppCOMLib), which is not served here.
// It reaches no certificate store: it holds no certificate, so its user list is always empty.
namespace XTXAppCOMLib
{
    /// <summary>
    /// The CA client: lists the certificates' users as "name/serial" entries joined by "||".
    /// </summary>
    public class XTXApp
    {
        public string SOF_GetUserList()
        {
            return "";
        }
    }
}
