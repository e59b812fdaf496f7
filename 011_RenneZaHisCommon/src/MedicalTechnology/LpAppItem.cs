/*
 * Data holder for one requested item: its ApplyType kind, code, name, decimal fee, order code,
 * target, equipment and body part. The constructor sets Stutas to "否" and ExeDeptId to empty, so
 * neither starts null.
 */
namespace RenneZa.His.Common.MedicalTechnology
{
    public class LPAppItem
    {
        public ApplyType ApplyKind { get; set; }
        public string YJCode { get; set; }
        public string YJName { get; set; }
        public decimal YJFare { get; set; }
        public string YzCode { get; set; }
        public string Target { get; set; }
        public string CheckEQ { get; set; }
        public string CheckBody { get; set; }
        public string Stutas;
        public string ExeDeptId;
        public LPAppItem()
        {
            Stutas = "否";
            ExeDeptId = "";
        }
    }
}
