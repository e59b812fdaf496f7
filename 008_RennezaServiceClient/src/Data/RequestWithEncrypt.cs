/*
 * An internal holder of three values (Code, Data and a Json flag), each a property over a private
 * field, with no behavior of its own.
 */
namespace Renneza.Service.Client.Data
{
    class RequestWithEncrypt
    {
        private string code;
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
        private string data;
        public string Data
        {
            get { return data; }
            set { data = value; }
        }
        private bool json;
        public bool Json
        {
            get { return json; }
            set { json = value; }
        }

    }
}
