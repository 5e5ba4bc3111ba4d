/// <summary>
/// Attribute carrying no data: the constructor ignores its Type argument.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}
