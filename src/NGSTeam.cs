/*
 * Routes in-game purchases to a payment component and turns each payment result into a reward.
 * Awake keeps one persistent instance and attaches the ItemmallPay subclass picked by
 * GameConfig.ngsPayMethod, which reports back through the ItemmallPayStateListener methods.
 * CallPaymentWithDetail and CallPaymentWithType store the product, its price and the name of a
 * result handler in shared fields, then start the purchase or send "0" to that handler. The
 * result, "1" for success, "0" for failure or "-1" for cancel, reaches the OnPayed... method whose
 * name was stored, which grants the item and reports the sale through reportAnalytics.
 */
using UnityEngine;
using System.Text;
using System;

public class NGSTeam : MonoBehaviour, PopupHandler, ItemmallPayStateListener
{
	/// <summary>
	/// Name of the game object passed with each request; both payment methods reset it to
	/// "NGSTeamObject" before every purchase.
	/// </summary>
	public string Caller = "NGSTeamObject";
	/// <summary>
	/// Name of the method that will receive the payment result string; both payment methods
	/// overwrite it on each request, so it always names the most recent purchase.
	/// </summary>
	public string Class = "OnPayed";
	public GameConnection _GameConnection;
	public GameObject _ItemMallManager;
	/// <summary>
	/// freePayment only has an effect together with testMode; with both set, payments skip the
	/// provider and call the result handler directly with "1".
	/// </summary>
	public bool testMode = false;
	public bool freePayment = false;

	public string APPID = "YOUR_APP_ID";
	public string SMID = "YOUR_SM_ID";
	/// <summary>
	/// The identifier and price of the latest request are kept here so the result handlers can pass
	/// them to reportAnalytics after the purchase completes.
	/// </summary>
	public string productIdentifier = string.Empty;
	public string productResult = string.Empty;
	public string productOrderGuid = string.Empty;
	private float productPrice;
	private bool _enableItemmallPay = true;
	private ItemmallPay _itemmallPay = null;
	/// <summary>
	/// A single detail object reused for every purchase; a new request overwrites its handler name
	/// before the previous result has arrived.
	/// </summary>
	private ItemmallPurchaseDetail _itemmallPurchaseDetail = new ItemmallPurchaseDetail();

	private static NGSTeam _instance = null;
	/// <summary>
	/// Separator used by reportAnalytics to split product identifiers into dotted segments.
	/// </summary>
	private static System.Char[] dotSeperator = {'.'};

	void Awake() {
		// Keeps one instance: a second copy destroys its whole game object and returns before
		// adding another pay component.
		if (_instance != null) {
			Destroy(this.gameObject);
			return;
		}
		
		_instance = this;
		// Keeps this object alive across scene loads, because result callbacks may arrive after
		// the scene that started the purchase has changed.
		DontDestroyOnLoad(this);
		
		if (_enableItemmallPay) {
			// Exactly one pay component is added, chosen from GameConfig.ngsPayMethod; any value
			// not listed falls back to ItemmallPayPurchased, so _itemmallPay is never null after
			// this block.
			if (GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.PURCHASED) {
				_itemmallPay = gameObject.AddComponent<ItemmallPayPurchased>();
			} else if (GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.MMPAY) {
				_itemmallPay = gameObject.AddComponent<ItemmallPayMMPayOffline>();
			} else if (GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.EGAMEPAY) {
				_itemmallPay = gameObject.AddComponent<ItemmallPayEGamePayOffline>();
			} else if (GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.UNIPAY) {
				_itemmallPay = gameObject.AddComponent<ItemmallPayUniPayOffline>();
			} else if (GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.XIAO_MI) {
                _itemmallPay = gameObject.AddComponent<ItemmallPayXiaoMiOffline>();
            } else if (GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.CMPAY)
            {
                _itemmallPay = gameObject.AddComponent<ItemmallPayCMPayOffline>();
            }else if (GameConfig.ngsPayMethod == GameConfig.NGSPayMethod.EHOO)
            {
                _itemmallPay = gameObject.AddComponent<ItemmallPayEhooPayOffline>();
            }
			else {
				_itemmallPay = gameObject.AddComponent<ItemmallPayPurchased>();
			}
			
			// init registers this object as the listener, so purchaseSuccessful, purchaseCancelled
			// and purchaseFailed are what bring results back here.
			_itemmallPay.init(this);
		}
    }

