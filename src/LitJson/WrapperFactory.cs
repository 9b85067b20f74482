/*
 * Delegate with no arguments that returns an IJsonWrapper instance.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory ();
}
