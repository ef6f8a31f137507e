/*
 * Demonstrates Json.NET round trips of one model. JNSimpleObjectSample converts it to JSON text
 * and back, and JNBsonSample writes it as binary BSON into a memory stream and reads it back. Both
 * build the same JNSimpleObjectModel with five properties set, including a four-item int list, so
 * the results can be compared. JNSubClassModel adds one string property to that model.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using UnityEngine;

namespace RenleRa.Json.Examples
{
    //=============================================
    public class JNSimpleObjectSample
    {
        /// <summary>
        /// Round-trips through a JSON string; the new object is a separate instance built only from
        /// the text.
        /// </summary>
        public void Sample()
        {
            // Create the object
            JNSimpleObjectModel model = new JNSimpleObjectModel()
            {
                IntValue = 5,
                FloatValue = 4.98F,
                StringValue = "Simple Object",
                IntList = new List<int>() { 4, 7, 25, 34 },
                ObjectType = JNObjectType.BaseClass
            };

            // Turn the object into text
            String jsonText = JsonConvert.SerializeObject(model);

            // Turn the text into a new object
            JNSimpleObjectModel newObject = JsonConvert.DeserializeObject<JNSimpleObjectModel>(jsonText);

            // Logs 4 when the list of four ints survives the round trip.
            Debug.Log(newObject.IntList.Count);
        }
    }

    //=============================================
    public class JNBsonSample
    {
        public void Sample()
        {
            // Create the object
            JNSimpleObjectModel model = new JNSimpleObjectModel()
            {
                IntValue = 5,
                FloatValue = 4.98F,
                StringValue = "Simple Object",
                IntList = new List<int>() { 4, 7, 25, 34 },
                ObjectType = JNObjectType.BaseClass
            };

            // Turn the object into bytes
            byte[] bytes = new byte[0];
            using (var ms = new System.IO.MemoryStream())
            {
                using (BsonWriter writer = new BsonWriter(ms))
                {
                    var serilizer = new JsonSerializer();
                    serilizer.Serialize(writer, model);
                }
                // Taken after the BsonWriter's using block has closed, so the writer has flushed
                // everything it wrote into the stream.
                bytes = ms.ToArray();

                // Log it just as an example
                string log = Convert.ToBase64String(bytes);
                // BSON is binary, so it is logged as Base64 text.
                Debug.Log(log);
            }

            // Turn the bytes into a new object
            JNSimpleObjectModel newObject;
            // A fresh stream over the saved bytes starts reading at position zero.
            using (var ms = new System.IO.MemoryStream(bytes))
            {
                using (BsonReader reader = new BsonReader(ms))
                {
                    var serilizer = new JsonSerializer();
                    newObject = serilizer.Deserialize<JNSimpleObjectModel>(reader);
                }
            }

            // Only a non-null result is logged; a successful round trip prints "Simple Object".
            if (newObject != null)
            {
                Debug.Log(newObject.StringValue);
            }
        }
    }


    //=============================================
    public class JNSimpleObjectModel
    {
        public int IntValue { get; set; }
        public float FloatValue { get; set; }
        public String StringValue { get; set; }
        public List<int> IntList { get; set; }
        public JNObjectType ObjectType { get; set; }
    }

    //=============================================
    public class JNSubClassModel : JNSimpleObjectModel
    {
        /// <summary>
        /// Adds a sixth property to the five inherited ones; Json.NET writes it when an instance of
        /// this subclass is serialized.
        /// </summary>
        public String SubClassStringValue { get; set; }
    }
}
