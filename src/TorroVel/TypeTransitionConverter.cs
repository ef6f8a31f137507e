/*
 * Plugs into Json.NET so that the choice of type is handed to Velrono. CanConvert asks whether a
 * type has a transition, and ReadJson buffers the value and deserializes it with the passed
 * serializer. Json.NET places the returned object where a value of the requested type was
 * expected.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;

namespace TorroVel
{
    /// <summary>
    /// Reads JSON as the type Velrono.TypeTransition gives for the requested type. Applies only
    /// where HasTypeTransition is true. Read-only.
    /// </summary>
    public class TypeTransitionConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return Velrono.HasTypeTransition(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading the token consumes the value from the outer reader; the JTokenReader replays
            // it so the passed serializer, with its settings and converters, reads it as the
            // target type.
            JToken token = JToken.Load(reader);
            using (var subReader = new JTokenReader(token))
            {
                return serializer.Deserialize(subReader, Velrono.TypeTransition(objectType));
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
}
