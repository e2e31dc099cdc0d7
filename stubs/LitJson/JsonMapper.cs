// Stand-in for the game's own fork of LitJson: objects are written as their public fields, with
// the type's name under "__type" so that ToNamedObject (and lists of subclasses) can be rebuilt,
// leaving out the fields that the object's exceptFields() names. Engine objects are written as
// null: they are not data. Parsing is handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LitJson
{
	public class JsonException : Exception
	{
		public JsonException(string message) : base(message) { }
	}

	// A parsed value, read with a key and converted with a cast.
	public class JsonData
	{
		JsonElement element;

		internal JsonData(JsonElement element) { this.element = element; }

		public JsonData this[string key]
		{
			get
			{
				JsonElement value;
				if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(key, out value))
					throw new KeyNotFoundException("The given key '" + key + "' was not present.");
				return new JsonData(value);
			}
		}

		/// <summary>
		/// Any JSON number casts to double here, integers included, because GetDouble reads every
		/// number; in public LitJson a JsonData parsed from an integer holds an int, and this cast
		/// throws InvalidCastException.
		/// </summary>
		public static explicit operator double(JsonData data)
		{
			if (data.element.ValueKind != JsonValueKind.Number) throw new InvalidCastException("Instance of JsonData doesn't hold a double");
			return data.element.GetDouble();
		}

		public static explicit operator string(JsonData data)
		{
			if (data.element.ValueKind != JsonValueKind.String) throw new InvalidCastException("Instance of JsonData doesn't hold a string");
			return data.element.GetString();
		}

		/// <summary>
		/// An object or array gives its raw JSON text here; public LitJson's ToString gives fixed
		/// placeholder words for objects and arrays instead.
		/// </summary>
		public override string ToString()
		{
			return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
		}
	}

	public static class JsonMapper
	{
		const string typeKey = "__type";
		const int maxDepth = 100;
		/// <summary>
		/// Only public instance fields are written and filled in, whereas public LitJson's mapper
		/// also writes and sets public properties.
		/// </summary>
		const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public;

		public static string ToJson(object obj)
		{
			StringBuilder sb = new StringBuilder();
			write(sb, obj, 0);
			return sb.ToString();
		}

		static void write(StringBuilder sb, object o, int depth)
		{
			if (depth > maxDepth) throw new JsonException("Max allowed object depth reached while trying to export from type " + o.GetType());
			if (o == null || o is UnityEngine.Object || o is Delegate) { sb.Append("null"); return; }
			if (o is string) { sb.Append(JsonSerializer.Serialize((string)o)); return; }
			if (o is bool) { sb.Append((bool)o ? "true" : "false"); return; }
			if (o is Enum) { sb.Append(Convert.ToInt64(o).ToString(CultureInfo.InvariantCulture)); return; }
			if (o is float || o is double)
			{
				double d = Convert.ToDouble(o);
				sb.Append(double.IsNaN(d) || double.IsInfinity(d) ? "\"" + d.ToString(CultureInfo.InvariantCulture) + "\"" : ((IFormattable)o).ToString("R", CultureInfo.InvariantCulture));
				return;
			}
			if (o.GetType().IsPrimitive || o is decimal) { sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture)); return; }
			if (o is IDictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in (IDictionary)o)
				{
					if (!first) sb.Append(',');
					first = false;
					sb.Append(JsonSerializer.Serialize(Convert.ToString(e.Key, CultureInfo.InvariantCulture))).Append(':');
					write(sb, e.Value, depth + 1);
				}
				sb.Append('}');
				return;
			}
			if (o is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object e in (IEnumerable)o)
				{
					if (!first) sb.Append(',');
					first = false;
					write(sb, e, depth + 1);
				}
				sb.Append(']');
				return;
			}
			Type t = o.GetType();
			sb.Append('{');
			if (!t.IsValueType) sb.Append('"').Append(typeKey).Append("\":").Append(JsonSerializer.Serialize(t.FullName)).Append(',');
			string[] except = exceptFields(o);
			foreach (FieldInfo f in t.GetFields(fields).Where(f => !except.Contains(f.Name)))
			{
				sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
				write(sb, f.GetValue(o), depth + 1);
				sb.Append(',');
			}
			if (sb[sb.Length - 1] == ',') sb.Length--;
			sb.Append('}');
		}

		static string[] exceptFields(object o)
		{
			MethodInfo m = o.GetType().GetMethod("exceptFields", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			return m != null && m.ReturnType == typeof(string[]) ? (string[])m.Invoke(o, null) : new string[0];
		}

		static JsonElement parse(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return doc.RootElement.Clone();
			}
			catch (System.Text.Json.JsonException e)
			{
				throw new JsonException("Invalid JSON text: " + e.Message);
			}
		}

		public static JsonData ToObject(string json) { return new JsonData(parse(json)); }

		public static T ToObject<T>(string json) { return (T)read(parse(json), typeof(T), 0); }

		// Rebuilds an object of the type named in the text.
		public static object ToNamedObject(string json) { return read(parse(json), typeof(object), 0); }

		static Type named(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			throw new JsonException("Unknown type " + name);
		}

		static object read(JsonElement e, Type type, int depth)
		{
			if (depth > maxDepth) throw new JsonException("Max allowed object depth reached while trying to import to type " + type);
			Type inner = Nullable.GetUnderlyingType(type);
			if (inner != null) type = inner;
			switch (e.ValueKind)
			{
				case JsonValueKind.Null:
				case JsonValueKind.Undefined:
					return type.IsValueType ? Activator.CreateInstance(type) : null;
				case JsonValueKind.True:
				case JsonValueKind.False:
					return e.GetBoolean();
				case JsonValueKind.Number:
					if (type.IsEnum) return Enum.ToObject(type, e.GetInt64());
					if (type == typeof(object)) return e.GetDouble();
					return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
				case JsonValueKind.String:
					if (type == typeof(float) || type == typeof(double))
						return Convert.ChangeType(double.Parse(e.GetString(), CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
					return e.GetString();
				case JsonValueKind.Array:
					return readArray(e, type, depth);
			}
			if (typeof(IDictionary).IsAssignableFrom(type))
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(type);
				Type[] kv = type.GetGenericArguments();
				foreach (JsonProperty p in e.EnumerateObject())
					d[Convert.ChangeType(p.Name, kv[0], CultureInfo.InvariantCulture)] = read(p.Value, kv[1], depth + 1);
				return d;
			}
			JsonElement name;
			if (e.TryGetProperty(typeKey, out name))
			{
				Type t = named(name.GetString());
				if (type.IsAssignableFrom(t)) type = t;
			}
			if (type == typeof(object)) throw new JsonException("Can't tell which type to rebuild");
			object o = Activator.CreateInstance(type, true);
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = type.GetField(p.Name, fields);
				if (f != null && !f.IsInitOnly) f.SetValue(o, read(p.Value, f.FieldType, depth + 1));
			}
			return o;
		}

		static object readArray(JsonElement e, Type type, int depth)
		{
			if (type.IsArray)
			{
				JsonElement[] items = e.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(read(items[i], type.GetElementType(), depth + 1), i);
				return a;
			}
			if (!typeof(IList).IsAssignableFrom(type)) throw new JsonException("Can't read an array into " + type);
			IList list = (IList)Activator.CreateInstance(type);
			Type element = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
			foreach (JsonElement item in e.EnumerateArray()) list.Add(read(item, element, depth + 1));
			return list;
		}
	}
}
