/// <summary>
/// Attribute that takes a type argument, which its constructor ignores.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
	public MonoPInvokeCallbackAttribute (System.Type type)
	{
	}
}
