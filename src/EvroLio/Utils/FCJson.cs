/*
 * Reads and writes JSON text. Objects decode to JsonHashtable, arrays to ArrayList, whole numbers
 * to int, other numbers to float (invariant culture), and true/false/null to bool and null.
 * Empty or malformed text decodes to null instead of throwing. The encoder writes Hashtables
 * (keys as strings), lists, strings, numbers, bools and null so that jsonDecode reads them back.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace EvroLio.Utils
{
	/// <summary>
	/// Parsing is recursive descent over one shared index that each Parse method advances past what
	/// it read; failures surface as exceptions, which jsonDecode turns into null.
	/// </summary>
	public static class FCJson
	{
		public static object jsonDecode(string json)
		{
			try
			{
				int index = 0;
				object value = ParseValue(json, ref index);
				SkipWhite(json, ref index);
				// Text left after the first value, such as "1 2", makes the whole result null
				// rather than 1.
				return index == json.Length ? value : null;
			}
			catch (Exception)
			{
				// Any malformed or truncated text ends up here, including an empty string.
				return null;
			}
		}

		public static string jsonEncode(object json)
		{
			StringBuilder builder = new StringBuilder();
			EncodeValue(json, builder);
			return builder.ToString();
		}

		#region Decode

		private static object ParseValue(string json, ref int index)
		{
			SkipWhite(json, ref index);
			// Reading past the end, as with empty or all-blank text, throws
			// IndexOutOfRangeException, which jsonDecode catches.
			char c = json[index];
			if (c == '{')
			{
				return ParseObject(json, ref index);
			}
			if (c == '[')
			{
				return ParseArray(json, ref index);
			}
			if (c == '"')
			{
				return ParseString(json, ref index);
			}
			if (Match(json, ref index, "true"))
			{
				return true;
			}
			if (Match(json, ref index, "false"))
			{
				return false;
			}
			if (Match(json, ref index, "null"))
			{
				return null;
			}
			// Anything unrecognised falls through to here: an unknown letter collects no number
			// characters, so float.Parse gets an empty string and throws.
			return ParseNumber(json, ref index);
		}

		/// <summary>
		/// Called with index on the opening brace. A repeated key keeps its first position in
		/// ValueList but takes the later value.
		/// </summary>
		private static JsonHashtable ParseObject(string json, ref int index)
		{
			JsonHashtable table = new JsonHashtable();
			index++;
			SkipWhite(json, ref index);
			if (json[index] == '}')
			{
				index++;
				return table;
			}
			while (true)
			{
				SkipWhite(json, ref index);
				string key = ParseString(json, ref index);
				SkipWhite(json, ref index);
				Expect(json, ref index, ':');
				table[key] = ParseValue(json, ref index);
				SkipWhite(json, ref index);
				// After a value, only a comma or the closing brace may follow; a trailing comma
				// fails because ParseString then expects a quote.
				if (json[index] != ',')
				{
					Expect(json, ref index, '}');
					return table;
				}
				index++;
			}
		}

		private static ArrayList ParseArray(string json, ref int index)
		{
			ArrayList array = new ArrayList();
			index++;
			SkipWhite(json, ref index);
			if (json[index] == ']')
			{
				index++;
				return array;
			}
			while (true)
			{
				array.Add(ParseValue(json, ref index));
				SkipWhite(json, ref index);
				if (json[index] != ',')
				{
					Expect(json, ref index, ']');
					return array;
				}
				index++;
			}
		}

		/// <summary>
		/// Called with index on the opening quote, and leaves it just past the closing one; running
		/// off the end throws.
		/// </summary>
		private static string ParseString(string json, ref int index)
		{
			Expect(json, ref index, '"');
			StringBuilder builder = new StringBuilder();
			while (true)
			{
				char c = json[index++];
				if (c == '"')
				{
					return builder.ToString();
				}
				if (c != '\\')
				{
					builder.Append(c);
					continue;
				}
				c = json[index++];
				switch (c)
				{
					case 'b': builder.Append('\b'); break;
					case 'f': builder.Append('\f'); break;
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case 'u':
						builder.Append((char)int.Parse(json.Substring(index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						index += 4;
						break;
					case '"':
					case '\\':
					case '/':
						builder.Append(c);
						break;
					default:
						throw new FormatException("bad escape \\" + c);
				}
			}
		}

		private static object ParseNumber(string json, ref int index)
		{
			int start = index;
			// Collects the run of number characters without checking their order, so "1-2" is
			// taken whole and then fails in float.Parse.
			while (index < json.Length && "+-0123456789.eE".IndexOf(json[index]) >= 0)
			{
				index++;
			}
			string text = json.Substring(start, index - start);
			int intValue;
			// Plain integers in int range become int, e.g. 42 or +5; 3.5, 1e3 and 3000000000 (too
			// big for int) fail TryParse and come back as floats.
			if (int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out intValue))
			{
				return intValue;
			}
			return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static bool Match(string json, ref int index, string word)
		{
			// The index moves only on a full match, so a failed try at true leaves it in place for
			// false, null and ParseNumber.
			if (string.CompareOrdinal(json, index, word, 0, word.Length) != 0)
			{
				return false;
			}
			index += word.Length;
			return true;
		}

		private static void Expect(string json, ref int index, char c)
		{
			if (json[index] != c)
			{
				throw new FormatException("expected '" + c + "' at " + index);
			}
			index++;
		}

		private static void SkipWhite(string json, ref int index)
		{
			while (index < json.Length && char.IsWhiteSpace(json[index]))
			{
				index++;
			}
		}

		#endregion

		#region Encode

		private static void EncodeValue(object value, StringBuilder builder)
		{
			if (value == null)
			{
				builder.Append("null");
			}
			else if (value is string)
			{
				EncodeString((string)value, builder);
			}
			else if (value is bool)
			{
				// Checked ahead of the IsPrimitive branch, where Convert.ToString would write
				// True, which jsonDecode could not read back.
				builder.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary)
			{
				// Integer keys such as 0, 1, 2 are written as "0", "1", "2".
				IDictionary table = (IDictionary)value;
				builder.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in table)
				{
					if (!first)
					{
						builder.Append(',');
					}
					first = false;
					// Keys always come back from jsonDecode as strings, whatever their type here.
					EncodeString(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), builder);
					builder.Append(':');
					EncodeValue(entry.Value, builder);
				}
				builder.Append('}');
			}
			else if (value is IList)
			{
				builder.Append('[');
				bool first = true;
				foreach (object item in (IList)value)
				{
					if (!first)
					{
						builder.Append(',');
					}
					first = false;
					EncodeValue(item, builder);
				}
				builder.Append(']');
			}
			else if (value is float || value is double)
			{
				// A decimal point is kept so the number reads back as a float, not an int.
				string text = ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture);
				builder.Append(text);
				// "R" keeps enough digits to read back the same value; 2f gives "2" and becomes
				// 2.0, while 1E+20 already has an E and stays as it is.
				if (text.IndexOfAny(new char[] { '.', 'E' }) < 0)
				{
					builder.Append(".0");
				}
			}
			else if (value.GetType().IsPrimitive)
			{
				// Integral types land here, e.g. -7 as -7; a long beyond int range reads back as a
				// float.
				builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else
			{
				// Other types, such as enums or decimal, are written as quoted ToString text, so
				// an enum reads back as its name.
				EncodeString(value.ToString(), builder);
			}
		}

		private static void EncodeString(string text, StringBuilder builder)
		{
			builder.Append('"');
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default:
						if (c < ' ')
						{
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			builder.Append('"');
		}

		#endregion
	}
}
