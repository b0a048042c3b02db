/*
 * Two values, In and Out, numbered 0 and 1 by declaration order.
 */
namespace Tordevik.Tsuro
{
	public enum GUIDirection { In, Out }
}
