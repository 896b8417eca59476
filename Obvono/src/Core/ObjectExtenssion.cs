/*
 * Wraps Json.NET behind one shared settings object that the static constructor fills before first
 * use. With these settings, nulls and default values are left out when writing, dates are handled
 * as UTC, and each serializer error is written to the console. ToJson and the parsers use the
 * shared settings, while ToJson0 takes the caller's. The ToObject overloads turn blank input into
 * default or null and wrap parse exceptions in JsonSerializeException unless raiseEx is false.
 */
using Newtonsoft.Json;
using System;
using Obvono.Messages;

namespace Obvono.Core
{
    public static class ObjectExtenssion
    {
        static ObjectExtenssion()
        {
            SerializeSetting = new Newtonsoft.Json.JsonSerializerSettings();
            SerializeSetting.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
            SerializeSetting.DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore;
            SerializeSetting.DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc;
            // The handler only logs and does not mark the error handled, so Json.NET still throws.
            SerializeSetting.Error += (sender, args) =>
            {
                Console.WriteLine("(反)序列化错误----" + args.ToJson());
            };
        }
        /// <summary>
        /// Public and mutable: any change here alters the output of every ToJson and parse call
        /// that uses it.
        /// </summary>
        public static JsonSerializerSettings SerializeSetting;
        public static string ToJson(this object data)
        {
            // Null yields the JSON literal null rather than an empty string.
            if (data == null) return "null";
            return Newtonsoft.Json.JsonConvert.SerializeObject(data, SerializeSetting);
        }
        /// <summary>
        /// ToJson with the caller's settings.
        /// </summary>
        public static string ToJson0(this object data, JsonSerializerSettings settings)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(data, settings);
        }
        /// <summary>
        /// Parses with the shared settings; Json.NET's own exceptions reach the caller unwrapped.
        /// </summary>
        public static T ConvertFromJson<T>(this string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(data, SerializeSetting);
        }
        public static T ToObject<T>(this string data, bool raiseEx = true)
        {
            // Blank or whitespace-only text returns default(T) before Json.NET is called.
            if (string.IsNullOrWhiteSpace(data)) return default(T);
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(data, SerializeSetting);
            }
            catch (Exception ex)
            {
                if (raiseEx)
                {
                    throw new JsonSerializeException("反序列化错误", ex);
                }
                return default(T);
            }

        }
        public static object ToObject(this string data, Type type, bool raiseEx = true)
        {
            if (string.IsNullOrWhiteSpace(data)) return null;
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject(data, type, SerializeSetting);
            }
            catch (Exception ex)
            {
                if (raiseEx)
                {
                    throw new JsonSerializeException("反序列化错误", ex);
                }
                return null;
            }
        }
    }

    public class JsonSerializeException : Exception
    {
        public JsonSerializeException(Exception innerException) : base("Json序列化错误", innerException) { }
        public JsonSerializeException(string message, Exception innerException) : base(message, innerException) { }
    }
}
