// Stand-in for the Unity engine (JsonUtility): plain reflection over the fields Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Public fields and [SerializeField] ones (not [NonSerialized]) of [Serializable] classes and structs: numbers, bools,
    /// strings, enums (as numbers), arrays and lists (nested ones too, so saves round-trip), nested [Serializable] values.
    /// Engine objects are left out. A null string writes "", a null list [], a null nested class its defaults, as Unity does.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint }))
                WriteObject(w, obj, obj.GetType());
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Any type is created here, so a MonoBehaviour or ScriptableObject type gives a new
            // instance. Unity's FromJson throws an ArgumentException for types derived from
            // UnityEngine.Object and leaves them to FromJsonOverwrite.
            object o = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, o);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: not an object.");
            ReadInto(doc.RootElement, objectToOverwrite);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (var c in chain)
                foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType))
                        yield return f;
        }

        static Type Element(Type t) => t.IsArray ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            // Fields that hold engine objects are dropped from the output, while Unity writes them
            // as an object carrying the referenced instance ID.
            if (typeof(Object).IsAssignableFrom(t) || t.IsPointer || t.IsAbstract || t.IsInterface) return false;
            var e = Element(t);
            // A list or array nested in another, such as int[][] or List<int[]>, is written and
            // read here, while Unity's serializer skips such fields.
            if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && Serializable(e);
            return !t.IsGenericTypeDefinition && t.IsDefined(typeof(SerializableAttribute), false) && (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
        }

        static void WriteObject(Utf8JsonWriter w, object o, Type t)
        {
            w.WriteStartObject();
            foreach (var f in Fields(t))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(o), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) w.WriteRawValue(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(char)) w.WriteNumberValue((char)v);
            else if (t.IsEnum || t.IsPrimitive) w.WriteRawValue(Convert.ToString(t.IsEnum ? Convert.ChangeType(v, Enum.GetUnderlyingType(t)) : v, CultureInfo.InvariantCulture));
            else if (Element(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (var x in (IEnumerable)v) WriteValue(w, x, e);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Activator.CreateInstance(t, true), t);
        }

        static void ReadInto(JsonElement el, object o)
        {
            foreach (var f in Fields(o.GetType()))
                if (el.TryGetProperty(f.Name, out var v) && TryRead(v, f.FieldType, f.GetValue(o), out var r))
                    f.SetValue(o, r);
        }

        static bool TryRead(JsonElement v, Type t, object old, out object r)
        {
            r = null;
            try
            {
                switch (v.ValueKind)
                {
                    case JsonValueKind.String when t == typeof(string): r = v.GetString(); return true;
                    case JsonValueKind.True or JsonValueKind.False when t == typeof(bool): r = v.GetBoolean(); return true;
                    case JsonValueKind.Number when t.IsEnum: r = Enum.ToObject(t, v.GetInt64()); return true;
                    case JsonValueKind.Number when t.IsPrimitive && t != typeof(bool):
                        r = t == typeof(float) || t == typeof(double) ? Convert.ChangeType(v.GetDouble(), t)
                            : Convert.ChangeType(v.GetDecimal(), t, CultureInfo.InvariantCulture); return true;
                    case JsonValueKind.Array when Element(t) is Type e:
                        var items = new List<object>();
                        foreach (var x in v.EnumerateArray()) items.Add(TryRead(x, e, null, out var xr) ? xr : Default(e));
                        if (t.IsArray) { var a = Array.CreateInstance(e, items.Count); for (int i = 0; i < a.Length; i++) a.SetValue(items[i], i); r = a; }
                        else { var l = (IList)Activator.CreateInstance(t); foreach (var x in items) l.Add(x); r = l; }
                        return true;
                    case JsonValueKind.Object when !t.IsPrimitive && t != typeof(string) && Element(t) == null:
                        r = old ?? Activator.CreateInstance(t, true);
                        ReadInto(v, r); return true;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidOperationException) { }
            return false;
        }

        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? "" : null;
    }
}
