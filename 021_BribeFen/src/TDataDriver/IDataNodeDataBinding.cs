/*
 * Contract for reading and writing values on a data node by string key.
 */
namespace BribeFen.TDataDriver
{
    public interface IDataNodeDataBinding
    {
        bool ContainsKey(string key);

        void SetValue(string key, object value);

        object GetValue(string key);
    }
}
