/*
 * Pairs a nursing record with an untyped data object held alongside it.
 */
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientNursingRecObject
    {
		public PatientNursingRec Rec { get; set; }
		public object Data { get; set; }
	}
}
