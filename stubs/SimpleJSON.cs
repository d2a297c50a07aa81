// Stand-in for the SimpleJSON library, which no registry serves: the members that ProjectInfo
// uses. Parsing is handed on to System.Text.Json; ToString writes one line with ", " between
// members, the layout that ProjectInfo.WriteJSONToFile spreads over lines.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON {

	/// <summary>
	/// A value (scalar set), an object (keys and items) or, as JSONArray, an array (items).
	/// </summary>
	public class JSONNode {

		internal readonly List<JSONNode> items = new List<JSONNode>();
		private readonly List<string> keys = new List<string>();
		private string scalar;
		private bool quoted;

		public JSONNode this[int index] {
			get { return items[index]; }
		}

		/// <summary>
		/// The member under key, or null; setting a new key adds it.
		/// </summary>
		public JSONNode this[string key] {
			get { int i = keys.IndexOf(key); return i < 0 ? null : items[i]; }
			set {
				int i = keys.IndexOf(key);
				if (i < 0) { keys.Add(key); items.Add(value); }
				else items[i] = value;
			}
		}

		public int Count { get { return items.Count; } }

		public JSONArray AsArray { get { return this as JSONArray; } }

		public bool AsBool { get { return scalar == "true"; } }

		public static implicit operator string(JSONNode node) { return node == null ? null : node.scalar; }

		public static implicit operator JSONNode(string text) { return new JSONNode { scalar = text, quoted = true }; }

		internal static JSONNode From(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				var node = new JSONNode();
				foreach (var member in element.EnumerateObject()) node[member.Name] = From(member.Value);
				return node;
			case JsonValueKind.Array:
				var array = new JSONArray();
				foreach (var item in element.EnumerateArray()) array.items.Add(From(item));
				return array;
			case JsonValueKind.String:
				return element.GetString();
			default:
				return new JSONNode { scalar = element.GetRawText() };
			}
		}

		private static string Quote(string text)
		{
			return "\"" + JsonEncodedText.Encode(text, JavaScriptEncoder.UnsafeRelaxedJsonEscaping) + "\"";
		}

		public override string ToString()
		{
			if (scalar != null) return quoted ? Quote(scalar) : scalar;
			return "{" + string.Join(", ", keys.Select((key, i) => Quote(key) + ":" + items[i].ToString())) + "}";
		}
	}

	public class JSONArray : JSONNode {

		public override string ToString()
		{
			return "[" + string.Join(", ", items) + "]";
		}
	}

	public static class JSON {

		public static JSONNode Parse(string text)
		{
			using (var document = JsonDocument.Parse(text)) return JSONNode.From(document.RootElement);
		}
	}
}
