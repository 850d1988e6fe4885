// Stand-in for the SimpleJSON parser: JSON.Parse hands the parsing to System.Text.Json and builds
// JSONNode trees. A missing key reads as a node that == null; text that isn't JSON parses to a
// plain string node.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrEmpty(text)) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text)) return JSONNode.From(doc.RootElement);
			}
			catch (JsonException)
			{
				return new JSONData(text);
			}
		}
	}

	public class JSONNode
	{
		public virtual JSONNode this[string key] { get { return new JSONMissing(); } set { } }
		public virtual JSONNode this[int index] { get { return new JSONMissing(); } set { } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } set { } }
		public int AsInt { get { int i; return int.TryParse(Value, out i) ? i : 0; } }
		public JSONClass AsObject { get { return this as JSONClass; } }
		public JSONArray AsArray { get { return this as JSONArray; } }

		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null) return ReferenceEquals(a, null) || a is JSONMissing;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return Value; }

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = From(p.Value);
					return obj;
				case JsonValueKind.Array:
					JSONArray arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray()) arr.list.Add(From(item));
					return arr;
				case JsonValueKind.String:
					return new JSONData(e.GetString());
				case JsonValueKind.Null:
					return new JSONData("null");
				default:
					return new JSONData(e.GetRawText());
			}
		}
	}

	/// <summary>What a missing key or index reads as: it equals null and its value is empty.</summary>
	class JSONMissing : JSONNode
	{
	}

	public class JSONData : JSONNode
	{
		string value;
		public JSONData(string value) { this.value = value; }
		public override string Value { get { return value; } set { this.value = value; } }
	}

	public class JSONClass : JSONNode
	{
		Dictionary<string, JSONNode> members = new Dictionary<string, JSONNode>();
		public override int Count { get { return members.Count; } }
		public override JSONNode this[string key]
		{
			get { JSONNode n; return members.TryGetValue(key, out n) ? n : new JSONMissing(); }
			set { members[key] = value; }
		}
	}

	public class JSONArray : JSONNode
	{
		internal List<JSONNode> list = new List<JSONNode>();
		public override int Count { get { return list.Count; } }
		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < list.Count ? list[index] : new JSONMissing(); }
			// Assigning past the end throws here; SimpleJSON's array setter adds the node to the
			// end instead.
			set { list[index] = value; }
		}
	}
}
