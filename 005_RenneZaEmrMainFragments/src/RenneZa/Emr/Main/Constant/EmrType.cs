namespace RenneZa.Emr.Main.Constant
{
    /// <summary>
    /// Icon types of the patient tree's document-type nodes that open a page of their own.
    /// </summary>
    public static class EmrType
    {
        /// <summary>A nursing-record configuration node (HuanZheMgrVM puts the config in its Tag).</summary>
        public const string TypePatientNursingRecConf = "NursingRec";
    }
}
