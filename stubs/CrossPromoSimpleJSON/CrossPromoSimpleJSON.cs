// Stand-in for CrossPromoSimpleJSON (the cross-promotion plugin's copy of SimpleJSON); reading hands on to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace CrossPromoSimpleJSON
{
    /// <summary>A read-only view of parsed JSON; a missing key or index gives null.</summary>
    public class JSONNode
    {
        protected readonly JsonElement Element;

        internal JSONNode(JsonElement element)
        {
            Element = element;
        }

        public static JSONNode Parse(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Wrap(document.RootElement.Clone());
            }
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement value;
                return Element.ValueKind == JsonValueKind.Object && Element.TryGetProperty(key, out value) ? Wrap(value) : null;
            }
        }

        public JSONNode this[int index]
        {
            get { return Element.ValueKind == JsonValueKind.Array && index >= 0 && index < Count ? Wrap(Element[index]) : null; }
        }

        public int Count => Element.ValueKind == JsonValueKind.Array ? Element.GetArrayLength() : 0;

        public string Value
        {
            get
            {
                switch (Element.ValueKind)
                {
                    case JsonValueKind.String:
                        return Element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        return Element.GetRawText();
                    default:
                        return string.Empty;
                }
            }
        }

        public JSONArray AsArray => this as JSONArray;

        public bool AsBool
        {
            get
            {
                bool result;
                return bool.TryParse(Value, out result) && result;
            }
        }

        public float AsFloat
        {
            get
            {
                float result;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }

        private static JSONNode Wrap(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.Array ? new JSONArray(element) : new JSONNode(element);
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element)
        {
        }
    }
}
