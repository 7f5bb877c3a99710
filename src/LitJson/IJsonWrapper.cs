/*
 * One interface lets a JSON value act as a list, an ordered dictionary or a single scalar. The Is*
 * properties test its kind, the Get/Set pairs read and write scalars and the JsonType, and the two
 * ToJson overloads return text or write into a JsonWriter.
 */
using System.Collections;
using System.Collections.Specialized;

namespace LitJson
{
	public interface IJsonWrapper : IList, ICollection, IDictionary,
								   IEnumerable, IOrderedDictionary
	{
		bool IsArray    { get; }
		bool IsBoolean  { get; }
		bool IsDouble   { get; }
		bool IsInt      { get; }
		bool IsLong     { get; }
		bool IsObject   { get; }
		bool IsString   { get; }

		bool   GetBoolean ();
		double GetDouble  ();
		int    GetInt     ();
		JsonType GetJsonType ();
		long   GetLong    ();
		string GetString  ();

		void SetBoolean (bool val);
		void SetDouble  (double val);
		void SetInt     (int val);
		void SetJsonType (JsonType type);
		void SetLong    (long val);
		void SetString  (string val);

		string ToJson ();
		void   ToJson (JsonWriter writer);
	}
}
