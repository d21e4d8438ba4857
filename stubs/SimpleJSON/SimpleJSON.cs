// Stand-in for the SimpleJSON library: a small JSON tree (objects, arrays, values), a parser and a writer,
// holding only what the app's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public static class JSON
	{
		// Null when the text is empty or is not JSON.
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			JsonReader reader = new JsonReader(text);
			try
			{
				JSONNode node = reader.ReadValue();
				reader.SkipSpace();
				return reader.AtEnd ? node : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}
	}

	public class JSONNode : IEnumerable<JSONNode>
	{
		// True for a JSON null and for a key or index that is not there.
		internal virtual bool IsNull { get { return false; } }

		/// <summary>
		/// Reading a key of a node that is not an object gives a JSONMissing here, and writing one
		/// throws; in SimpleJSON the base getter gives null and the setter does nothing.
		/// </summary>
		public virtual JSONNode this[string key]
		{
			get { return new JSONMissing(); }
			set { throw new InvalidOperationException("not a JSON object"); }
		}

		public virtual JSONNode this[int index]
		{
			get { return new JSONMissing(); }
		}

		// The text of a string, number or bool; "" for an object or array; null for a JSON null or a missing node.
		public virtual string Value { get { return null; } }

		public virtual int Count { get { return 0; } }

		public int AsInt
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public float AsFloat
		{
			get
			{
				float f;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
			}
		}

		/// <summary>
		/// Only the text "true", in any case, gives true here; SimpleJSON falls back to true for
		/// any other non-empty text that bool.TryParse cannot read, such as "1".
		/// </summary>
		public bool AsBool
		{
			get
			{
				return string.Equals(Value, "true", StringComparison.OrdinalIgnoreCase);
			}
		}

		public JSONArray AsArray { get { return this as JSONArray; } }

		public virtual IEnumerator<JSONNode> GetEnumerator()
		{
			yield break;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal virtual void Write(StringBuilder sb)
		{
			sb.Append("null");
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? new JSONNull() : new JSONData(s);
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, null))
				return b == null || (b is JSONNode && ((JSONNode)b).IsNull);
			return a.Equals(b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;
			JSONNode other = obj as JSONNode;
			if (obj == null || (!ReferenceEquals(other, null) && other.IsNull))
				return IsNull;
			if (obj is string)
				return !IsNull && !(this is JSONClass) && !(this is JSONArray) && Value == (string)obj;
			if (other is JSONData && this is JSONData)
				return Value == other.Value;
			return false;
		}

		public override int GetHashCode()
		{
			if (IsNull)
				return 0;
			if (this is JSONData)
				return Value.GetHashCode();
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}

	// A string, a number or a bool; numbers and bools keep their JSON text and are written unquoted.
	public class JSONData : JSONNode
	{
		string text;
		bool quoted;

		public JSONData(string value)
		{
			text = value;
			quoted = true;
		}

		internal JSONData(string literal, bool quoted)
		{
			text = literal;
			this.quoted = quoted;
		}

		public override string Value { get { return text; } }

		internal override void Write(StringBuilder sb)
		{
			if (quoted)
				WriteString(sb, text);
			else
				sb.Append(text);
		}
	}

	public class JSONNull : JSONNode
	{
		internal override bool IsNull { get { return true; } }
	}

	// What an indexer gives for a key or index that is not there.
	public class JSONMissing : JSONNode
	{
		/// <summary>
		/// Unlike SimpleJSON's lazy node for a missing key, this node cannot be written through, so
		/// setting node["a"]["b"] on a missing "a" throws here instead of creating "a".
		/// </summary>
		internal override bool IsNull { get { return true; } }
	}

	public class JSONArray : JSONNode
	{
		List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < items.Count ? items[index] : new JSONMissing(); }
		}

		public override string Value { get { return ""; } }

		public override int Count { get { return items.Count; } }

		public void Add(JSONNode item)
		{
			items.Add(item ?? new JSONNull());
		}

		public override IEnumerator<JSONNode> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				items[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	public class JSONClass : JSONNode
	{
		OrderedDictionary<string, JSONNode> fields = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				return fields.TryGetValue(key, out node) ? node : new JSONMissing();
			}
			set { fields[key] = value ?? new JSONNull(); }
		}

		public override string Value { get { return ""; } }

		public override int Count { get { return fields.Count; } }

		public void Add(string key, JSONNode item)
		{
			this[key] = item;
		}

		public override IEnumerator<JSONNode> GetEnumerator()
		{
			return fields.Values.GetEnumerator();
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> pair in fields)
			{
				if (!first)
					sb.Append(',');
				first = false;
				WriteString(sb, pair.Key);
				sb.Append(':');
				pair.Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	// Reads one JSON text; throws FormatException at the first fault.
	class JsonReader
	{
		string text;
		int pos;

		public JsonReader(string text)
		{
			this.text = text;
		}

		public bool AtEnd { get { return pos >= text.Length; } }

		public void SkipSpace()
		{
			while (pos < text.Length && char.IsWhiteSpace(text[pos]))
				pos++;
		}

		char Peek()
		{
			if (pos >= text.Length)
				throw new FormatException("unexpected end of JSON");
			return text[pos];
		}

		void Expect(char c)
		{
			SkipSpace();
			if (Peek() != c)
				throw new FormatException("expected '" + c + "' at " + pos);
			pos++;
		}

		public JSONNode ReadValue()
		{
			SkipSpace();
			char c = Peek();
			if (c == '{')
				return ReadObject();
			if (c == '[')
				return ReadArray();
			if (c == '"')
				return new JSONData(ReadString());
			if (c == '-' || (c >= '0' && c <= '9'))
				return ReadNumber();
			if (ReadWord("true"))
				return new JSONData("true", false);
			if (ReadWord("false"))
				return new JSONData("false", false);
			if (ReadWord("null"))
				return new JSONNull();
			throw new FormatException("unexpected '" + c + "' at " + pos);
		}

		bool ReadWord(string word)
		{
			if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
				return false;
			pos += word.Length;
			return true;
		}

		JSONClass ReadObject()
		{
			JSONClass obj = new JSONClass();
			Expect('{');
			SkipSpace();
			if (Peek() == '}')
			{
				pos++;
				return obj;
			}
			while (true)
			{
				SkipSpace();
				if (Peek() != '"')
					throw new FormatException("expected a key at " + pos);
				string key = ReadString();
				Expect(':');
				obj[key] = ReadValue();
				SkipSpace();
				char c = Peek();
				pos++;
				if (c == '}')
					return obj;
				if (c != ',')
					throw new FormatException("expected ',' or '}' at " + (pos - 1));
			}
		}

		JSONArray ReadArray()
		{
			JSONArray arr = new JSONArray();
			Expect('[');
			SkipSpace();
			if (Peek() == ']')
			{
				pos++;
				return arr;
			}
			while (true)
			{
				arr.Add(ReadValue());
				SkipSpace();
				char c = Peek();
				pos++;
				if (c == ']')
					return arr;
				if (c != ',')
					throw new FormatException("expected ',' or ']' at " + (pos - 1));
			}
		}

		string ReadString()
		{
			StringBuilder sb = new StringBuilder();
			pos++;
			while (true)
			{
				char c = Peek();
				pos++;
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				char e = Peek();
				pos++;
				switch (e)
				{
					case '"': sb.Append('"'); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > text.Length || !int.TryParse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
							throw new FormatException("bad \\u escape at " + pos);
						sb.Append((char)code);
						pos += 4;
						break;
					default:
						throw new FormatException("bad escape at " + pos);
				}
			}
		}

		JSONData ReadNumber()
		{
			int start = pos;
			while (pos < text.Length && "+-0123456789.eE".IndexOf(text[pos]) >= 0)
				pos++;
			string literal = text.Substring(start, pos - start);
			if (!double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
				throw new FormatException("bad number at " + start);
			return new JSONData(literal, false);
		}
	}
}
