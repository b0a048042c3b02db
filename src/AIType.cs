/*
 * Four levels, None, Easy, Medium and Hard, numbered 0 to 3 by declaration order.
 */
namespace Tordevik.Tsuro
{
	public enum AIType { None, Easy, Medium, Hard }
}
