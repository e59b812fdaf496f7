namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// A hand-made choice row put in front of the cached dictionary rows (e.g. "" → 全部), read like
    /// them by field name: the id/key field gives Key, any other field (name/value) gives Value.
    /// </summary>
    public class KeyValue<TKey, TValue>
    {
        public KeyValue(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }

        public TValue Value { get; set; }

        /// <summary>
        /// The value of the named field of this row.
        /// </summary>
        public object Field(string name)
        {
            return name == "id" || name == "key" ? Key : Value;
        }
    }
}

namespace RenneZa.His.YaoKu
{
    /// <summary>
    /// A hand-made choice row put in front of cached rows read by their Id/Name fields (e.g. "" → 全部).
    /// </summary>
    public class Binding<TId, TName>
    {
        public Binding(TId id, TName name)
        {
            Id = id;
            Name = name;
        }

        public TId Id { get; set; }

        public TName Name { get; set; }
    }
}
