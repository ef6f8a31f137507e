/*
 * Separates a base-class object from a subclass object, with default values 0 and 1.
 */
using RenleRa.Json;

namespace RenleRa.Json.Examples
{
	public enum JNObjectType
	{
		BaseClass,
		SubClass
	}
}
