/*
 * Internal enum of five named conditions, valued 0 to 4.
 */
namespace LitJson
{
    internal enum Condition {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
