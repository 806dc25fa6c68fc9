// Stand-in for the SDK's JSON helper RiseJson (not available here): System.Text.Json underneath; objects read back as Dictionary<string,object>, arrays as List<object>, numbers as long or double.
using System.Collections.Generic;
using System.Text.Json;

public static class RiseJson
{
	public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }

	public static object Deserialize(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value);
				return d;
			case JsonValueKind.Array:
				var l = new List<object>();
				foreach (JsonElement i in e.EnumerateArray()) l.Add(Read(i));
				return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
