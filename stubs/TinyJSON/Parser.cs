// Replacement for TinyJSON's decoder, written for this project's build: System.Text.Json reads
// the text and the Variant tree is built from it.
using System.Text.Json;

namespace TinyJSON
{
	internal static class Parser
	{
		/// <summary>Returns the parsed value, or null when the text is not one valid JSON value.</summary>
		internal static Variant Parse(string text)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text, new JsonDocumentOptions { MaxDepth = 512 }))
				{
					return Build(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static Variant Build(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					ProxyObject obj = new ProxyObject();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						obj[property.Name] = Build(property.Value);
					}
					return obj;
				case JsonValueKind.Array:
					ProxyArray array = new ProxyArray();
					foreach (JsonElement item in element.EnumerateArray())
					{
						array.Add(Build(item));
					}
					return array;
				case JsonValueKind.String:
					return new ProxyString(element.GetString());
				case JsonValueKind.Number:
					return new ProxyNumber(element.GetRawText());
				case JsonValueKind.True:
					return new ProxyBoolean(true);
				case JsonValueKind.False:
					return new ProxyBoolean(false);
				default:
					return null;
			}
		}
	}
}
