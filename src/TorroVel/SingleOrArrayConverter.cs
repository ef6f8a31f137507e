/*
 * Json.NET converters that let a list property accept either a JSON array or a single bare value,
 * which becomes a one-element list. SingleOrArrayConverter<T> handles exactly List<T>, and its
 * string and int subclasses are closed forms that need no type argument.
 * SingleOrArrayConverterGlobal handles any List<> by reading the item type at runtime and adding
 * the value through a cached reflected Add. CanWrite is false on both, so Json.NET writes such
 * lists with its normal handling.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace TorroVel
{
    public class SingleOrArrayConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(List<T>);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The whole value is loaded first so its token type can pick the branch: JSON null
            // gives null, an array is converted whole, and any other token becomes one item, e.g.
            // "a" read as List<string> gives ["a"].
            JToken token = JToken.Load(reader);
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            else if (token.Type == JTokenType.Array)
            {
                // ToObject uses a default serializer, not the one passed in, so that serializer's
                // settings and converters do not apply here.
                return token.ToObject<List<T>>();
            }
            else
            {
                return new List<T> { token.ToObject<T>() };
            }
        }

        /// <summary>
        /// False leaves writing to Json.NET's normal handling, so WriteJson is not called.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }

    public class StringSingleOrArrayConverter : SingleOrArrayConverter<string> { }

    public class IntegerSingleOrArrayConverter : SingleOrArrayConverter<int> { }

    /// <summary>
    /// The item type comes from objectType at runtime, so one instance serves List&lt;int&gt;,
    /// List&lt;string&gt; and so on.
    /// </summary>
    public class SingleOrArrayConverterGlobal : JsonConverter
    {
        private readonly Type listType;
        /// <summary>
        /// Holds the reflected List&lt;itemType&gt;.Add for each item type, filled in on the first
        /// single-value read.
        /// </summary>
        private Dictionary<Type, MethodInfo> methodCache = new Dictionary<Type, MethodInfo>();

        public SingleOrArrayConverterGlobal()
        {
            listType = typeof(List<>);
        }

        public override bool CanConvert(Type objectType)
        {
            // True for a generic type whose definition List<> is assignable to, e.g. List<int>. A
            // non-generic type is rejected before GetGenericTypeDefinition runs, since that call
            // throws on it.
            return objectType.IsGenericType &&
                    objectType.GetGenericTypeDefinition().IsAssignableFrom(listType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            Type itemType = objectType.GetGenericArguments()[0];

            // E.g. List<int> gives item type int and a new, empty List<int> to fill.
            Type consType = listType.MakeGenericType(new[] { itemType });

            IList result = (IList)Activator.CreateInstance(consType);
            JToken token = JToken.Load(reader);
            // Array elements are read into result by the passed serializer, so its settings and
            // converters apply.
            if (token.Type == JTokenType.Array)
            {
                using (var subReader = new JTokenReader(token))
                {
                    serializer.Populate(subReader, result);
                    return result;
                }
            }
            else
            {
                using (var subReader = new JTokenReader(token))
                {
                    MethodInfo method;
                    // The reflected Add is looked up once per item type and reused afterwards.
                    if (!methodCache.TryGetValue(itemType, out method))
                    {
                        method = consType.GetMethod("Add");
                        methodCache[itemType] = method;
                    }
                    // Any token that is not an array, JSON null included, is deserialized as one
                    // item and added, which gives a one-element list.
                    method.Invoke(result, new[] { serializer.Deserialize(subReader, itemType) });
                    return result;
                }
            }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
