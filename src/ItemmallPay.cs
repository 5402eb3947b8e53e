using UnityEngine;

/// <summary>
/// Pays through the carrier's billing and tells the listener; an unpaid bill counts as cancelled.
/// </summary>
public class ItemmallPay : MonoBehaviour
{
	public ItemmallPurchaseDetail _itemmallPurchaseDetail;

	private ItemmallPayStateListener _listener;

	public void init(ItemmallPayStateListener listener)
	{
		_listener = listener;
	}

	public virtual bool canPurchase()
	{
		return true;
	}

	public void purchase()
	{
		if (Billing.purchase(PayMethodName, _itemmallPurchaseDetail._productIdentifier))
		{
			_listener.purchaseSuccessful(_itemmallPurchaseDetail);
		}
		else
		{
			_listener.purchaseCancelled();
		}
	}

	protected virtual string PayMethodName
	{
		get
		{
			return GetType().Name;
		}
	}
}
