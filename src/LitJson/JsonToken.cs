using System;

namespace LitJson
{
	/// <summary>
	/// JSON token kinds: object and array bounds, property names, scalars and null.
	/// </summary>
	public enum JsonToken
	{
		None,

		ObjectStart,
		PropertyName,
		ObjectEnd,

		ArrayStart,
		ArrayEnd,

		Int,
		Long,
		Double,
		String,

        Boolean,
		Null
	}
}
