namespace FluffyUnderware.Curvy
{
    /// <summary>
    /// Unlike the other enums here, this one is in FluffyUnderware.Curvy, so callers need that
    /// namespace.
    /// </summary>
    public enum CurvyUpdateMethod
    {
        Update, LateUpdate, FixedUpdate
    }
}

public enum SplinePathCloneBuilderMode
{
    CloneIndividual,
    CloneGroup
}
