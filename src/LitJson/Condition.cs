/*
 * Internal enum of five conditions: in array, in object, not a property, property, value.
 */
namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
