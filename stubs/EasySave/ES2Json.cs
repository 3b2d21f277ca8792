// Stand-in for Easy Save 2's serialiser: Newtonsoft.Json writes plain types (public fields, then
// public properties). Unity objects, other engine/library runtime objects and delegates inside them
// are not written; on load those members keep what the object's field initialisers gave.
// Types with a non-primitive ES2Type (e.g. the game's ES2_AudioClip) are written through it, as bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

static class ES2Json {
    static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings {
        ContractResolver = new PlainResolver(),
        Converters = { new ES2TypeConverter() },
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
    });

    internal static JToken ToToken<T>(T value) {
        return value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
    }

    internal static T FromToken<T>(JToken token) { return token.ToObject<T>(serializer); }

    static bool Skipped(Type t) {
        if (t.IsArray) return Skipped(t.GetElementType());
        if (t.IsGenericType && t.GetGenericArguments().Any(Skipped)) return true;
        return typeof(Delegate).IsAssignableFrom(t)
            || (!t.IsValueType && t.Assembly == typeof(ES2Json).Assembly);
    }

    class PlainResolver : DefaultContractResolver {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType) {
            return base.GetSerializableMembers(objectType).OrderBy(m => m is PropertyInfo ? 1 : 0).ToList();
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
            var p = base.CreateProperty(member, memberSerialization);
            if (Skipped(p.PropertyType)) p.Ignored = true;
            // Saved lists/dictionaries replace initialiser contents; other objects are filled in place.
            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(p.PropertyType)) p.ObjectCreationHandling = ObjectCreationHandling.Replace;
            return p;
        }
    }

    class ES2TypeConverter : JsonConverter {
        public override bool CanConvert(Type objectType) { return ES2Type.UserTypeFor(objectType) != null; }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer s) {
            var type = ES2Type.UserTypeFor(value.GetType());
            var stream = new MemoryStream();
            type.Write(value, new ES2Writer(new BinaryWriter(stream)));
            new JObject { ["key"] = type.key, ["data"] = Convert.ToBase64String(stream.ToArray()) }.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existing, JsonSerializer s) {
            if (reader.TokenType == JsonToken.Null) return null;
            var o = JObject.Load(reader);
            var type = ES2Type.ForKey((byte)o["key"]) ?? ES2Type.UserTypeFor(objectType);
            var bytes = Convert.FromBase64String((string)o["data"]);
            return type.Read(new ES2Reader(new BinaryReader(new MemoryStream(bytes))));
        }
    }
}
