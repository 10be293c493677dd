// The callable types that UnityScript gives the closures of a suite.
namespace CompilerGenerated
{
	public delegate void VoidCallable ();

	public delegate object ObjectCallable ();

	public delegate int IntCallable ();
}