	void Start() {
	}

	public void SetState(string _caller, string _class)
	{
		this.Caller = _caller;
		this.Class = _class;
	}

	public void CallPayment(string _productIdentifier)
	{
		// Shortcut that reports the result to OnPayed, with a placeholder name and a price of 1.
		CallPaymentWithDetail("OnPayed", _productIdentifier, "test", 1.0f);
	}

	/// <summary>
	/// _class must name one of this class's result methods, since the result is dispatched to a
	/// method of that name on this game object.
	/// </summary>
	public void CallPaymentWithDetail(string _class, string _productIdentifier, string _name, float _coins)
	{
		this.productIdentifier = _productIdentifier;
		this.productPrice = _coins;
		this.Caller = "NGSTeamObject";
		this.Class = _class;

		if (testMode && freePayment) {
			if (this.Class == "OnPayed") {
				// Test path: acts as a successful payment without charging; only OnPayed and
				// OnPopUpPayed are recognised here, and any other _class does nothing.
				OnPayed("1");
			} else if (this.Class == "OnPopUpPayed") {
				OnPopUpPayed("1");
			}
			return;
		}

		if (_enableItemmallPay) {
			// When the pay component refuses, the handler is told "0" at once, so the caller sees
			// an ordinary failure; RequireReceiver makes Unity log an error if no component has a
			// method named Class.
			if (_itemmallPay.canPurchase()) {
				_itemmallPurchaseDetail._gameObjectName = this.Caller;
				_itemmallPurchaseDetail._functionName = this.Class;
				_itemmallPurchaseDetail._productIdentifier = _productIdentifier;
				// The detail must be filled and handed over before purchase() so that the listener
				// callbacks route the result to the handler named here.
				_itemmallPay._itemmallPurchaseDetail = _itemmallPurchaseDetail;
				_itemmallPay.purchase();
			} else {
				SendMessage(this.Class, "0", SendMessageOptions.RequireReceiver);
			}
		} else {
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass jc = new AndroidJavaClass("com.xinyinhe.demo2.Demo")) {
					if (jc != null) {
						int randomValue = UnityEngine.Random.Range(0, 1000000);
						// Order key is APPID, then an 18-digit timestamp, then the random value
						// padded to six digits; for example a random value of 42 becomes "000042".
						string randomString = APPID + DateTime.Now.ToString("yyyyMMddHHmmssffff") + string.Format("{0:000000}", randomValue);

						// Converts the coin price to hundredths as an integer, so 2 coins gives
						// 200 and 6 coins gives 600.
						int cost = (int)(_coins * 100.00f);

						// Request is five comma-separated fields: identifier, name, order key,
						// SMID and cost; the trailing field joins identifier, a fresh timestamp,
						// the unpadded random value, APPID and cost with no separators.
						StringBuilder payReqData = new StringBuilder();
						payReqData.Append(_productIdentifier);
						payReqData.Append(",");
						payReqData.Append(_name);
						payReqData.Append(",");
						payReqData.Append(randomString);
						payReqData.Append(",");
						payReqData.Append(SMID);
						payReqData.Append(",");
						payReqData.Append(cost.ToString());
						payReqData.Append(",");
						payReqData.Append(_productIdentifier);
						payReqData.Append(DateTime.Now.ToString("yyyyMMddHHmmssffff"));
						payReqData.Append(randomValue.ToString());
						payReqData.Append(APPID);
						payReqData.Append(cost.ToString());

						// Passes the caller object name and handler name along with the request
						// and the testMode flag to the static Java method "payment".
						jc.CallStatic("payment", Caller, Class, payReqData.ToString(), testMode);
					}
				}
			}
		}
    }

	/// <summary>
	/// Maps a handler name to its product identifier, coin price and display name; payType is also
	/// stored as Class, so the result goes to the method named by payType.
	/// </summary>
	public void CallPaymentWithType(string payType) {
		string _productIdentifier = string.Empty;
		float _coins = 0;
		string _name = string.Empty;
		if (payType == "OnPayed2Coins") {
			_productIdentifier = "threekingdom.offline.replay.2coins";
			_coins = 2;
			_name = "replay";
		} else if (payType == "OnPayedVIP" || payType == "OnPayedVIPInPlaying" || payType == "OnPayedVIPInWinning") {
			_productIdentifier = "threekingdom.offline.vip1.6coins";
			_coins = 6;
			_name = "vip";
		} else if (payType == "OnPayedBingFu") {
			_productIdentifier = "threekingdom.offline.bingfu.2coins";
			_coins = 2;
			// The display name for this product comes from the localised text table rather than a
			// fixed string.
			_name = TextResLang.get(GameConfig.TextResGroupEnum.Attribute, 10);
		} else if (payType == "OnPayedItemmallEgg2004") {
			_productIdentifier = "threekingdom.offline.itmmallegg2004";
			_coins = 0.1f;
			_name = "itmmallegg2004";
		} else if (payType == "OnPayedItemmallEggCount2004") {
			_productIdentifier = "threekingdom.offline.itmmalleggcount2004.2coins";
			_coins = 2;
			_name = "itmmalleggcount2004";
		} else if (payType == "OnPayedReviveItem") {
			_productIdentifier = "threekingdom.offline.reviveitem";
			_coins = 2;
			_name = "reviveItem";
		} else if (payType == "OnPayedGift1") {
			_productIdentifier = "threekingdom.offline.gift1";
			_coins = 0.1f;
			_name = "gift1";
		} else if (payType == "OnPayedGift2") {
			_productIdentifier = "threekingdom.offline.gift2";
			_coins = 20;
			_name = "gift2";
		}

		this.productIdentifier = _productIdentifier;
		this.productPrice = _coins;
		this.Caller = "NGSTeamObject";
		this.Class = payType;

		// Test path: calls the handler matching payType with "1" and returns; payType values not
		// listed here do nothing.
		if (testMode && freePayment) {
			if (payType == "OnPayed2Coins") {
				OnPayed2Coins("1");
			} else if (payType == "OnPayedVIP") {
				OnPayedVIP("1");
			} else if (payType == "OnPayedVIPInPlaying") {
				OnPayedVIPInPlaying("1");
			} else if (payType == "OnPayedVIPInWinning") {
				OnPayedVIPInWinning("1");
			} else if (payType == "OnPayedBingFu") {
				OnPayedBingFu("1");
			} else if (payType == "OnPayedItemmallEggCount2004") {
				OnPayedItemmallEggCount2004("1");
			} else if (payType == "OnPayedReviveItem") {
				OnPayedReviveItem("1");
			} else if (payType == "OnPayedGift1") {
				OnPayedGift1("1");
			} else if (payType == "OnPayedGift2") {
				OnPayedGift2("1");
			}
			return;
		}

		if (_enableItemmallPay) {
			if (_itemmallPay.canPurchase()) {
				_itemmallPurchaseDetail._gameObjectName = this.Caller;
				_itemmallPurchaseDetail._functionName = this.Class;
				_itemmallPurchaseDetail._productIdentifier = _productIdentifier;
				_itemmallPay._itemmallPurchaseDetail = _itemmallPurchaseDetail;
				_itemmallPay.purchase();
			} else {
				SendMessage(this.Class, "0", SendMessageOptions.RequireReceiver);
			}
		} else {
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass jc = new AndroidJavaClass("com.xinyinhe.demo2.Demo")) {
					if (jc != null) {
						int randomValue = UnityEngine.Random.Range(0, 1000000);
						string randomString = APPID + DateTime.Now.ToString("yyyyMMddHHmmssffff") + string.Format("{0:000000}", randomValue);
						
						int cost = (int)(_coins * 100.00f);
						
						StringBuilder payReqData = new StringBuilder();
						payReqData.Append(_productIdentifier);
						payReqData.Append(",");
						payReqData.Append(_name);
						payReqData.Append(",");
						payReqData.Append(randomString);
						payReqData.Append(",");
						payReqData.Append(SMID);
						payReqData.Append(",");
						payReqData.Append(cost.ToString());
						payReqData.Append(",");
						payReqData.Append(_productIdentifier);
						payReqData.Append(DateTime.Now.ToString("yyyyMMddHHmmssffff"));
						payReqData.Append(randomValue.ToString());
						payReqData.Append(APPID);
						payReqData.Append(cost.ToString());
						
						jc.CallStatic("payment", Caller, Class, payReqData.ToString(), testMode);
					}
				}
			}
		}
	}

	/// <summary>
	/// Handler for generic item-mall purchases: success grants the stored product through
	/// ItemMallManager, and failure or cancel passes the result code on to callPurchaseFailed.
	/// </summary>
	public void OnPayed(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}

		if (_result == "1") {
			// productIdentifier here is the value stored by the last request, not something
			// carried in the result string.
			_ItemMallManager.GetComponent<ItemMallManager>().callPurchaseSuccessful(productIdentifier);
			reportAnalytics(productIdentifier, productPrice);
		} else if (_result == "0" || _result == "-1") {
			_ItemMallManager.GetComponent<ItemMallManager>().callPurchaseFailed(_result);
		}
	}

	/// <summary>
	/// Handler for purchases made from the sell popup; failure and cancel both show the same
	/// validateOrderProduct message.
	/// </summary>
	public void OnPopUpPayed(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}
		
		if (_result == "1") {
			GUIMainEventHandler.Instance.successPayWithPopupSell(productIdentifier);
			reportAnalytics(productIdentifier, productPrice);
		} else if (_result == "0" || _result == "-1") {
			PopupInfo _popupInfo = PopupInfo.Create(null, "validateOrderProduct", TextResLang.get(GameConfig.TextResGroupEnum.LogMessage, 15), PopupType.MANUAL_CANCEL);
			GUIPopupStateHandler.Instance.addPopup(_popupInfo);
		}
	}

	public void OnPayed2Coins(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}

		// Only success has an effect here; failure and cancel are logged and nothing else happens.
		if (_result == "1") {
			BattleMain.findInstance.Replay();
			reportAnalytics(productIdentifier, productPrice);
		}
	}
	
	public void OnPayedVIP(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
			
			// On cancel, offers the VIP purchase again in a popup handled by this object; choosing
			// BE_VIP in onPopupButtonPressed restarts the VIP payment.
			if (GUIMainEventHandler.Instance != null) {
				PopupInfo _popupInfo = PopupInfo.Create(this, "buyVipTips", TextResLang.get(GameConfig.TextResGroupEnum.Popup, 159), PopupType.MANUAL_CANCEL, PopupButtonType.BE_VIP, PopupButtonType.BE_NORMAL_MAN);
				GUIPopupStateHandler.Instance.addPopup(_popupInfo);
			}
		}

		if (_result == "1") {
            // The VIP gift screen opens only when payVIP returns true and a main GUI exists, but
            // the sale is reported after any successful payment.
            if (OfflineManager.Instance.payVIP())
            {
                if (GUIMainEventHandler.Instance != null)
                {
                    GUIGiftStateHandler _giftStateHandler = GUIStateHandler.attachComponentTo<GUIGiftStateHandler>(gameObject);
                    EnterStateStringParam param = new EnterStateStringParam();
                    param._stringParam = "VIPGift";
                    GUIMainEventHandler.Instance.updateState(_giftStateHandler, param);
                }
            }
			reportAnalytics(productIdentifier, productPrice);
		}
	}
	
	public void OnPayedVIPInPlaying(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}
		
		if (_result == "1") {
			// In battle, BattleMain only applies the VIP change when payVIP returns true.
			if (OfflineManager.Instance.payVIP()) {
			    BattleMain.findInstance.PayedVIP();
            }
			reportAnalytics(productIdentifier, productPrice);
		}
	}
	
	public void OnPayedVIPInWinning(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}
		
		if (_result == "1") {
			if (OfflineManager.Instance.payVIP()) {
			    BattleMain.findInstance.BuyBackVip();
            }
			reportAnalytics(productIdentifier, productPrice);
		}
	}

	public void OnPayedItemmallEgg2004(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}

		if (_result == "1") {
			if (GUIMainEventHandler.Instance != null) {
				// The egg is granted only if the current GUI state is the item mall screen;
				// otherwise the payment still succeeds and is reported without granting anything.
				GUIShangChengStateHandler _shangChengStateHandler = GUIMainEventHandler.Instance.CurStateHandler as GUIShangChengStateHandler;
				if (_shangChengStateHandler != null) {
                    // Both purchase flags are passed as true so the mall grants the 2004 slot as
                    // already paid.
                    _shangChengStateHandler.buyItemmall(_shangChengStateHandler.getItemmallSlotFormItemmallId("2004"), true, true);
				}
			}

			reportAnalytics(productIdentifier, productPrice);
		}
	}
	
	public void OnPayedItemmallEggCount2004(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}
		
		if (_result == "1") {
			if (GUIMainEventHandler.Instance != null) {
				GUIShangChengStateHandler _shangChengStateHandler = GUIMainEventHandler.Instance.CurStateHandler as GUIShangChengStateHandler;
				if (_shangChengStateHandler != null) {
					_shangChengStateHandler.buyItemmallEggCount(_shangChengStateHandler.getItemmallSlotFormItemmallId("2004"), true, true);
				}
			}
			
			reportAnalytics(productIdentifier, productPrice);
		}
	}
	
	public void OnPayedBingFu(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}
		
		if (_result == "1") {
			// Refills battle energy to its maximum and saves before showing the confirmation
			// popup.
			Inventory _inventory = Inventory.mainInstance;
			_inventory.battleEnergy = _inventory.BattleEnergyMax;
			_inventory.saveGame();
			
			PopupInfo _popupInfo = PopupInfo.Create(null, "ok", TextResLang.get(GameConfig.TextResGroupEnum.Popup, 52), PopupType.MANUAL_CANCEL);
			GUIPopupStateHandler.Instance.addPopup(_popupInfo);
			
			reportAnalytics(productIdentifier, productPrice);
		}
	}

	public void OnPayedReviveItem(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}
		
		if (_result == "1") {
			Inventory _inventory = Inventory.mainInstance;
			// Adds one item 4002 and saves; the popup then formats the item's localised name and
			// the count 1 into its message.
			OfflineManager.Instance.addItemCharSupporter("item", 4002, 0, 1);
			_inventory.saveGame();
			
			InvItemInfo _invItemInfo = Inventory.mainInstance.invItemInfoRes.getItemInfo(4002);

			PopupInfo _popupInfo = PopupInfo.Create(null, "ok", string.Format(TextResLang.get(GameConfig.TextResGroupEnum.Popup, 51), TextResLang.get(GameConfig.TextResGroupEnum.Item, _invItemInfo.itemNameId), 1), PopupType.MANUAL_CANCEL);
			GUIPopupStateHandler.Instance.addPopup(_popupInfo);
			
			reportAnalytics(productIdentifier, productPrice);
		}
	}

	public void OnPayedGift1(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}
		
		if (_result == "1") {
			Inventory _inventory = Inventory.mainInstance;
			// Grants 10 gold coins and 5000 cash, then saves so the reward is kept even if the
			// game closes.
			_inventory.addQuantityResource(Inventory.QuantityResourceEnum.GOLDCOIN, 10);
			_inventory.addQuantityResource(Inventory.QuantityResourceEnum.CASH, 5000);
			_inventory.saveGame();

			PopupInfo _popupInfo = PopupInfo.Create(null, "ok", TextResLang.get(GameConfig.TextResGroupEnum.Popup, 161), PopupType.MANUAL_CANCEL);
			GUIPopupStateHandler.Instance.addPopup(_popupInfo);
			
			reportAnalytics(productIdentifier, productPrice);
		}
	}

	public void OnPayedGift2(string _result) {
		if (_result == "1") {
			Debug.Log("success");
		} else if (_result == "0") {
			Debug.Log("fail");
		} else if (_result == "-1") {
			Debug.Log("cancel");
		}
		
		if (_result == "1") {
			Inventory _inventory = Inventory.mainInstance;
			_inventory.addQuantityResource(Inventory.QuantityResourceEnum.GOLDCOIN, 350);
			OfflineManager.Instance.addItemCharSupporter("char", 1005, 3, 1);
			// Sets the first entry of bitFlagArray to 1 along with the rewards, and saves them
			// together.
			Inventory.mainInstance.bitFlagArray[0] = 1;
			_inventory.saveGame();
			
			PopupInfo _popupInfo = PopupInfo.Create(null, "ok", TextResLang.get(GameConfig.TextResGroupEnum.Popup, 161), PopupType.MANUAL_CANCEL);
			GUIPopupStateHandler.Instance.addPopup(_popupInfo);
			
			reportAnalytics(productIdentifier, productPrice);
		}
	}

	public void jarCallBack(string _result) {
		Debug.Log(_result);
	}

	/// <summary>
	/// Reacts only to the BE_VIP button of the buyVipTips popup and always returns true.
	/// </summary>
	public bool onPopupButtonPressed(string popupId, PopupButtonType buttonType) {
		if (popupId == "buyVipTips") {
			if (buttonType == PopupButtonType.BE_VIP) {
				CallPaymentWithType("OnPayedVIP");
			}
		}
		
		return true;
	}

	/// <summary>
	/// Reports a sale to Umeng only when GameConfig.ENABLE_UMENG is set and an identifier was
	/// stored; empty identifiers report nothing.
	/// </summary>
	private void reportAnalytics(string productIdentifier, float productPrice) {
		if (!GameConfig.ENABLE_UMENG) {
			return;
		}

		if (string.IsNullOrEmpty(productIdentifier)) {
			return;
		}

		// Splits into at most five parts, so with more dots the last part keeps the rest;
		// "threekingdom.offline.vip1.6coins" gives four parts, item name "vip1" and count
		// "6coins".
		string[] productIdParts = productIdentifier.Split(dotSeperator, 5);
		if (productIdParts.Length >= 4) {
			string itemName = productIdParts[productIdParts.Length - 2];
			string itemCount = productIdParts[productIdParts.Length - 1];
			
			int itemCountInt;
			// A count like "goldcoin100" strips the eight-letter prefix and reports 100 coins; if
			// the rest does not parse, the coins and fallback branches are tried instead.
			if (itemCount.StartsWith("goldcoin") && int.TryParse(itemCount.Substring(8), out itemCountInt)) {
				Umeng.GA.Pay(productPrice, Umeng.GA.PaySource.Source9, itemCountInt);
			} else if (itemCount.EndsWith("coins")) {
				string productName;
				// Joins name and count with a dash only when their lengths add up to less than 20;
				// "vip1" and "6coins" give 10, so "vip1-6coins" is reported.
				if ((itemName.Length + itemCount.Length) >= 20) {
					productName = itemName;
				} else {
					productName = itemName + "-" + itemCount;
				}

				Umeng.GA.Pay(productPrice, Umeng.GA.PaySource.Source9, productName, 1, productPrice);
			} else {
				Umeng.GA.Pay(productPrice, Umeng.GA.PaySource.Source9, productIdentifier, 1, productPrice);						
			}
		} else {
			// Identifiers with fewer than four parts, such as "threekingdom.offline.reviveitem",
			// are reported in full.
			Umeng.GA.Pay(productPrice, Umeng.GA.PaySource.Source9, productIdentifier, 1, productPrice);
		}
	}

	#region ItemmallPayStateListener implementation

	public void purchaseSuccessful(ItemmallPurchaseDetail itemmallPurchaseDetail) {
		sendPurchaseResultMessage("1");
	}

	public void purchaseCancelled() {
		sendPurchaseResultMessage("-1");
	}

	public void purchaseFailed(string error) {
		sendPurchaseResultMessage("0");
	}

	/// <summary>
	/// Sends the result code to the method named when the purchase began, so the same OnPayed...
	/// handler serves both the direct and the listener paths.
	/// </summary>
	private void sendPurchaseResultMessage(string result) {
		if (_itemmallPurchaseDetail != null) {
			SendMessage(_itemmallPurchaseDetail._functionName, result, SendMessageOptions.RequireReceiver);
		}
	}

	#endregion

	public enum PaymentType {
		PAY_REPLAY = 0,
		PAY_VIP = 1,
	}
}
