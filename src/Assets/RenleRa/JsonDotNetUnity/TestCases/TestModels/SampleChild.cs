/*
 * Extends SampleBase with a list and an int-keyed dictionary of SimpleClassObject, which gives it
 * nested collections to serialize.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.RenleRa.JsonDotNetUnity.TestCases.TestModels
{
    public class SampleChild : SampleBase
    {
        public List<SimpleClassObject> ObjectList { get; set; }
        public Dictionary<int, SimpleClassObject> ObjectDictionary { get; set; }
    }
}
