/*
 * Delegates taking no arguments that return a new value, untyped or typed.
 */
namespace LitJson
{
    internal delegate object FactoryFunc ();

    public delegate T FactoryFunc<T> ();
}
