/// <summary>
/// One store payment: the product and where its result goes.
/// </summary>
public class ItemmallPurchaseDetail
{
	public string _gameObjectName;
	public string _functionName;
	public string _productIdentifier;
}
