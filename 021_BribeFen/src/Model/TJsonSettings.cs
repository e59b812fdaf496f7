namespace BribeFen.Model
{
    /// <summary>
    /// JSON names shared by the type-name converters.
    /// </summary>
    public static class TJsonSettings
    {
        /// <summary>
        /// Key whose value names the class of a JSON object in TConverterTypeList. Loaders,
        /// workers, pushers and interfaces keep their type key under "type".
        /// </summary>
        public const string TypeName = "type";
    }
}
