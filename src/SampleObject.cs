using System;
using UnityEngine;

/// <summary>
/// This is an example class with multiple edge scenarios, with respect to
/// serialization.
/// </summary>
public class SampleObject
{
    public string StringProperty { get; set; }

    public float FloatProperty { get; set; }

    /// <summary>
    /// Guid and Vector3 are not plain JSON primitives, which makes them edge cases.
    /// </summary>
    public Guid GuidProperty { get; set; }

    public Vector3 VectorProperty { get; set; }
}
