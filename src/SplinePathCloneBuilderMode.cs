/// <summary>
/// Two named modes, CloneIndividual and CloneGroup, with the values 0 and 1.
/// </summary>
public enum SplinePathCloneBuilderMode
{
    CloneIndividual,
    CloneGroup
}
