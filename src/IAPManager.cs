/*
 * Sets up Unity IAP with one non-consumable product, buys it, restores it on iOS, and stores a
 * completed purchase as _PURCHASE_SUCCESS_ = 1 in PlayerPrefs, which AdsManager reads to stop ads.
 * InitIAP starts initialization, which runs asynchronously, and Unity IAP later calls
 * OnInitialized or OnInitializeFailed on this IStoreListener. Buy and restore calls do anything
 * only after OnInitialized has stored the controller and extension provider. Before that they log
 * or return. Because those fields are static, every instance shares the same store state.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPManager : LMMonoSignleton<IAPManager>, IStoreListener
{
	#region Public Menber
	public delegate void OnRestoreEvent(bool bFinish);

	/// <summary>
	/// Static, so it outlives any one instance. InitIAP resets it to null, so handlers must
	/// subscribe after InitIAP. It receives the iOS restore result, or false on other platforms.
	/// </summary>
	public static OnRestoreEvent onRestoreEvent;
	public static string kProductIDNonConsumable = "com.calritia.cn.sudoku.io.removeads";
	#endregion

	#region Private Menber
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	private static Action<bool> dh;
	#endregion

	#region Unity Function
	#endregion

	#region Public Function
	public void InitIAP()
	{
		onRestoreEvent = null;


		// Skips setup once an earlier OnInitialized has supplied a controller.
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}


	/// <summary>
	/// Is Initialized.
	/// </summary>
	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	#endregion

	#region Private Function
	private void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey("MYKEYISSETHERE");
		// Registers the one product as NonConsumable, so the store treats it as owned and
		// restorable once bought. The result arrives later through OnInitialized or
		// OnInitializeFailed.
		builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
		UnityPurchasing.Initialize(this, builder);
	}

	private void BuyWithProductID(string strProductId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(strProductId);
			// A purchase starts only for a product the store returned and marked
			// availableToPurchase. The outcome arrives later in ProcessPurchase or
			// OnPurchaseFailed, not as a return value.
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}
	#endregion

	#region Event Function
	#region 购买事件
	/// <summary>
	/// Buy Consumable.
	/// </summary>
	public void BuyConsumable(string strProductID)
	{
		// The catalog built in InitializePurchasing holds only kProductIDNonConsumable, so any
		// other ID takes the not-found branch and just logs.
		BuyWithProductID(strProductID);
	}

	/// <summary>
	/// Buys the non consumable.
	/// </summary>
	public void BuyNonConsumable()
	{
		BuyWithProductID(kProductIDNonConsumable);
	}

	/// <summary>
	/// Restore Event
	/// </summary>
	public void RestorePurchases()
	{
		// Returns without raising onRestoreEvent when not initialized, so listeners get no answer
		// in that case.
		if (!IsInitialized())
		{
			return;
		}
		// Restoring runs only on iOS, through IAppleExtensions. Restored purchases are delivered
		// through ProcessPurchase, while this lambda only reports whether the restore request
		// succeeded.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

			apple.RestoreTransactions((bool result) => {
				Debug.Log("RestorePurchases continuing: " + result +". If no further messages, no purchases available to restore.");
				if (onRestoreEvent != null)
				{
					onRestoreEvent(result);
				}
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			// Other platforms report false immediately, within this call.
			if (onRestoreEvent != null)
			{
				onRestoreEvent(false);
			}
		}
	}
	#endregion


	#region 状态事件
	/// <summary>
	/// 初始化失败
	/// </summary>
	/// <param name="error">Error.</param>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed : " + error);
	}

	/// <summary>
	/// 初始化完成
	/// </summary>
	/// <param name="controller">Controller.</param>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

		// Logs the availability and enabled state of the non-consumable product for diagnostics
		// only. It changes no state.
		Product[] productArray = m_StoreController.products.all;
		for(int i = 0, length = productArray.Length; i < length; ++i)
		{
			// Skips null entries and entries without a definition before definition.id is read.
			if (productArray[i] == null || (productArray[i] != null && productArray[i].definition == null))
			{
				continue;
			}
			if (productArray[i].definition.id.Equals(kProductIDNonConsumable))
			{
				Debug.Log(string.Empty + productArray [i].availableToPurchase + "|" + productArray[i].definition.enabled);
			}
		}
	}
	/// <summary>
	/// 处理购买
	/// </summary>
	/// <returns>The purchase.</returns>
	/// <param name="args">Arguments.</param>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// Ordinal, case-sensitive match against the single product ID. A match sets the ad-removal
		// flag to 1.
		if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerPrefs.SetInt("_PURCHASE_SUCCESS_", 1);
		}
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Complete is returned for recognized and unrecognized products alike, telling Unity IAP
		// the transaction is finished.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// Only logs. The _PURCHASE_SUCCESS_ flag keeps whatever value it had.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
	#endregion
	#endregion
}
