/*
 * Declares two conversion delegates: one from object to object, and one mapping a TJson input to a
 * TValue.
 */
namespace LitJson
{
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);

}
