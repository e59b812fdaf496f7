namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Nodes of the API server's reply that hold the rows a request reads.
    /// </summary>
    public static class HttpContentType
    {
        /// <summary>The patient rows of a patient query (the reply's result node).</summary>
        public const string PatientRead = "result";
    }
}
