// Stand-in for the JSON library the game uses (namespace Json); parsing and writing are handed to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Json
{
    /// <summary>
    /// A JSON object: named properties kept in insertion order. Reading a missing name gives an
    /// empty (null) property that is not stored.
    /// </summary>
    public class JsonObject
    {
        private readonly List<string> mNames = new List<string>();
        private readonly Dictionary<string, JsonProperty> mProperties = new Dictionary<string, JsonProperty>();

        public JsonObject()
        {
        }

        /// <summary>
        /// Parses JSON text whose root is an object; throws on malformed text or another root.
        /// </summary>
        public JsonObject(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                Fill(document.RootElement);
            }
        }

        internal JsonObject(JsonElement element)
        {
            Fill(element);
        }

        public JsonProperty this[string name]
        {
            get
            {
                JsonProperty property;
                if (mProperties.TryGetValue(name, out property))
                {
                    return property;
                }
                return new JsonProperty();
            }
            set
            {
                if (!mProperties.ContainsKey(name))
                {
                    mNames.Add(name);
                }
                mProperties[name] = value != null ? value : new JsonProperty();
            }
        }

        /// <summary>
        /// The object as JSON text.
        /// </summary>
        public override string ToString()
        {
            return JsonProperty.Write(new JsonProperty(this));
        }

        internal void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (string name in mNames)
            {
                writer.WritePropertyName(name);
                mProperties[name].WriteTo(writer);
            }
            writer.WriteEndObject();
        }

        private void Fill(JsonElement element)
        {
            foreach (System.Text.Json.JsonProperty member in element.EnumerateObject())
            {
                this[member.Name] = JsonProperty.FromElement(member.Value);
            }
        }
    }

    /// <summary>
    /// One JSON value: null, string, number, bool, array or object. An empty property becomes an
    /// array on its first Add.
    /// </summary>
    public class JsonProperty
    {
        private enum Kind
        {
            Null,
            String,
            Number,
            Bool,
            Array,
            Object,
        }

        private Kind mKind = Kind.Null;
        private string mText;
        private bool mBool;
        private List<JsonProperty> mItems;
        private JsonObject mObject;

        public JsonProperty()
        {
        }

        public JsonProperty(string value)
        {
            if (value != null)
            {
                mKind = Kind.String;
                mText = value;
            }
        }

        public JsonProperty(int value)
        {
            mKind = Kind.Number;
            mText = value.ToString(CultureInfo.InvariantCulture);
        }

        public JsonProperty(bool value)
        {
            mKind = Kind.Bool;
            mBool = value;
        }

        public JsonProperty(JsonObject value)
        {
            if (value != null)
            {
                mKind = Kind.Object;
                mObject = value;
            }
        }

        /// <summary>
        /// The value as text: a string as is, a number or bool as written in JSON, null as an
        /// empty string, an array or object as JSON text.
        /// </summary>
        public string Value
        {
            get
            {
                switch (mKind)
                {
                    case Kind.String:
                    case Kind.Number:
                        return mText;
                    case Kind.Bool:
                        return mBool ? "true" : "false";
                    case Kind.Null:
                        return string.Empty;
                    default:
                        return ToString();
                }
            }
        }

        /// <summary>
        /// The value as a number; a string is parsed, anything not numeric gives 0.
        /// </summary>
        public double Number
        {
            get
            {
                if (mKind == Kind.Bool)
                {
                    return mBool ? 1 : 0;
                }
                double number;
                if ((mKind == Kind.Number || mKind == Kind.String)
                    && double.TryParse(mText, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return number;
                }
                return 0;
            }
        }

        /// <summary>
        /// The elements of an array; empty for any other value.
        /// </summary>
        public List<JsonProperty> Items
        {
            get { return mKind == Kind.Array ? mItems : new List<JsonProperty>(); }
        }

        public JsonProperty this[string name]
        {
            get { return mKind == Kind.Object ? mObject[name] : new JsonProperty(); }
        }

        public JsonProperty this[int index]
        {
            get
            {
                if (mKind == Kind.Array && index >= 0 && index < mItems.Count)
                {
                    return mItems[index];
                }
                return new JsonProperty();
            }
        }

        public void Add(JsonProperty item)
        {
            if (mKind != Kind.Array)
            {
                mKind = Kind.Array;
                mItems = new List<JsonProperty>();
            }
            mItems.Add(item != null ? item : new JsonProperty());
        }

        public void Add(JsonObject item)
        {
            Add(new JsonProperty(item));
        }

        /// <summary>
        /// The value as JSON text (a string comes out quoted).
        /// </summary>
        public override string ToString()
        {
            return Write(this);
        }

        internal static string Write(JsonProperty property)
        {
            JsonWriterOptions options = new JsonWriterOptions();
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    property.WriteTo(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        internal void WriteTo(Utf8JsonWriter writer)
        {
            switch (mKind)
            {
                case Kind.String:
                    writer.WriteStringValue(mText);
                    break;
                case Kind.Number:
                    writer.WriteRawValue(mText, true);
                    break;
                case Kind.Bool:
                    writer.WriteBooleanValue(mBool);
                    break;
                case Kind.Array:
                    writer.WriteStartArray();
                    foreach (JsonProperty item in mItems)
                    {
                        item.WriteTo(writer);
                    }
                    writer.WriteEndArray();
                    break;
                case Kind.Object:
                    mObject.WriteTo(writer);
                    break;
                default:
                    writer.WriteNullValue();
                    break;
            }
        }

        internal static JsonProperty FromElement(JsonElement element)
        {
            JsonProperty property = new JsonProperty();
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    property.mKind = Kind.Object;
                    property.mObject = new JsonObject(element);
                    break;
                case JsonValueKind.Array:
                    property.mKind = Kind.Array;
                    property.mItems = new List<JsonProperty>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        property.mItems.Add(FromElement(item));
                    }
                    break;
                case JsonValueKind.String:
                    property.mKind = Kind.String;
                    property.mText = element.GetString();
                    break;
                case JsonValueKind.Number:
                    property.mKind = Kind.Number;
                    property.mText = element.GetRawText();
                    break;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    property.mKind = Kind.Bool;
                    property.mBool = element.GetBoolean();
                    break;
            }
            return property;
        }
    }
}
