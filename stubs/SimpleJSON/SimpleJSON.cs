// Stand-in for SimpleJSON (JSON node tree library); parsing hands on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return JSONNode.From(document.RootElement);
            }
        }
    }

    public class JSONNode : IEnumerable<JSONNode>
    {
        /// <summary>A missing key or index gives an empty node: Value "", numbers 0, false; AsArray of a non-array is empty.</summary>
        public virtual JSONNode this[string key]
        {
            get { return new JSONNode(); }
            set { }
        }

        public virtual JSONNode this[int index] => new JSONNode();

        public virtual string Value => string.Empty;

        public virtual int Count => 0;

        public virtual JSONArray AsArray => new JSONArray();

        public int AsInt => (int)AsDouble;

        public float AsFloat => (float)AsDouble;

        public double AsDouble
        {
            get
            {
                double result;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }

        public bool AsBool
        {
            get
            {
                bool result;
                return bool.TryParse(Value, out result) ? result : AsDouble != 0;
            }
        }

        public virtual void Add(string key, JSONNode item)
        {
        }

        public void Add(JSONNode item)
        {
            Add(null, item);
        }

        public virtual List<string> GetKeys()
        {
            return new List<string>();
        }

        protected virtual IEnumerable<JSONNode> Children => new JSONNode[0];

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public static implicit operator JSONNode(string value)
        {
            return new JSONData(value, false);
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            Write(builder);
            return builder.ToString();
        }

        internal virtual void Write(StringBuilder builder)
        {
            builder.Append("null");
        }

        internal static void WriteString(StringBuilder builder, string text)
        {
            builder.Append('"').Append(JsonEncodedText.Encode(text, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString()).Append('"');
        }

        internal static JSONNode From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass node = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        node[property.Name] = From(property.Value);
                    }
                    return node;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(From(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return new JSONData(element.GetString(), false);
                case JsonValueKind.Null:
                    return new JSONData(null, true);
                default:
                    return new JSONData(element.GetRawText(), true);
            }
        }
    }

    public class JSONData : JSONNode
    {
        private readonly string value;
        private readonly bool literal;

        internal JSONData(string value, bool literal)
        {
            this.value = value;
            this.literal = literal;
        }

        public override string Value => value;

        internal override void Write(StringBuilder builder)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (literal)
            {
                builder.Append(value);
            }
            else
            {
                WriteString(builder, value);
            }
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly List<string> keys = new List<string>();
        private readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode item;
                return key != null && items.TryGetValue(key, out item) ? item : new JSONNode();
            }
            set { Add(key, value); }
        }

        public override JSONNode this[int index] => index >= 0 && index < keys.Count ? items[keys[index]] : new JSONNode();

        public override int Count => keys.Count;

        public override void Add(string key, JSONNode item)
        {
            key = key ?? keys.Count.ToString(CultureInfo.InvariantCulture);
            if (!items.ContainsKey(key))
            {
                keys.Add(key);
            }
            items[key] = item ?? new JSONData(null, true);
        }

        public override List<string> GetKeys()
        {
            return new List<string>(keys);
        }

        protected override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (string key in keys)
                {
                    yield return items[key];
                }
            }
        }

        internal override void Write(StringBuilder builder)
        {
            builder.Append('{');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                WriteString(builder, keys[i]);
                builder.Append(':');
                items[keys[i]].Write(builder);
            }
            builder.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int index] => index >= 0 && index < list.Count ? list[index] : new JSONNode();

        public override int Count => list.Count;

        public override JSONArray AsArray => this;

        public override void Add(string key, JSONNode item)
        {
            list.Add(item ?? new JSONData(null, true));
        }

        protected override IEnumerable<JSONNode> Children => list;

        internal override void Write(StringBuilder builder)
        {
            builder.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                list[i].Write(builder);
            }
            builder.Append(']');
        }
    }
}
