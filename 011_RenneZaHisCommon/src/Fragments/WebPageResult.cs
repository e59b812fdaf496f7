using Newtonsoft.Json;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// The answer a web page gets when its call could not be served: {"success":false,"message":...}.
    /// </summary>
    public class g<T>
    {
        public g(T message)
        {
            Message = message;
        }

        [JsonProperty("success")]
        public bool Success => false;

        [JsonProperty("message")]
        public T Message { get; }
    }
}
