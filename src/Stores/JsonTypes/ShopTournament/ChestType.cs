/*
 * The two chest kinds; Premium opens first when both are owned.
 */
namespace Stores.JsonTypes.ShopTournament {
	public enum ChestType {
		General,
		Premium
	}
}
