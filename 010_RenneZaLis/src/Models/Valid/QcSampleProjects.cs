/*
 * Groups quality-control sample projects with a hospital code; unlike the models above, both
 * values live in plain fields.
 */
using System.Collections.Generic;

namespace RenneZa.Lis.Models.Valid
{
    public class QcSampleProjects
    {
        string hospitalCode;
        /// <summary>
        /// Starts out null until assigned.
        /// </summary>
        List<QcSampleProject> sampleProjects;
        public string HospitalCode
        {
            get { return hospitalCode; }
            set { hospitalCode = value; }
        }

        public List<QcSampleProject> SampleProjects
        {
            get { return sampleProjects; }
            set { sampleProjects = value; }
        }

    }
}
