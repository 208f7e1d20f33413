// Stand-in for the Google billing plugin's purchase record: only the product id is kept.
public class GooglePurchase
{
	public string productId;
}
