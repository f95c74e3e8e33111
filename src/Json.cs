/*
 * Holds one JSON value as a tree in which each node is either a scalar in Value or a string-keyed
 * map of child nodes, with arrays stored as maps keyed "0", "1", … and marked by IsArray.
 * Parse(string) drives the JsonReader tokenizer through the recursive ReadJson, and Parse(object)
 * builds the tree from CLR values using reflection metadata cached in two static dictionaries.
 * Stringify writes the tree back as text, shaped by FormatType flags. Values come out through the
 * implicit operators and IConvertible, and Convert.ChangeType lands in ToType, which calls
 * ConvertToObject and recurses into child members. ConvertTo<T> stores its injectInto argument on
 * the instance before converting, because ToType reads it from there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Reflection;

/// <summary>
/// Both enumerators expose the underlying key/child pairs, and both throw for scalar nodes.
/// </summary>
public class Json : IEnumerable, IConvertible, IEnumerable<KeyValuePair<string, Json>>
{
	/// <summary>
	/// Message of every InvalidCastException that ReadJson raises for malformed text.
	/// </summary>
	private const string JSON_STRING_CAST_JSON_WRONG = "Json字串格式錯誤, 無法正確轉換為Json型別";
	/// <summary>
	/// Used to write DateTime values in Parse(object) and to read them in ToDateTime, always with
	/// the invariant culture; the single-letter parts are not zero-padded, and reading needs an
	/// exact match to this pattern.
	/// </summary>
	private const string DATE_TIME_FORMAT = "y/M/d H:m:s.fff";

	/// <summary>
	/// Null while the node is a scalar; SetValue or AddValue creates it on first insert, and arrays
	/// keep decimal index strings as keys.
	/// </summary>
	private Dictionary<string, Json> _map;
	/// <summary>
	/// Set by ConvertTo&lt;T&gt; and read by ToType; it stays on the instance after the call
	/// returns.
	/// </summary>
	private object _injectInto;

	public Json()
	{
	}

	/// <summary>
	/// Stores the value as given; the node stays a scalar with IsObject false.
	/// </summary>
	public Json(object value)
	{
		Value = value;
	}

	#region enum
	/// <summary>
	/// Flags are combined with | and tested with bitwise AND in Stringify, which checks only
	/// Indent, Simplify and Escape, so Tight on its own gives compact, unescaped output.
	/// </summary>
	public enum FormatType
	{
		Tight = 2,
		Indent = 4,
		/// <summary>
		/// Drops null and empty-string values, but only when they are direct array elements.
		/// </summary>
		Simplify = 8,
		Escape = 16,
	}
	#endregion

	#region private
	#region JsonReader
	/// <summary>
	/// Forward-only tokenizer: each Read call consumes one token and leaves its kind in Token and
	/// its text in Value. It accepts both single and double quotes and fills empty array slots with
	/// a synthetic "null" token.
	/// </summary>
	private class JsonReader
	{
		public enum JsonReaderToken
		{
			String = 0,
			NumberOrBoolOrNull = 1,
			ArrayStart = 2,
			ArrayEnd = 3,
			ObjectStart = 4,
			ObjectEnd = 5,
			ReadEnd = 6,
		}

		private string _json;
		private int _jsonLength;
		private int _offset;
		/// <summary>
		/// Collects the text of the current token; Read clears it at the start of every call.
		/// </summary>
		private StringBuilder _value;
		private bool _inQuoteSingle;
		private bool _inQuoteDouble;
		/// <summary>
		/// Stops a trailing comma before ']' from producing "null" again when the ']' is re-read.
		/// </summary>
		private bool _skipComma;

		public JsonReader(string json)
		{
			_json = json;
			_jsonLength = json.Length;
			_value = new StringBuilder();
			// Starts one before the first character because every Read begins by incrementing it.
			_offset = -1;
		}

		private bool inQuote
		{
			get { return _inQuoteSingle || _inQuoteDouble; }
		}

		#region property
		public JsonReaderToken Token { get; private set; }

		public string Value
		{
			get { return _value.ToString(); }
		}
		#endregion

		/// <summary>
		/// Each call moves one character forward, defaults Token to NumberOrBoolOrNull and scans
		/// until a structural character ends the token. A closing bracket that arrives while a
		/// token is pending moves the offset back so the next call sees it again. Trace for
		/// {"a":1}: calls give ObjectStart; String "a" (returned at ':'); "1" (returned at '}',
		/// stepping back); then ObjectEnd.
		/// </summary>
		public void Read()
		{
			// XOR with true flips the quote flags below.
			bool reverseBool = true;

			// Once the end is reached, further calls leave Token and Value unchanged.
			if (Token == JsonReaderToken.ReadEnd)
			{
				return;
			}

			_offset++;
			_value.Length = 0;
			Token = JsonReaderToken.NumberOrBoolOrNull;

			if (_offset >= _jsonLength)
			{
				Token = JsonReaderToken.ReadEnd;
				return;
			}

			for (; _offset < _jsonLength; _offset++)
			{
				char textChar = _json[_offset];
				// The previous raw character, or '\0' at the start; the ']', ',' and ':' cases use
				// it to detect empty array slots.
				char lastChar = (_offset <= 0) ? '\0' : _json[_offset - 1];
				string textHex;

				switch (textChar)
				{
					case '{':
						if (inQuote)
						{
							_value.Append(textChar);
						}
						else
						{
							Token = JsonReaderToken.ObjectStart;
							return;
						}
						break;
					case '}':
						if (inQuote)
						{
							_value.Append(textChar);
						}
						else
						{
							// A pending value or string is returned first, and the '}' is read
							// again on the next call as ObjectEnd.
							if ((Token != JsonReaderToken.NumberOrBoolOrNull) || (_value.Length > 0))
							{
								_offset--;
							}
							else
							{
								Token = JsonReaderToken.ObjectEnd;
							}
							return;
						}
						break;
					case '[':
						if (inQuote)
						{
							_value.Append(textChar);
						}
						else
						{
							Token = JsonReaderToken.ArrayStart;
							return;
						}
						break;
					case ']':
						if (inQuote)
						{
							_value.Append(textChar);
						}
						else
						{
							// For [1,] the calls give "1" at the comma, then "null" for the empty
							// slot after the comma (stepping back and setting _skipComma), then
							// ArrayEnd on the re-read ']', which clears _skipComma again.
							if ((Token != JsonReaderToken.NumberOrBoolOrNull) || (_value.Length > 0))
							{
								_offset--;
							}
							else if ((lastChar == ',') && (_skipComma == false))
							{
								_offset--;
								_skipComma = true;
								_value.Append("null");
								Token = JsonReaderToken.NumberOrBoolOrNull;
							}
							else
							{
								_skipComma = false;
								Token = JsonReaderToken.ArrayEnd;
							}
							return;
						}
						break;
					case '"':
						// Inside single quotes a double quote is ordinary text. Opening a quote
						// marks the token as String; closing it keeps that kind, so the text is
						// returned by the next separator or bracket, and "" yields an empty String
						// token.
						if (_inQuoteSingle)
						{
							_value.Append(textChar);
						}
						else
						{
							_inQuoteDouble ^= reverseBool;
							if (inQuote) Token = JsonReaderToken.String;
						}
						break;
					// Line breaks are skipped everywhere, including inside quoted text.
					case '\r':
					case '\n':
						continue;
					// Outside quotes, spaces and tabs are dropped, so unquoted literals carry no
					// surrounding whitespace.
					case ' ':
					case '\t':
						if (inQuote)
						{
							_value.Append(textChar);
						}
						break;
					case '\\':
						_offset++;
						if (inQuote)
						{
							textChar = _json[_offset];
							switch (textChar)
							{
								case 'b':
									_value.Append('\b');
									break;
								case 'f':
									_value.Append('\f');
									break;
								case 'n':
									_value.Append('\n');
									break;
								case 'r':
									_value.Append('\r');
									break;
								case 't':
									_value.Append('\t');
									break;
								case 'u':
									textHex = _json.Substring(_offset + 1, 4);
									_value.Append((char)int.Parse(textHex, NumberStyles.AllowHexSpecifier));
									_offset += 4;
									break;
								default:
									_value.Append(textChar);
									break;
							}
						}
						break;
					// A pending token is returned at the separator. With nothing pending, a
					// separator right after '[' or ',' stands for an empty slot, so [,1] yields
					// "null" then "1". Otherwise the separator is skipped, as after '}' or ']'.
					case ',':
					case ':':
						if (inQuote)
						{
							_value.Append(textChar);
						}
						else
						{
							if ((Token != JsonReaderToken.NumberOrBoolOrNull) || (_value.Length > 0))
							{
								return;
							}
							else if ((lastChar == '[') || (lastChar == ','))
							{
								_value.Append("null");
								Token = JsonReaderToken.NumberOrBoolOrNull;
								return;
							}
						}
						break;
					// Mirrors the double-quote case for single-quoted text.
					case '\'':
						if (_inQuoteDouble)
						{
							_value.Append(textChar);
						}
						else
						{
							_inQuoteSingle ^= reverseBool;
							if (inQuote) Token = JsonReaderToken.String;
						}
						break;
					// Unquoted text such as true, null or 12.5 builds up here one character at a
					// time.
					default:
						_value.Append(textChar);
						break;
				}
			}
		}
	}
	#endregion

	#region ClassProperty
	/// <summary>
	/// Reflection data for one public property or field. GetClassProperty builds it once per
	/// member, and the per-type list is cached in _classPropCache.
	/// </summary>
	private class ClassProperty
	{
		public string JsonName;
		public MemberInfo Info;
		/// <summary>
		/// Target type used when converting JSON into this member; JsonMappingAttribute can replace
		/// the declared type.
		/// </summary>
		public Type MappingType;
		/// <summary>
		/// When set, ConvertToObject passes the raw child Json to this method instead of assigning
		/// the member.
		/// </summary>
		public MethodInfo CustomMethod;
		public bool IsField;
		public bool CanRead;
		public bool CanWrite;
		/// <summary>
		/// Null when the member has no JsonArrayAttribute; otherwise Parse(object) forces the
		/// IsArray flag of the member's Json to this value.
		/// </summary>
		public bool? AsArray;

		public ClassProperty() { }

		/// <summary>
		/// Assigns the value as given; callers convert it to MappingType first.
		/// </summary>
		public void SetValue(object obj, object value)
		{
			if (IsField)
				((FieldInfo)Info).SetValue(obj, value);
			else
				((PropertyInfo)Info).SetValue(obj, value, null);
		}

		public object GetValue(object obj)
		{
			if (IsField)
				return ((FieldInfo)Info).GetValue(obj);
			else
				return ((PropertyInfo)Info).GetValue(obj, null);
		}
	}
	#endregion

	/// <summary>
	/// An empty container enumerates a fresh empty dictionary; array entries come out in dictionary
	/// order, not sorted by index.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator()
	{
		if (IsObject || IsArray)
		{
			var map = _map ?? (new Dictionary<string, Json>());
			return map.GetEnumerator();
		}
		else
		{
			throw new NotSupportedException("Json必須為Json Array或Json Object類型, 才支援foreach取值");
		}
	}

	#region IConvertible
	/// <summary>
	/// These members let Convert.ChangeType target a Json. Most delegate to the typed properties,
	/// and through them to the implicit operators, while the types with no operator throw
	/// NotSupportedException.
	/// </summary>
	TypeCode IConvertible.GetTypeCode()
	{
		return TypeCode.Object;
	}

	bool IConvertible.ToBoolean(IFormatProvider provider)
	{
		return BoolValue;
	}

	byte IConvertible.ToByte(IFormatProvider provider)
	{
		return ByteValue;
	}

	char IConvertible.ToChar(IFormatProvider provider)
	{
		throw new NotSupportedException("Json轉Char型別未實作");
	}

	DateTime IConvertible.ToDateTime(IFormatProvider provider)
	{
		DateTime result;
		// If parsing fails, the result stays default(DateTime).
		DateTime.TryParseExact(StringValue, DATE_TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
		return result;
	}

	decimal IConvertible.ToDecimal(IFormatProvider provider)
	{
		throw new NotSupportedException("Json轉Decimal型別未實作");
	}

	double IConvertible.ToDouble(IFormatProvider provider)
	{
		return DoubleValue;
	}

	short IConvertible.ToInt16(IFormatProvider provider)
	{
		throw new NotSupportedException("Json轉Short型別未實作");
	}

	int IConvertible.ToInt32(IFormatProvider provider)
	{
		return IntValue;
	}

	long IConvertible.ToInt64(IFormatProvider provider)
	{
		return LongValue;
	}

	sbyte IConvertible.ToSByte(IFormatProvider provider)
	{
		throw new NotSupportedException("Json轉SByte型別未實作");
	}

	float IConvertible.ToSingle(IFormatProvider provider)
	{
		return FloatValue;
	}

	string IConvertible.ToString(IFormatProvider provider)
	{
		return StringValue;
	}

	/// <summary>
	/// Convert.ChangeType ends up here for targets that are not handled by one of the typed
	/// methods, and the node's stored _injectInto is passed on.
	/// </summary>
	object IConvertible.ToType(Type conversionType, IFormatProvider provider)
	{
		return Json.ConvertToObject(this, conversionType, _injectInto);
	}

	ushort IConvertible.ToUInt16(IFormatProvider provider)
	{
		throw new NotSupportedException("Json轉ushort型別未實作");
	}

	uint IConvertible.ToUInt32(IFormatProvider provider)
	{
		return UIntValue;
	}

	ulong IConvertible.ToUInt64(IFormatProvider provider)
	{
		return ULongValue;
	}
	#endregion

	#region parse
	/// <summary>
	/// Null or empty text gives a scalar holding that text instead of throwing. Otherwise ReadJson
	/// reads a single complete value, and any text after it is not read. A top-level null literal
	/// returns null.
	/// </summary>
	public static Json Parse(string jsonString)
	{
		if (string.IsNullOrEmpty(jsonString)) return new Json(jsonString);

		JsonReader jsonReader = new JsonReader(jsonString);
		Json json = ReadJson(jsonReader);

		return json;
	}
	#endregion

	#region parse
	/// <summary>
	/// Maps a CLR value to a node. Special types become scalars (TimeSpan as ticks, Guid and Type
	/// as strings, DateTime as DATE_TIME_FORMAT text, enums as int), listed primitives are stored
	/// as they are, and an existing Json is returned as the same instance. Types not listed, such
	/// as decimal or short, reach the reflection branch at the end.
	/// </summary>
	public static Json Parse(object obj)
	{
		if (obj == null) return null;
		else if (obj is Json) return (Json)obj;

		else if (obj is TimeSpan) return new Json(((TimeSpan)obj).Ticks);
		else if (obj is Guid) return new Json(obj.ToString());
		else if (obj is DateTime) return new Json(((DateTime)obj).ToString(DATE_TIME_FORMAT, CultureInfo.InvariantCulture));
		else if (obj is Type) return new Json(((Type)obj).AssemblyQualifiedName);

		else if ((obj is string) || (obj is int) || (obj is long) || (obj is float) ||
			 (obj is double) || (obj is bool) || (obj is uint) || (obj is ulong) ||
			 (obj is byte))
		{
			return new Json(obj);
		}
		else if (obj is Enum)
		{
			return new Json(Convert.ToInt32(obj));
		}

		Json jsonObj = new Json();
		if (obj is IList)
		{
			jsonObj.IsArray = true;
			IList list = (IList)obj;
			// The first SetValue creates the map, so a non-empty list gives a node with both
			// IsArray and IsObject true; an empty list keeps IsArray only and writes as [].
			for (int i = 0, n = list.Count; i < n; i++) SetValue(jsonObj, i.ToString(), Parse(list[i]));
			return jsonObj;
		}
		else if (obj is IDictionary)
		{
			IDictionary dict = (IDictionary)obj;
			// Keys become text through ToString, so integer keys give an object with keys "0",
			// "1", … and not an array.
			foreach (DictionaryEntry de in dict) SetValue(jsonObj, de.Key.ToString(), Parse(de.Value));
			return jsonObj;
		}
		else
		{
			Type type = obj.GetType();
			// GetClassProperties runs CheckIfArrayType on the type, so the lookup below sees the
			// type's array flag.
			List<ClassProperty> properties = GetClassProperties(type);
			if (_classAsJsonArray.ContainsKey(type))
			{
				jsonObj.IsArray = _classAsJsonArray[type];
			}
			foreach (var property in properties)
			{
				if (property.CanRead)
				{
					Json valueObj = Parse(property.GetValue(obj));
					SetValue(jsonObj, property.JsonName, valueObj);
					// The member-level attribute wins over the value type's own flag; a null
					// member value stays null and gets no flag.
					if ((valueObj != null) && (property.AsArray.HasValue))
					{
						valueObj.IsArray = property.AsArray.Value;
					}
				}
			}

			return jsonObj;
		}
	}
	#endregion

	#region string to json
	/// <summary>
	/// Reads one token and recurses for nested values. It returns null both for the literal null
	/// and for ArrayEnd, and the array loop tells them apart by checking reader.Token. Strings keep
	/// their text, true/false become bool, and any other unquoted text stays a string marked
	/// ForceNumber.
	/// </summary>
	private static Json ReadJson(JsonReader reader)
	{
		Json json = null;

		reader.Read();

		switch (reader.Token)
		{
			case JsonReader.JsonReaderToken.String:
				json = new Json(reader.Value);
				break;
			case JsonReader.JsonReaderToken.NumberOrBoolOrNull:
				var value = reader.Value;
				if ((value == "true") || (value == "false"))
				{
					json = new Json(bool.Parse(value));
				}
				else if (value != "null")
				{
					json = new Json(value);
					json.ForceNumber = true;
				}
				break;
			case JsonReader.JsonReaderToken.ObjectStart:
				json = new Json();
				// Each pass reads a key token, which may be quoted or bare text, and then the
				// value through the recursive call; a later duplicate key replaces the earlier
				// value.
				while (true)
				{
					reader.Read();
					// A bracket where a key should be rejects the whole text.
					if ((reader.Token == JsonReader.JsonReaderToken.ArrayStart) || (reader.Token == JsonReader.JsonReaderToken.ArrayEnd))
					{
						throw new InvalidCastException(JSON_STRING_CAST_JSON_WRONG);
					}
					else if (reader.Token == JsonReader.JsonReaderToken.ObjectEnd)
					{
						break;
					}
					SetValue(json, reader.Value, ReadJson(reader));
				}
				break;
			case JsonReader.JsonReaderToken.ArrayStart:
				json = new Json();
				json.IsArray = true;
				int index = 0;
				// Items are stored under a running index; a null literal is stored as a null
				// entry, so its index still counts.
				while (true)
				{
					Json item = ReadJson(reader);
					if (item == null)
					{
						if (reader.Token == JsonReader.JsonReaderToken.ObjectEnd)
						{
							throw new InvalidCastException(JSON_STRING_CAST_JSON_WRONG);
						}
						else if (reader.Token == JsonReader.JsonReaderToken.ArrayEnd)
						{
							break;
						}
					}
					SetValue(json, index.ToString(), item);
					index++;
				}

				break;
			case JsonReader.JsonReaderToken.ArrayEnd:
				break;
			case JsonReader.JsonReaderToken.ObjectEnd:
			// A closing brace or the end of input where a value is expected rejects the text; an
			// unclosed structure ends here through the inner call.
			case JsonReader.JsonReaderToken.ReadEnd:
				throw new InvalidCastException(JSON_STRING_CAST_JSON_WRONG);
		}

		return json;
	}
	#endregion

	#region Class Properties
	/// <summary>
	/// Static member lists per type, shared by all instances and never cleared.
	/// </summary>
	private static Dictionary<Type, List<ClassProperty>> _classPropCache = new Dictionary<Type, List<ClassProperty>>();
	/// <summary>
	/// Per type: true for IList types, or the JsonArrayAttribute value; types with neither have no
	/// entry and serialize as objects.
	/// </summary>
	private static Dictionary<Type, bool> _classAsJsonArray = new Dictionary<Type, bool>();
	/// <summary>
	/// The list is cached before it is filled. Members come from public properties first, then
	/// public fields, each in reflection order, and members with JsonIgnoreAttribute set are left
	/// out.
	/// </summary>
	private static List<ClassProperty> GetClassProperties(Type type)
	{
		List<ClassProperty> properties;
		if (_classPropCache.TryGetValue(type, out properties))
		{
			return properties;
		}

		properties = new List<ClassProperty>();
		_classPropCache.Add(type, properties);

		CheckIfArrayType(type);

		// get properties
		var typeProperties = type.GetProperties();
		foreach (var property in typeProperties)
		{
			var classProperty = GetClassProperty(type, property, isField: false);
			if (classProperty != null) properties.Add(classProperty);
		}

		// get fields
		var typeFields = type.GetFields();
		foreach (var field in typeFields)
		{
			var classProperty = GetClassProperty(type, field, isField: true);
			if (classProperty != null) properties.Add(classProperty);
		}

		return properties;
	}

	/// <summary>
	/// Returns null for members whose JsonIgnoreAttribute is set, and otherwise reads the name,
	/// mapping, array and custom-method attributes. CanRead and CanWrite are true for fields, and
	/// for properties depend on a public getter or setter.
	/// </summary>
	private static ClassProperty GetClassProperty(Type parentType, MemberInfo info, bool isField)
	{
		var attribute = info.GetCustomAttributes(typeof(JsonIgnoreAttribute), false);
		if ((attribute.Length > 0) && ((JsonIgnoreAttribute)attribute[0]).Ignored)
		{
			return null;
		}
		else
		{
			var classProperty = new ClassProperty();
			classProperty.Info = info;

			// get alias name
			attribute = info.GetCustomAttributes(typeof(JsonNameAttribute), false);
			if (attribute.Length == 0)
			{
				classProperty.JsonName = info.Name;
			}
			else
			{
				classProperty.JsonName = ((JsonNameAttribute)attribute[0]).AliasName;
			}

			// get mapping type
			attribute = info.GetCustomAttributes(typeof(JsonMappingAttribute), false);
			if (attribute.Length == 0)
			{
				classProperty.MappingType = isField ? ((FieldInfo)info).FieldType : ((PropertyInfo)info).PropertyType;
			}
			else
			{
				classProperty.MappingType = ((JsonMappingAttribute)attribute[0]).Type;
			}
			// Registers the declared type, not the mapping type, so Parse(object) on the member's
			// value sees its array flag.
			CheckIfArrayType(isField ? ((FieldInfo)info).FieldType : ((PropertyInfo)info).PropertyType);

			// get json is Array
			attribute = info.GetCustomAttributes(typeof(JsonArrayAttribute), false);
			if (attribute.Length > 0)
			{
				classProperty.AsArray = ((JsonArrayAttribute)attribute[0]).AsArray;
			}

			// get custom method
			attribute = info.GetCustomAttributes(typeof(JsonCustomAttribute), false);
			if (attribute.Length > 0)
			{
				// Looks up any instance method with that name on the declaring type; if none is
				// found the field stays null and the member converts normally.
				classProperty.CustomMethod = parentType.GetMethod(((JsonCustomAttribute)attribute[0]).MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}

			classProperty.IsField = isField;
			classProperty.CanRead = isField ? true : (((PropertyInfo)info).GetGetMethod() != null);
			classProperty.CanWrite = isField ? true : (((PropertyInfo)info).GetSetMethod() != null);

			return classProperty;
		}
	}

	/// <summary>
	/// The first answer per type is kept; types that are neither IList nor attributed get no entry.
	/// </summary>
	private static void CheckIfArrayType(Type type)
	{
		if (_classAsJsonArray.ContainsKey(type)) return;

		if (typeof(IList).IsAssignableFrom(type))
		{
			_classAsJsonArray.Add(type, true);
		}
		else
		{
			var attribute = type.GetCustomAttributes(typeof(JsonArrayAttribute), false);
			if (attribute.Length > 0)
			{
				_classAsJsonArray.Add(type, ((JsonArrayAttribute)attribute[0]).AsArray);
			}
		}
	}
	#endregion

	#region json to string
	/// <summary>
	/// Compact, escaped output is Tight | Escape, which ToString uses.
	/// </summary>
	public static string Stringify(Json json, FormatType format)
	{
		StringBuilder jsonString = new StringBuilder();
		Stringify(jsonString, json, format, 0, false);
		return jsonString.ToString();
	}

	/// <summary>
	/// depth only controls indentation, and inArray limits Simplify to direct array elements.
	/// </summary>
	private static void Stringify(StringBuilder sb, Json json, FormatType format, int depth, bool inArray)
	{
		bool indentEnabled = ((format & FormatType.Indent) == FormatType.Indent);
		bool simplifyEnabled = ((format & FormatType.Simplify) == FormatType.Simplify) && inArray;
		if (json == null)
		{
			if (!simplifyEnabled) sb.Append("null");
		}
		else if (json.IsArray)
		{
			// Array elements are written without indentation. A comma follows each element, and
			// the final one is removed before ']'. GetValues fills missing indices with null.
			if (GetCount(json) > 0)
			{
				sb.Append("[");
				Json[] values = GetValues(json);
				for (int i = 0, n = values.Length; i < n; i++)
				{
					Stringify(sb, values[i], format, depth + 1, inArray: true);
					sb.Append(",");
				}
				sb.Remove(sb.Length - 1, 1);
				sb.Append("]");
			}
			else
			{
				sb.Append("[]");
			}
		}
		else if (json.IsObject)
		{
			if (GetCount(json) > 0)
			{
				// With Indent, a nested object starts on its own line at depth tabs, and each key
				// goes on a new line one tab deeper; {"a":{"b":1}} becomes "a" : on the first
				// inner line, then { on the next line at one tab, "b" : 1 at two tabs, and } at
				// one tab.
				if (indentEnabled)
				{
					if (depth > 0) sb.AppendLine();
					sb.Append('\t', depth);
				}
				sb.Append("{");
				foreach (var kv in json._map)
				{
					if (indentEnabled)
					{
						sb.AppendLine();
						sb.Append('\t', depth + 1);
					}
					sb.Append('"');
					// Keys are written as they are, without escaping, even when Escape is set.
					sb.Append(kv.Key);
					sb.Append('"');
					sb.Append(indentEnabled ? " : " : ":");
					Stringify(sb, kv.Value, format, depth + 1, inArray: false);
					sb.Append(",");
				}
				sb.Remove(sb.Length - 1, 1);
				if (indentEnabled)
				{
					sb.AppendLine();
					sb.Append('\t', depth);
				}
				sb.Append("}");
			}
			else
			{
				sb.Append("{}");
			}
		}
		else
		{
			var jsonValue = json.Value;
			if (jsonValue == null)
			{
				if (!simplifyEnabled)
				{
					// A null value marked ForceNumber is written as 0, not null.
					if (json.ForceNumber) sb.Append(0);
					else sb.Append("null");
				}
			}
			else if (jsonValue is bool)
			{
				bool b = (bool)jsonValue;
				// Booleans are written as 1 and 0, not true and false.
				sb.Append(b ? "1" : "0");
			}
			else if (json.ForceNumber || (jsonValue is int) || (jsonValue is long) || (jsonValue is float) || (jsonValue is double))
			{
				// Formatted with the invariant culture, so the decimal separator is always a dot.
				string n = Convert.ToString(jsonValue, CultureInfo.InvariantCulture).Trim();
				if ((n == string.Empty) || (n == "0"))
				{
					sb.Append(0);
				}
				else
				{
					sb.Append(n);
				}
			}
			else
			{
				// An empty string becomes "" unless it is a simplified array element.
				string str = jsonValue.ToString();
				if (str == string.Empty)
				{
					if (!simplifyEnabled) sb.Append("\"\"");
				}
				else
				{
					sb.Append('"');
					if ((format & FormatType.Escape) == FormatType.Escape)
					{
						sb.Append(Escape(str));
					}
					else
					{
						sb.Append(str);
					}
					sb.Append('"');
				}
			}
		}
	}

	private static string Escape(string source)
	{
		StringBuilder sb = new StringBuilder();
		char c;
		foreach (var item in source)
		{
			c = item;
			switch (c)
			{
				case '\"':
					sb.Append("\\\"");
					break;
				case '\\':
					sb.Append("\\\\");
					break;
				case '\b':
					sb.Append("\\b");
					break;
				case '\f':
					sb.Append("\\f");
					break;
				case '\n':
					sb.Append("\\n");
					break;
				case '\r':
					sb.Append("\\r");
					break;
				case '\t':
					sb.Append("\\t");
					break;
				case '/':
					sb.Append("\\/");
					break;
				default:
					if (char.IsControl(c))
					{
						sb.AppendFormat("\\u{0:X4}", (int)c);
					}
					else
					{
						sb.Append(c);
					}
					break;
			}
		}

		return sb.ToString();
	}
	#endregion

	#region json to object
	/// <summary>
	/// Chooses a path by target type: enums, arrays, generic lists and dictionaries, then special
	/// structs and plain classes filled member by member. Elements and members go back through
	/// Convert.ChangeType, which calls into this method again for non-primitive types. Generic
	/// types that are neither lists nor dictionaries, Nullable&lt;T&gt; included, reach the final
	/// throw.
	/// </summary>
	private static object ConvertToObject(Json json, Type conversionType, object injectInto)
	{
		if (conversionType == typeof(Json)) return json;

		if (conversionType.IsEnum)
		{
			if (json.IsArray) throw new NotSupportedException("Json Array無法轉型為Enum列舉");
			else if (json.IsObject) throw new NotSupportedException("Json Object無法轉型為Enum列舉");
			else
			{
				string s = (json.StringValue);
				// Enum.Parse accepts names or numeric text, and an empty value maps to 0.
				if (string.IsNullOrEmpty(s)) s = "0";
				return Enum.Parse(conversionType, s);
			}
		}
		else if (conversionType.IsArray)
		{
			if (json.IsArray)
			{
				int count = GetCount(json);
				Type type = conversionType.GetElementType();
				// An injected array is filled in place, and Array.SetValue throws if it is shorter
				// than the count.
				Array values = injectInto == null ? Array.CreateInstance(type, count) : (Array)injectInto;
				if (count > 0)
				{
					for (int i = 0; i < count; i++)
					{
						// A missing index gives null, which Convert.ChangeType accepts only for
						// reference element types.
						values.SetValue(Convert.ChangeType(GetValue(json, i.ToString()), type), i);
					}
				}
				return values;
			}
			else if (json.IsObject) throw new NotSupportedException("Json Object無法轉型為Array型別");
			else
			{
				if (json.Value == null) return null;
				else throw new NotSupportedException("Json Value無法轉型為Array型別");
			}
		}
		else if (conversionType.IsGenericType)
		{
			Type definitionOf = conversionType.GetGenericTypeDefinition();
			// Tests the open generic definition, so List<T> matches; an injected list is appended
			// to, not cleared.
			if (typeof(IList).IsAssignableFrom(definitionOf))
			{
				if (json.IsArray)
				{
					int count = GetCount(json);
					IList list = injectInto == null ? (IList)Activator.CreateInstance(conversionType) : (IList)injectInto;
					if (count > 0)
					{
						Type type = conversionType.GetGenericArguments()[0];
						for (int i = 0; i < count; i++)
						{
							list.Add(Convert.ChangeType(GetValue(json, i.ToString()), type));
						}
						return list;
					}
					else
					{
						return list;
					}
				}
				else if (json.IsObject) throw new NotSupportedException("Json Object無法轉型為List型別");
				else
				{
					if (json.Value == null) return null;
					else throw new NotSupportedException("Json Value無法轉型為List型別");
				}
			}
			else if (typeof(IDictionary).IsAssignableFrom(definitionOf))
			{
				if (json.IsObject)
				{
					if (json._map != null)
					{
						IDictionary dict = injectInto == null ? (IDictionary)Activator.CreateInstance(conversionType) : (IDictionary)injectInto;
						Type[] types = conversionType.GetGenericArguments();
						Type keyType = types[0], valueType = types[1];
						foreach (KeyValuePair<string, Json> kv in json._map)
						{
							// Keys are converted from text, so "1" becomes 1 for int keys; Add
							// throws on a key that an injected dictionary already holds.
							dict.Add(Convert.ChangeType(kv.Key, keyType), Convert.ChangeType(kv.Value, valueType));
						}
						return dict;
					}
					else return null;
				}
				else
				{
					if (json.Value == null) return null;
					else throw new NotSupportedException("Json Value無法轉型為Dictonary型別");
				}
			}
		}
		else if (conversionType.IsValueType || conversionType.IsClass)
		{
			if (conversionType == typeof(TimeSpan))
			{
				return new TimeSpan(json.LongValue);
			}
			else if (conversionType == typeof(Guid))
			{
				return new Guid(json.StringValue);
			}
			else if (conversionType == typeof(Type))
			{
				return Type.GetType(json.StringValue);
			}

			// Other types need a public parameterless constructor unless an instance is injected.
			// Members whose key is absent keep their current values.
			object obj = injectInto == null ? Activator.CreateInstance(conversionType) : injectInto;
			List<ClassProperty> properties = GetClassProperties(conversionType);
			foreach (var property in properties)
			{
				if (property.CanWrite && IsContainsKey(json, property.JsonName))
				{
					Json value = GetValue(json, property.JsonName);
					if (property.CustomMethod != null)
					{
						property.CustomMethod.Invoke(obj, new object[] { value });
					}
					else if (value == null)
					{
						property.SetValue(obj, null);
					}
					else
					{
						// Conversion uses the child's own _injectInto, which is null unless
						// ConvertTo<T> was called on that child.
						property.SetValue(obj, Convert.ChangeType(value, property.MappingType));
					}
				}
			}

			return obj;
		}

		throw new NotSupportedException("Json無法轉型為" + conversionType.Name + "型別");
	}
	#endregion

	#region base function
	/// <summary>
	/// Returns null both for a missing key and for a stored null.
	/// </summary>
	private static Json GetValue(Json json, string key)
	{
		if (IsContainsKey(json, key))
		{
			return json._map[key];
		}
		return null;
	}

	private static bool IsContainsKey(Json json, string key)
	{
		return json._map != null && json._map.ContainsKey(key);
	}

	/// <summary>
	/// The first insert turns a scalar into a container by creating the map, setting IsObject and
	/// clearing Value; it leaves IsArray unchanged, so int keys on a fresh node give an object.
	/// </summary>
	private static void SetValue(Json json, string key, Json item)
	{
		if (json._map == null)
		{
			json._map = new Dictionary<string, Json>();

			json.IsObject = true;
			json.Value = null;
		}

		// An existing key is replaced, not duplicated.
		if (json._map.ContainsKey(key))
		{
			json._map[key] = item;
		}
		else
		{
			json._map.Add(key, item);
		}
	}

	// 加入至 Array 分支, 成為陣列元素
	private static void AddValue(Json json, Json item)
	{
		// The new key is GetCount, which for arrays is the highest index plus one, so keys 0, 1, 3
		// give "4". On an object it is the entry count, and Add throws if that key exists.
		if (json._map == null)
		{
			json._map = new Dictionary<string, Json>();

			// 呼叫 AddValue function 使其成為 Array 類型
			json.IsObject = true;
			json.IsArray = true;
			json.Value = null;
		}

		// 加入至 Array 的最後一個
		json._map.Add(GetCount(json).ToString(), item);
	}

	/// <summary>
	/// 移除特定索引的元素 (限定用在 Array 類型)
	/// </summary>
	/// <param name="json"></param>
	/// <param name="key"></param>
	/// <returns></returns>
	private static Json RemoveValue(Json json, string key)
	{
		// Indices are not renumbered, so removing "1" from a three-element array leaves a hole
		// that GetValues returns as null while Count stays 3.
		Json value = null;
		if (IsContainsKey(json, key))
		{
			value = json._map[key];
			json._map.Remove(key);
		}
		return value;
	}

	/// <summary>
	/// Arrays count as their highest integer key plus one, so keys "0" and "2" give 3. Every array
	/// key must parse as int. Objects count entries, a scalar with a value counts as 1, and
	/// anything else counts as 0.
	/// </summary>
	private static int GetCount(Json json)
	{
		if (json._map != null)
		{
			if (json.IsArray)
			{
				// Max throws on an empty sequence, so an empty map returns before it.
				if (json._map.Count == 0) return 0;
				IEnumerable<string> enumerable = json._map.Keys;
				int index = enumerable.Max((string k) => int.Parse(k));
				return index + 1;
			}
			return json._map.Count;
		}
		else if (json.Value != null)
		{
			return 1;
		}

		return 0;
	}
	#endregion

	#region util
	/// <summary>
	/// Returns null for scalars; keys come in dictionary order.
	/// </summary>
	private static string[] GetKeys(Json json)
	{
		if (json.IsObject || json.IsArray)
		{
			if (GetCount(json) > 0)
			{
				return json._map.Keys.ToArray();
			}
			else
			{
				return new string[] { };
			}
		}
		return null;
	}

	/// <summary>
	/// 這邊若是 Array 類型, 在取值時會依照索引進行排序
	/// </summary>
	/// <param name="json"></param>
	/// <returns></returns>
	private static Json[] GetValues(Json json)
	{
		if (json.IsObject || json.IsArray)
		{
			if (GetCount(json) > 0)
			{
				if (json.IsArray)
				{
					IEnumerable<string> enumerable = json._map.Keys;

					// 陣列類型必須正序排列
					int index = enumerable.Max((string k) => int.Parse(k));
					// Sized by the highest index, so missing indices stay null.
					Json[] values = new Json[index + 1];

					for (int i = 0; i <= index; i++)
					{
						values[i] = GetValue(json, i.ToString());
					}

					return values;
				}
				else
				{
					return json._map.Values.ToArray();
				}
			}
			else
			{
				return new Json[] { };
			}
		}
		return null;
	}
	#endregion
	#endregion

	#region property
	/// <summary>
	/// Set by ReadJson on unquoted literals; Stringify then writes the raw text and writes a null
	/// value as 0.
	/// </summary>
	public bool ForceNumber { get; set; }

	/// <summary>
	/// The index is only its decimal text, so this also works on objects with key "0".
	/// </summary>
	public Json this[int index]
	{
		get { return GetValue(this, index.ToString()); }
		set { SetValue(this, index.ToString(), value); }
	}

	public Json this[string key]
	{
		get { return GetValue(this, key); }
		set { SetValue(this, key, value); }
	}

	/// <summary>
	/// Changes only how keys are read by GetCount, GetValues and Stringify; when it is true, every
	/// key must be integer text.
	/// </summary>
	public bool IsArray { get; set; }

	/// <summary>
	/// True whenever the node holds a map, arrays included.
	/// </summary>
	public bool IsObject { get; private set; }
	#endregion

	#region public function
	public bool ContainsKey(string key)
	{
		return Json.IsContainsKey(this, key);
	}

	public T ConvertTo<T>(object injectInto = null)
	{
		// The stored object stays on the instance, so a later ConvertTo(Type) on this node reuses
		// it. Targets handled by the typed IConvertible methods ignore it.
		_injectInto = injectInto;
		return (T)Convert.ChangeType(this, typeof(T));
	}

	public object ConvertTo(Type type)
	{
		return Convert.ChangeType(this, type);
	}

	public bool ContainsKey(int key)
	{
		return Json.IsContainsKey(this, key.ToString());
	}

	public bool TryGetJson(string key, out Json value)
	{
		if (_map != null)
		{
			return _map.TryGetValue(key, out value);
		}
		else
		{
			value = null;
			return false;
		}
	}

	/// <summary>
	/// 限定用在 Array 類型
	/// </summary>
	/// <param name="item"></param>
	public void AddItem(Json item)
	{
		Json.AddValue(this, item);
	}

	/// <summary>
	/// 限定用在 Array 類型
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public Json Remove(int index)
	{
		return Json.RemoveValue(this, index.ToString());
	}

	public Json Remove(string key)
	{
		return Json.RemoveValue(this, key);
	}

	/// <summary>
	/// Keys are collected first and removed afterwards, because removing entries while a Dictionary
	/// is being enumerated throws. Array indices are not renumbered.
	/// </summary>
	public void Remove(Func<Json, bool> func)
	{
		if (_map != null && _map.Count > 0)
		{
			var removeKeys = new List<string>();
			foreach(var kv in _map)
			{
				if (func(kv.Value))
				{
					removeKeys.Add(kv.Key);
				}
			}

			if (removeKeys.Count > 0)
			{
				removeKeys.ForEach(delegate(string key){ _map.Remove(key); });
			}
		}
	}
	#endregion

	#region public property
	/// <summary>
	/// 取得物件數量
	/// </summary>
	public int Count
	{
		get { return GetCount(this); }
	}


	/// <summary>
	/// 取得物件轉型後的key array
	/// </summary>
	public string[] Keys
	{
		get { return GetKeys(this); }
	}

	/// <summary>
	/// 取得物件轉型後的value array
	/// </summary>
	public Json[] Values
	{
		get { return GetValues(this); }
	}

	/// <summary>
	/// The scalar payload, cleared to null once the node gets a map.
	/// </summary>
	public object Value { get; private set; }


	/// <summary>
	/// Each property casts through the matching implicit operator; StringValue on a container
	/// returns its compact serialized text.
	/// </summary>
	public bool BoolValue { get { return (bool)this; } }
	public byte ByteValue { get { return (byte)this; } }
	public float FloatValue { get { return (float)this; } }
	public double DoubleValue { get { return (double)this; } }
	public int IntValue { get { return (int)this; } }
	public int i { get { return (int)this; } }
	public int to_i() { return (int)this; }
	public long LongValue { get { return (long)this; } }
	public string StringValue { get { return (string)this; } }
	public uint UIntValue { get { return (uint)this; } }
	public ulong ULongValue { get { return (ulong)this; } }
	#endregion

	#region override function
	/// <summary>
	/// Compact and escaped.
	/// </summary>
	public override string ToString()
	{
		return this.ToString(FormatType.Tight | FormatType.Escape);
	}

	public string ToString(FormatType format)
	{
		return Json.Stringify(this, format);
	}
	#endregion

	#region IEmurator
	public IEnumerator<KeyValuePair<string, Json>> GetEnumerator()
	{
		if (IsObject || IsArray)
		{
			var map = _map ?? (new Dictionary<string, Json>());
			return map.GetEnumerator();
		}
		else
		{
			throw new NotSupportedException("Json必須為Json Array或Json Object類型, 才支援foreach取值");
		}
	}
	#endregion

	#region implicit
	#region scalar
	public static implicit operator Json(bool value)
	{
		return new Json(value);
	}

	/// <summary>
	/// Null gives false, and a container is true when it is not empty. Scalar text is false only
	/// when empty, "0" or "false" in any letter case, so "no" is true.
	/// </summary>
	public static implicit operator bool(Json json)
	{
		if (json == null) return false;
		else if (json.IsObject || json.IsArray) return GetCount(json) > 0;
		else
		{
			object value = json.Value;
			if (value == null) return false;
			else if (value is bool) return (bool)value;
			string boolString = value.ToString();
			return (!string.IsNullOrEmpty(boolString) && (boolString != "0") && (boolString.ToLower() != "false"));
		}
	}

	public static implicit operator Json(float value)
	{
		return new Json(value);
	}

	/// <summary>
	/// Containers and null give 0, and bool gives 0 or 1; other values are parsed from their text.
	/// </summary>
	public static implicit operator float(Json json)
	{
		if (json == null || json.IsObject || json.IsArray || json.Value == null) return 0.0f;
		object value = json.Value;
		if (value is float) return (float)value;
		else if (value is bool) return ((bool)value == false) ? 0 : 1;
		float result;
		// Parsed with the invariant culture, exponents included. Unparsable text gives 0.
		float.TryParse(value.ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out result);
		return result;
	}

	public static implicit operator Json(double value)
	{
		return new Json(value);
	}

	public static implicit operator double(Json json)
	{
		if (json == null || json.IsObject || json.IsArray || json.Value == null) return 0.0d;
		object value = json.Value;
		if (value is double) return (double)value;
		else if (value is bool) return ((bool)value == false) ? 0 : 1;
		double result;
		double.TryParse(value.ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out result);
		return result;
	}

	public static implicit operator Json(int value)
	{
		return new Json(value);
	}

	public static implicit operator int(Json json)
	{
		// Non-int values are parsed from their text with the current culture and no exponent, so
		// "1e3" or a long beyond int range gives 0.
		if (json == null || json.IsObject || json.IsArray || json.Value == null) return 0;
		object value = json.Value;
		if (value is int) return (int)value;
		else if (value is bool) return ((bool)value == false) ? 0 : 1;
		int result;
		int.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out result);
		return result;
	}

	public static implicit operator Json(byte value)
	{
		return new Json(value);
	}

	public static implicit operator byte(Json json)
	{
		// Parsed with default settings, so text out of byte range, such as "300", gives 0.
		if (json == null || json.IsObject || json.IsArray || json.Value == null) return 0;
		object value = json.Value;
		if (value is byte) return (byte)value;
		else if (value is bool) return ((bool)value == false) ? (byte)0 : (byte)1;
		byte result;
		byte.TryParse(value.ToString(), out result);
		return result;
	}


	public static implicit operator Json(long value)
	{
		return new Json(value);
	}

	public static implicit operator long(Json json)
	{
		// Same rules as the int operator, on a 64-bit range.
		if (json == null || json.IsObject || json.IsArray || json.Value == null) return 0;
		object value = json.Value;
		if (value is long) return (long)value;
		else if (value is bool) return ((bool)value == false) ? 0 : 1;
		long result;
		long.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out result);
		return result;
	}

	public static implicit operator Json(string value)
	{
		return new Json(value);
	}

	public static implicit operator string(Json json)
	{
		// A bool scalar gives "True" or "False", unlike Stringify, which writes 1 or 0.
		if (json == null) return null;
		else if (json.IsObject || json.IsArray) return Json.Stringify(json, FormatType.Tight | FormatType.Escape);
		else
		{
			object value = json.Value;
			if (value == null) return null;
			else return value.ToString();
		}
	}
	#endregion

	#region array
	/// <summary>
	/// Every array and list operator goes through the IList branch of Parse(object), which parses
	/// each element separately; Json elements are kept as the same instances.
	/// </summary>
	public static implicit operator Json(object[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(bool[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(float[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(double[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(int[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(long[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(Json[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(uint[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(ulong[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(byte[] array)
	{
		return Json.Parse(array);
	}

	public static implicit operator Json(List<object> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<bool> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<int> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<long> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<float> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<double> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<string> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<Json> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<uint> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<ulong> list)
	{
		return Json.Parse(list);
	}

	public static implicit operator Json(List<byte> list)
	{
		return Json.Parse(list);
	}
	#endregion

	#region dictionary
	/// <summary>
	/// Every dictionary operator goes through the IDictionary branch. Integer keys become "0", "1",
	/// … in an object node, not an array.
	/// </summary>
	public static implicit operator Json(Dictionary<string, object> dict)
	{
		return Json.Parse(dict);
	}
	public static implicit operator Json(Dictionary<string, bool> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<string, float> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<string, double> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<string, int> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<string, long> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<string, string> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<string, Json> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<string, uint> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<string, ulong> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<int, object> dict)
	{
		return Json.Parse(dict);
	}
	public static implicit operator Json(Dictionary<int, bool> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<int, float> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<int, double> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<int, int> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<int, long> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<int, string> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<int, Json> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<int, uint> dict)
	{
		return Json.Parse(dict);
	}

	public static implicit operator Json(Dictionary<int, ulong> dict)
	{
		return Json.Parse(dict);
	}
	#endregion

	#region unsigned integer
	public static implicit operator Json(uint value)
	{
		return new Json(value);
	}

	public static implicit operator uint(Json json)
	{
		// Same pattern as the int operator; negative or out-of-range text gives 0.
		if (json == null || json.IsObject || json.IsArray || json.Value == null) return 0;
		object value = json.Value;
		if (value is uint) return (uint)value;
		else if (value is bool) return (uint)(((bool)value == false) ? 0 : 1);
		uint result;
		uint.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out result);
		return result;
	}

	public static implicit operator Json(ulong value)
	{
		return new Json(value);
	}

	public static implicit operator ulong(Json json)
	{
		// Same pattern as the uint operator, on a 64-bit range.
		if (json == null || json.IsObject || json.IsArray || json.Value == null) return 0;
		object value = json.Value;
		if (value is ulong) return (ulong)value;
		else if (value is bool) return (ulong)(((bool)value == false) ? 0 : 1);
		ulong result;
		ulong.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out result);
		return result;
	}
	#endregion
	#endregion
}
