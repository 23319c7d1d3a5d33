public class ShopItem
{
	public int id;
	public int nToken;
	public int nPrice;
	/// <summary>
	/// Units granted for one purchase.
	/// </summary>
	public int nCount; // number of items that can buy with a unit
	public bool bConsumable; // manage remnant

	public ShopItem(int id, int nToken, int nPrice, int nCount, bool bConsumable)
	{
		this.id = id;
		this.nToken = nToken;
		this.nPrice = nPrice;
		this.nCount = nCount;
		this.bConsumable = bConsumable;
	}
}
