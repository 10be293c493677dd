// The callable types that UnityScript gives the closures of a suite.
namespace CompilerGenerated
{
	public delegate void ax ();

	public delegate object ay ();

	public delegate int az ();
}
