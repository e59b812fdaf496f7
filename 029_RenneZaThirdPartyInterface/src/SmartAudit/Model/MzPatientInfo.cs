/*
 * Adds a single chronic disease string to the fields inherited from BasePatient.
 */
namespace RenneZa.ThirdParty.Interface.SmartAudit.Model
{
    public class MzPatientInfo : BasePatient
    {
        /// <summary>
        /// 慢性病
        /// </summary>
        public string ChronicDiseases { get; set; }
    }
}
