namespace LitJson
{
    /// <summary>
    /// None is 65536, one above the largest char value, so Number is 65537 and no later token
    /// equals a character code.
    /// </summary>
    internal enum ParserToken
    {
        // Parser Stack-only Token
        None  = 65536,

        // Actual token
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,
        Text,

        // Non-terminal Token
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,

        // Terminal Symbol
        End,

        // The empty rule
        Epsilon
    }
}
