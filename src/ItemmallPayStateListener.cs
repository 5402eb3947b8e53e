/// <summary>
/// Told how a store payment ended.
/// </summary>
public interface ItemmallPayStateListener
{
	void purchaseSuccessful(ItemmallPurchaseDetail itemmallPurchaseDetail);
	void purchaseCancelled();
	void purchaseFailed(string error);
}
