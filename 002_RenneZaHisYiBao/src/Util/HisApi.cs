namespace RenneZa.His.YiBao
{
    /// <summary>
    /// The signed-in session the insurance calls read (hospital, insurance hospital code, user):
    /// the shared session object of RenneZa.His.Common.
    /// </summary>
    public static class HisApi
    {
        public static RenneZa.His.Common.His GetBiz()
        {
            return RenneZa.His.Common.His.his;
        }
    }
}
