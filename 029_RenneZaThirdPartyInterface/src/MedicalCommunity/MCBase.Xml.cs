using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{
    public abstract partial class MCBase
    {
        /// <summary>
        /// One record as the platform's XML fragment: serialised without namespaces, "" for null.
        /// </summary>
        protected string getXMLstr<T>(T data)
        {
            return data == null ? "" : XmlHelper.Serialize(data, false).RemoveXMLNamespaces();
        }
    }
}
