using System;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Util
{
    /// <summary>
    /// Error codes the request checks raise.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A required parameter is missing.
        /// </summary>
        public const string MISSING_PARAMETER_25101 = "25101";

        /// <summary>
        /// A parameter is below its lower bound.
        /// </summary>
        public const string INVALID_PARAMETER_25102 = "25102";

        /// <summary>
        /// The request as a whole is invalid (for example none of several alternatives is given).
        /// </summary>
        public const string INVALID_REQUEST_25103 = "25103";
    }

    /// <summary>
    /// Parameter checks used by the requests' Validate methods. A failed check throws a
    /// <see cref="WdException"/>, which the clients turn into an error response.
    /// </summary>
    public static class RequestValidator
    {
        /// <summary>
        /// Fails on null and on blank text. Any other value, an empty list included, passes.
        /// </summary>
        public static void ValidateRequired(string name, object value)
        {
            if (value == null || (value is string text && string.IsNullOrWhiteSpace(text)))
            {
                throw new WdException(Constants.MISSING_PARAMETER_25101, "client-error:Missing required arguments:" + name);
            }
        }

        /// <summary>
        /// Fails when a value is set and is less than <paramref name="minValue"/>; null passes.
        /// </summary>
        public static void ValidateMinValue(string name, long? value, long minValue)
        {
            if (value.HasValue && value.Value < minValue)
            {
                throw new WdException(Constants.INVALID_PARAMETER_25102, "client-error:Invalid arguments:the value of " + name + " can not be less than " + minValue + ".");
            }
        }

        /// <summary>
        /// Fails when a value is set and is less than <paramref name="minValue"/>; null passes.
        /// </summary>
        public static void ValidateDecimalMinValue(string name, decimal? value, decimal minValue)
        {
            if (value.HasValue && value.Value < minValue)
            {
                throw new WdException(Constants.INVALID_PARAMETER_25102, "client-error:Invalid arguments:the value of " + name + " can not be less than " + minValue + ".");
            }
        }
    }
}
