// Stand-in for SimpleJSON: JSON.Parse gives a JSONNode over LitJson's JsonData; a missing key or a JSON null gives null.
using System.Collections;
using System.Globalization;
using LitJson;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return JSONNode.Wrap(JsonMapper.ToObject(json));
        }
    }

    public class JSONNode
    {
        private readonly JsonData data;

        private JSONNode(JsonData data)
        {
            this.data = data;
        }

        internal static JSONNode Wrap(JsonData data)
        {
            return data == null ? null : new JSONNode(data);
        }

        public JSONNode this[string key]
        {
            // A missing key gives null here, where SimpleJSON returns a lazy node that compares
            // equal to null.
            get { return data.IsObject && ((IDictionary)data).Contains(key) ? Wrap(data[key]) : null; }
        }

        public string Value
        {
            get
            {
                if (data.IsString) return (string)data;
                if (data.IsBoolean) return (bool)data ? "true" : "false";
                if (data.IsInt) return ((int)data).ToString(CultureInfo.InvariantCulture);
                if (data.IsLong) return ((long)data).ToString(CultureInfo.InvariantCulture);
                if (data.IsDouble) return ((double)data).ToString("R", CultureInfo.InvariantCulture);
                return data.ToJson();
            }
        }

        public double AsDouble
        {
            get
            {
                if (data.IsInt) return (int)data;
                if (data.IsLong) return (long)data;
                if (data.IsDouble) return (double)data;
                if (data.IsBoolean) return (bool)data ? 1 : 0;
                double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d);
                return d;
            }
        }

        public static bool operator ==(JSONNode a, object b) { return ReferenceEquals(a, b); }
        public static bool operator !=(JSONNode a, object b) { return !ReferenceEquals(a, b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static implicit operator string(JSONNode node) { return ReferenceEquals(node, null) ? null : node.Value; }
        public static implicit operator double(JSONNode node) { return ReferenceEquals(node, null) ? 0 : node.AsDouble; }
        public static implicit operator float(JSONNode node) { return (float)(double)node; }
        public static implicit operator int(JSONNode node) { return (int)(double)node; }
        /// <summary>
        /// Only a JSON true or the text "true" counts here; SimpleJSON's AsBool parses the text
        /// case-insensitively and treats other non-empty text as true.
        /// </summary>
        public static implicit operator bool(JSONNode node) { return !ReferenceEquals(node, null) && (node.data.IsBoolean ? (bool)node.data : node.Value == "true"); }
    }
}
