/*
 * Converts objects to JSON text with LitJson's JsonMapper and reads text back through
 * JsonMapper.ToNamedObject.
 */
using UnityEngine;
using System.Xml.Serialization;
using LitJson;

public class Serialization {
	public static string serialize(object o) {
		return JsonMapper.ToJson(o);
	}

	public static object unserialize(string str) {
		return JsonMapper.ToNamedObject(str);
	}
}
