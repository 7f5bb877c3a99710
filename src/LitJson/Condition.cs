namespace LitJson
{
    /// <summary>
    /// Internal LitJson enum naming array, object, property and value positions.
    /// </summary>
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
