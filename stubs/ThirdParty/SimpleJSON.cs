// Stand-in for SimpleJSON (a JSON library for Unity): the members the code calls, with parsing
// handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		/// <summary>Throws on text that is not JSON.</summary>
		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				return JSONNode.From(doc.RootElement);
		}
	}

	public abstract class JSONNode : IEnumerable
	{
		/// <summary>A missing key gives null; a key on a node that is not an object throws.</summary>
		public virtual JSONNode this[string key] { get { throw new InvalidOperationException("not an object"); } }
		/// <summary>
		/// In this stub, indexing a node that is not an array throws; in SimpleJSON the base node
		/// gives null.
		/// </summary>
		public virtual JSONNode this[int index] { get { throw new InvalidOperationException("not an array"); } }
		/// <summary>
		/// Containers here give their JSON text as Value, where SimpleJSON's base node gives an
		/// empty string.
		/// </summary>
		public virtual string Value { get { return ToString(); } }
		public virtual int Count { get { return 0; } }
		public virtual IEnumerable<JSONNode> Children { get { yield break; } }
		public JSONArray AsArray { get { return this as JSONArray; } }
		public IEnumerator GetEnumerator() { return Children.GetEnumerator(); }
		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return new JSONClass(e.EnumerateObject().ToDictionary(p => p.Name, p => From(p.Value)));
				case JsonValueKind.Array: return new JSONArray(e.EnumerateArray().Select(From).ToList());
				case JsonValueKind.String: return new JSONData(e.GetString());
				default: return new JSONData(e.GetRawText());
			}
		}
	}

	public class JSONClass : JSONNode
	{
		readonly Dictionary<string, JSONNode> items;
		internal JSONClass(Dictionary<string, JSONNode> items) { this.items = items; }
		public override JSONNode this[string key] { get { return items.TryGetValue(key, out JSONNode n) ? n : null; } }
		public override int Count { get { return items.Count; } }
		public override IEnumerable<JSONNode> Children { get { return items.Values; } }
		public override string ToString() { return "{" + string.Join(",", items.Select(p => "\"" + p.Key + "\":" + p.Value)) + "}"; }
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items;
		internal JSONArray(List<JSONNode> items) { this.items = items; }
		public override JSONNode this[int index] { get { return items[index]; } }
		public override int Count { get { return items.Count; } }
		public override IEnumerable<JSONNode> Children { get { return items; } }
		public override string ToString() { return "[" + string.Join(",", items) + "]"; }
	}

	public class JSONData : JSONNode
	{
		readonly string value;
		internal JSONData(string value) { this.value = value; }
		public override string Value { get { return value; } }
		public override string ToString() { return JsonSerializer.Serialize(value); }
	}
}
