namespace RenneZa.His.Common
{
    /// <summary>
    /// Raised through His.InitedEvent once the login has set up the session (LoginWaiting invokes it
    /// with itself as sender), so that caches built from the previous session can be dropped.
    /// </summary>
    public delegate object SystemInitedEvent(object sender);
}
