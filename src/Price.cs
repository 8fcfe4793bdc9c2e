/// <summary>
/// An amount in one currency: gold, in-game money, or details of the current car.
/// </summary>
public class Price {
	public int PriceCount;
	public MoneyType MoneyType;

	public Price() {
	}

	public Price(int priceCount, MoneyType moneyType) {
		PriceCount = priceCount;
		MoneyType = moneyType;
	}
}
