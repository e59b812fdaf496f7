namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// Route parts (scopes) of the template resources, joined to ApiRoot: the All scope addresses
    /// the collection, the One scope is followed by a record's id.
    /// </summary>
    public static class V2ApiRequestedScope
    {
        public const string DictDocTmplAllScope = "/dict-doc-tmpl";
        public const string DictDocTmplOneScope = "/dict-doc-tmpl/";
        public const string DictDocTmplContentAllScope = "/dict-doc-tmpl-content";
        public const string DictDocTmplContentOneScope = "/dict-doc-tmpl-content/";
    }
}
