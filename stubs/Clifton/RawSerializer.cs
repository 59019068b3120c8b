// Stand-in for Clifton.Tools.Data raw serializers: values written to / read from a stream in BinaryWriter form (strings length-prefixed).
using System;
using System.IO;
using System.Text;

namespace Clifton.Tools.Data
{
    public class RawSerializer
    {
        private readonly BinaryWriter writer;

        public RawSerializer(Stream stream)
        {
            writer = new BinaryWriter(stream, Encoding.UTF8, true);
        }

        public void Serialize(object value)
        {
            switch (value)
            {
                case string s: writer.Write(s); break;
                case int i: writer.Write(i); break;
                case long l: writer.Write(l); break;
                case float f: writer.Write(f); break;
                case double d: writer.Write(d); break;
                case bool b: writer.Write(b); break;
                default: throw new NotSupportedException("RawSerializer: " + (value == null ? "null" : value.GetType().Name));
            }
            writer.Flush();
        }
    }

    public class RawDeserializer
    {
        private readonly BinaryReader reader;

        public RawDeserializer(Stream stream)
        {
            reader = new BinaryReader(stream, Encoding.UTF8, true);
        }

        public object Deserialize(Type type)
        {
            if (type == typeof(string)) return reader.ReadString();
            if (type == typeof(int)) return reader.ReadInt32();
            if (type == typeof(long)) return reader.ReadInt64();
            if (type == typeof(float)) return reader.ReadSingle();
            if (type == typeof(double)) return reader.ReadDouble();
            if (type == typeof(bool)) return reader.ReadBoolean();
            throw new NotSupportedException("RawDeserializer: " + type.Name);
        }
    }
}
