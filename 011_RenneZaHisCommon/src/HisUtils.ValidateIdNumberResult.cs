/*
 * Holds the outcome of an ID-number check: a success flag plus sex, sex code and birth date, each
 * kept in a private field behind a plain get/set property.
 */
namespace RenneZa.His.Common
{
    using System.Runtime.CompilerServices;

    public partial class HisUtils
    {
    }
    public class ValidateIdNumberResult
    {
        /// <summary>
        /// Defaults to false, so a new instance reports failure until IsSuccess is set.
        /// </summary>
        private bool isSuccess;
        private string sex;
        private string sexCode;
        private string birthDate;

        /// <summary>
        /// Applied to every member here, this attribute stops the JIT from inlining these calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValidateIdNumberResult()
        {
        }

        public bool IsSuccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.isSuccess; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.isSuccess = value; }
        }

        public string Sex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.sex; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.sex = value; }
        }

        public string SexCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.sexCode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.sexCode = value; }
        }

        /// <summary>
        /// Stored as a string with no format check, so any value, null included, is kept as given.
        /// </summary>
        public string BirthDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.birthDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.birthDate = value; }
        }
    }
}
