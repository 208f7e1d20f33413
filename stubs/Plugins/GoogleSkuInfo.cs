// Stand-in for the Google billing plugin's product details: product id and display price.
public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
