/*
 * Declares a parameterless factory delegate that returns an IJsonWrapper.
 */
using System.Runtime.CompilerServices;

namespace LitJson
{
	public delegate IJsonWrapper WrapperFactory ();
}
