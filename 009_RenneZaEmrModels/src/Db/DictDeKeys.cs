namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// Store keys of the data-element entities beside the shared ones on DictionaryModel.
    /// </summary>
    public partial class DictDeComplex
    {
        public const string PID = "PID";
        public const string IS_TYPE = "IS_TYPE";
    }

    public partial class DictDeComplexOption
    {
        public const string DE_ID = "DE_ID";
    }

    public partial class DictDeCaseTmpl
    {
        public const string TYPE = "TYPE";
    }

    public partial class DictDeCaseTmplContent
    {
        public const string CONTENT = "CONTENT";
        public const string IS_ZIP = "IS_ZIP";
        public const string FILE_ID = "FILE_ID";
    }
}
