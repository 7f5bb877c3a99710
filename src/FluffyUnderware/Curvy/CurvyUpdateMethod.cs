namespace FluffyUnderware.Curvy
{
    /// <summary>
    /// In FluffyUnderware.Curvy, not the global namespace, so callers need that
    /// namespace.
    /// </summary>
    public enum CurvyUpdateMethod
    {
        Update, LateUpdate, FixedUpdate
    }
}
