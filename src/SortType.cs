/*
 * Eight values, Survival numbered 0 through Hunter numbered 7, by declaration order.
 */
namespace Tordevik.Tsuro
{
	public enum SortType { Survival, Length, Nodes, Safety, Kills, Lengthx2, Safetyx2, Hunter }
}
