/*
 * Marks classes only, as on MyGameMethods, and carries no data.
 */
using System;

namespace SpitfireApi
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SpitfireMethodAttribute : Attribute
    {

    }
}
