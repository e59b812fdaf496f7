/*
 * A contract for objects that can check their own state.
 */
namespace RenneZa.ThirdParty.Api.Core
{
    public interface IValidate
    {
        /// <summary>
        /// Validate
        /// </summary>
        void Validate();
    }
}
