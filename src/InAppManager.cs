/*
 * Bridges in-app purchases to a native Android billing object and keeps one persistent instance,
 * which other code reaches through getInstance. Purchase calls show the shared MessageBox wait
 * dialog. onTransactionComplete hides that dialog, parses the reply and raises
 * OnTransactionComplete. On other platforms the queries return false or an empty string, and a buy
 * request reports success at once.
 */
using UnityEngine;
using System;

public class InAppManager : MonoBehaviour {
	public enum TransactionStatus {
		Success,
		Failed,
		Restored,
		NotReady,
		Canceled
	}
	
	public string _AndroidInAppKey;
	
	public event Action<string, TransactionStatus> OnTransactionComplete;
	public event Action OnInAppDetailsFetched;
	
	private static InAppManager mInstance = null;
	private static AndroidJavaObject mPlugin;
	
	public static InAppManager getInstance() {
		return mInstance;
	}
	
	/// <summary>
	/// Keeps the first instance and destroys any later copies, so getInstance returns null until
	/// this has run. The fixed object name lets a message sent by object name reach it.
	/// </summary>
	void Start() {
		if (mInstance == null) {
			gameObject.name = "InAppManager";
			mInstance = this;
			DontDestroyOnLoad(gameObject);
			
			if (Application.platform == RuntimePlatform.Android) {
				mPlugin = new AndroidJavaObject("com.quarilia.framework.InAppBillingV3", _AndroidInAppKey);
			}
		} else {
			Destroy(gameObject);
		}
	}
	
	void OnDestroy() {
		if (Application.platform == RuntimePlatform.Android) {
			mPlugin.Call("onDestroy");
		}
	}
	
	public void init() {
		if (Application.platform == RuntimePlatform.Android) {
			mPlugin.Call("init");
		}
	}
	
	/// <summary>
	/// Expects "productId;status", so "coins;canceled" gives ("coins", Canceled), and an
	/// unrecognised status stays Failed. The wait dialog is hidden even when nobody is subscribed.
	/// </summary>
	public void onTransactionComplete(string parameters) {
		MessageBox.HideWaitDialog();
		if (OnTransactionComplete == null) {
			return;
		}
		
		string[] parts = parameters.Split(';');
		string productId = parts[0];
		string status = parts[1];
		
		TransactionStatus eStatus = TransactionStatus.Failed;
		switch (status) {
			case "success": eStatus = TransactionStatus.Success; break;
			case "failed": eStatus = TransactionStatus.Failed; break;
			case "restored": eStatus = TransactionStatus.Restored; break;
			case "notready": eStatus = TransactionStatus.NotReady; break;
			case "canceled": eStatus = TransactionStatus.Canceled; break;
			
		}
		OnTransactionComplete(productId, eStatus);
	}
	
	public void onInAppDetailsFetched(string parameters) {
		if (OnInAppDetailsFetched != null) {
			OnInAppDetailsFetched();
		}
	}
	
	public void addInAppProductId(string productId, bool unique) {
		if (Application.platform == RuntimePlatform.Android) {
			mPlugin.Call("addInAppProductId", productId, unique);
		}
	}
	
	public bool hasProductsInfo() {
		if (Application.platform == RuntimePlatform.Android) {
			return mPlugin.Call<bool>("hasProductsInfo");
		}
		return false;
	}
	
	public void fetchProductsInfo() {
		if (Application.platform == RuntimePlatform.Android) {
			mPlugin.Call("fetchProductsInfo");
		}
	}
	
	public string getProductPrice(string productId) {
		if (Application.platform == RuntimePlatform.Android) {
			return mPlugin.Call<string>("getProductPrice", productId);
		}
		return String.Empty;
	}
	
	/// <summary>
	/// Off Android this calls onTransactionComplete with "productId;success", so the purchase flow
	/// finishes without a store.
	/// </summary>
	public void addInappBuyRequest(string productId) {
		MessageBox.ShowWaitDialog();
		if (Application.platform == RuntimePlatform.Android) {
			mPlugin.Call("addInappBuyRequest", productId);
		} else {
			onTransactionComplete(productId + ";success");
		}
	}

	public void restoreTransactions() {
	}
}
