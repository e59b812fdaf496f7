namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform
{
    /// <summary>
    /// Web methods of the health platform service.
    /// </summary>
    public static class ApiMethodImp
    {
        /// <summary>
        /// The resident query method every request of this client goes through.
        /// </summary>
        public const string _006 = "_006";
    }

    /// <summary>
    /// Keys under which the fragment view models store their values; each is the name of the
    /// property that holds it, so bindings are told of the change.
    /// </summary>
    public static class CommonContent
    {
        public const string MODEL_KEY_PER = "person";
        public const string MODEL_KEY_SM = "IsYesOrNoDict";
        public const string MODEL_KEY_XM = "FollowUpTypeDict";
    }
}
