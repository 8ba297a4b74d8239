/*
 * Runs the store screen: it translates three labels, ties three purchase buttons to product ids,
 * and shows each product's count and price from ProductsManager. The buttons are filled once at
 * Start and again whenever prices arrive, and the price handler is unsubscribed in OnDestroy.
 * Leaving the screen raises OnStoreExit.
 */
using UnityEngine;

public class StoreController : MenuController {

	public tk2dTextMesh _removeAdsLabel;
	public tk2dTextMesh _info1Label;
	public tk2dTextMesh _info2Label;

	public tk2dUIItem _inappBtn1;
	public tk2dUIItem _inappBtn2;
	public tk2dUIItem _inappBtn3;
	
	public System.Action OnStoreExit;

	// Use this for initialization
	void Start () {
		base.Start();
		
		LanguageManager languageManager = LanguageManager.getInstance();

		// Each label's starting text is used as the lookup key and replaced by its translation.
		_removeAdsLabel.text = languageManager.getText(_removeAdsLabel.text);
		_info1Label.text = languageManager.getText(_info1Label.text);
		_info2Label.text = languageManager.getText(_info2Label.text);
		
		_removeAdsLabel.Commit();
		_info1Label.Commit();
		_info2Label.Commit();
		
		_inappBtn1.OnClickUIItem += pressedInapp;
		_inappBtn2.OnClickUIItem += pressedInapp;
		_inappBtn3.OnClickUIItem += pressedInapp;
		
		updateButtons();
		
		ProductsManager productsManager = ProductsManager.getInstance();
		productsManager.refreshInappPrices();
		productsManager.OnPricesFetched += updateButtons;
	}
	
	protected override void OnDestroy() {
		ProductsManager.getInstance().OnPricesFetched -= updateButtons;
		base.OnDestroy ();
	}
	
	private void updateButtons() {
		updateButton(_inappBtn1.GetComponent<InappButton>(), ProductsManager.TimePack_1);
		updateButton(_inappBtn2.GetComponent<InappButton>(), ProductsManager.TimePack_2);
		updateButton(_inappBtn3.GetComponent<InappButton>(), ProductsManager.TimePack_3);
	}
	
	private void updateButton(InappButton btn, string itemId) {
		// The button's object name carries the product id, which pressedInapp reads back to know
		// what to buy.
		btn.gameObject.name = itemId;
		ProductsManager productsManager = ProductsManager.getInstance();
		btn.setCount(productsManager.getProductCount(itemId));
		btn.setPrice(productsManager.getProductPrice(itemId));
	}
	
	private void pressedInapp(tk2dUIItem item) {
		// Without a connection the press does nothing.
		if(Utils.CheckInternet()) {
			ProductsManager.getInstance().buyProduct(item.gameObject.name);
		}
	}

	protected override void onLeaving ()
	{
		if(OnStoreExit != null)
			OnStoreExit();
	}
}
