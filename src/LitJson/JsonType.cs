/*
 * JSON value kinds, with None as the default zero value.
 */
namespace LitJson
{
    public enum JsonType {
        None,

        Object,
        Array,
        String,
        Natural,
        Real,
        Boolean
    }
}
