/*
 * Extension methods over Json.NET's JsonConvert that deserialize strings into a runtime Type or a
 * generic T, and serialize objects to JSON, by default with a fixed date format.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace System
{
	public static class ObjectExtensions
	{
		public static object JsonDeserializeObject(this string json, Type type)
		{
			return JsonConvert.DeserializeObject(json, type);
		}

		public static T JsonDeserializeObject<T>(this string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}

		public static string ToJson(this object obj)
		{
			// The format has milliseconds but no offset specifier, so serialized dates carry no
			// time-zone information.
			return obj.ToJson(new IsoDateTimeConverter
			{
				DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fff"
			});
		}

		public static string ToJson(this object obj, params JsonConverter[] converters)
		{
			return JsonConvert.SerializeObject(obj, converters);
		}
	}
}
