using System;

namespace LitJson
{
	/// <summary>
	/// Kinds of JSON value, with None for a value of no kind.
	/// </summary>
	public enum JsonType
	{
		None,
		
		Object,
		Array,
		String,
        
		Int,
		Long,
		Double,

		Boolean
	}
}
