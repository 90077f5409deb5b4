/*
 * Wraps Unity IAP for the game. Init builds a product catalogue from PurchaserData entries and
 * starts store initialization. The outcome arrives through the IStoreListener callbacks
 * OnInitialized or OnInitializeFailed and is tracked in CurrentState and the static controller
 * fields. A purchase runs as BuyProductID storing one success/failure callback pair on the
 * singleton, after which ProcessPurchase or OnPurchaseFailed invokes and clears that pair.
 * Products with receipts are held by transaction ID in PendingProduct until ConfirmPendingPurchase
 * or the NonConsumable handling removes them, and store prices are cached at initialization for
 * GetStorePrice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

//=============================================================================
//	課金管理クラス
//=============================================================================
public class PurchaserManager : Singleton<PurchaserManager>, IStoreListener
{
    /// <summary>
    /// Returned by BuyProductID and RestorePurchases. None means the request was handed to the
    /// store and the real outcome comes later through callbacks; the other values report why the
    /// request was refused or failed on the spot.
    /// </summary>
    public enum BuyFailureResult
    {
        None = 0,                   //	なし
        NonInit,                    //	初期化が完了していない
        Initializing,               //	初期化中
        UnknownItem,                //	不明な商品
        NonReceiveMessage,          //	購入が完了しても通知する関数が無い
        NonNetwork,                 //	ネットワーク未接続
        NonSupport,					//	未サポート
        CannotMakePayments,			//	課金不可
        Unknown,                    //	不明
    }
    /// <summary>
    /// Initialization progress: InitializePurchasing moves NonInit to Initializing, then the store
    /// callbacks set Suceess or Failure, and SetRestart returns it to NonInit.
    /// </summary>
    private enum State
    {
        NonInit = 0,                //	初期化前
        Initializing,               //	初期化中
        Suceess,                    //	初期化成功
        Failure                     //	初期化失敗
    }

    public delegate void OnCallbackSuccessEvent( Product product );
    public delegate void OnCallbackFailureEvent( Product product , PurchaseFailureReason failureReason );
    public delegate void OnCallbackRestoreEvent( Product[] product );

    /// <summary>
    /// A single slot for the purchase in flight. BuyProductID sets both; ProcessPurchase,
    /// OnPurchaseFailed and the BuyProductID exception path clear them. A second BuyProductID
    /// before the first finishes replaces the first caller's callbacks.
    /// </summary>
    private OnCallbackSuccessEvent CallbackSuccessFunction;
    private OnCallbackFailureEvent CallbackFailureFunction;

    /// <summary>
    /// These are static, so every PurchaserManager object shares them. Both being non-null is what
    /// IsInitializeSuccess treats as a successful initialization.
    /// </summary>
    private static IStoreController         StoreController;
    private static IExtensionProvider       StoreExtensionProvider;

    /// <summary>
    /// Holds receipt-holding products that are not yet finished, keyed by transaction ID; it is
    /// changed only through UpdatePendingProduct and the Clear in InitializePurchasing.
    /// </summary>
    Dictionary<string, Product>				PendingProduct	= new Dictionary<string, Product>();
    /// <summary>
    /// Maps storeSpecificId to price, filled in OnInitialized with localizedPrice truncated to int,
    /// so 1.99 becomes 1.
    /// </summary>
    Dictionary<string, int>					StorePrice		= new Dictionary<string, int>();

    State                                   CurrentState;

    //=========================================================================
    //	GooglePlay用ライセンスキー
    //=========================================================================
    private const string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    /// <summary>
    /// Forgets the store so the next Init runs a full initialization again. Clearing StorePrice
    /// matters because OnInitialized uses Dictionary.Add, which throws when a storeSpecificId is
    /// already present. PendingProduct is left as is here; InitializePurchasing clears it when it
    /// starts.
    /// </summary>
    public void SetRestart()
    {
        StoreController = null;
        StoreExtensionProvider = null;
        CurrentState = State.NonInit;
        StorePrice.Clear();
    }

    //=========================================================================
    //	初期化
    //=========================================================================
    public void Init( List<PurchaserData> purchaserDataList )
    {
        // Init does nothing once a controller is stored. While initialization is still running the
        // controller is null, so a second call goes on into InitializePurchasing.
        if ( StoreController == null )
        {
            InitializePurchasing( purchaserDataList );
        }
    }
    private void InitializePurchasing( List<PurchaserData> purchaserDatas )
    {
        if ( IsInitializeSuccess() )
        {
            return;             //	初期化済みです
        }

        // Without network, initialization fails at once with AppNotKnown. That sets CurrentState
        // to Failure, so IsInitializeEnd reports true and BuyProductID returns NonInit.
        if ( !IsNetworkConnection() )
        {
            Debug.Log( "IsNetworkConnection is False" );
            OnInitializeFailed( InitializationFailureReason.AppNotKnown );
            return;
        }

        // An empty list is only logged; initialization still proceeds with no products.
        if( purchaserDatas.Count <= 0 )
        {
            Debug.LogError( "Error: Not Premium ProductID Data." );
        }

        Debug.Log( "InitializePurchasing() Start" );

        // Set before UnityPurchasing.Initialize so that a BuyProductID call made in the meantime
        // answers Initializing.
        CurrentState = State.Initializing;
        PendingProduct.Clear();

        StandardPurchasingModule module = StandardPurchasingModule.Instance( AndroidStore.GooglePlay );
        module.useMockBillingSystem = false;
        module.useFakeStoreAlways = false;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

        // Each entry becomes one NonConsumable product registered under its ID. PlatformID 2 maps
        // ProductID to the Google Play store ID and 1 maps it to the Apple App Store ID. Any other
        // value leaves the IDs empty, yet the product is still added.
        for ( int counter = 0; counter < purchaserDatas.Count; counter++ )
        {
            IDs ids = new IDs();
            if ( purchaserDatas[ counter ].PlatformID == 2 )
            {
                ids.Add( purchaserDatas[ counter ].ProductID , GooglePlay.Name );
            }
            else if ( purchaserDatas[ counter ].PlatformID == 1 )
            {
                ids.Add( purchaserDatas[ counter ].ProductID , AppleAppStore.Name );
            }
            else
            {
                Debug.LogWarning( "Warning : Platfrm Unknown." );
            }

            builder.AddProduct( purchaserDatas[ counter ].ID , ProductType.NonConsumable , ids );
        }

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey( GooglePlayPublicKey );

        // This call is asynchronous: the result comes back through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize( this , builder );
    }
    //=========================================================================
    //	初期化が済んでいるか調べる
    //=========================================================================
    public bool IsInitializeEnd()
    {
        // True once initialization has finished either way, meaning controller and extensions are
        // stored or CurrentState is Failure. Use IsInitializeSuccess to tell the two apart.
        return ( ( StoreController != null ) && ( StoreExtensionProvider != null ) ) || ( CurrentState == State.Failure );
    }

    //=========================================================================
    //	初期化成功しているか調べる
    //=========================================================================
    public bool IsInitializeSuccess()
    {
        return ( ( StoreController != null ) && ( StoreExtensionProvider != null ) );
    }

    //=========================================================================
    //	課金処理
    //=========================================================================
    public BuyFailureResult BuyProductID( string id , OnCallbackSuccessEvent callbackSuccess , OnCallbackFailureEvent callbackFailure )
    {
        return BuyProductID( id , null , callbackSuccess , callbackFailure );
    }
    public BuyFailureResult BuyProductID( string id , string developerPayload , OnCallbackSuccessEvent callbackSuccess , OnCallbackFailureEvent callbackFailure )
    {
        // Both callbacks are required because ProcessPurchase and OnPurchaseFailed report the
        // outcome only through them.
        if ( ( callbackSuccess == null ) || ( callbackFailure == null ) )
        {
            Debug.LogError( "BuyProductID : FAIL. NO Callback Function." );
            return BuyFailureResult.NonReceiveMessage;
        }

        Debug.Log( "BuyProductID() Start" );

        try
        {
            if ( !IsInitializeSuccess() )
            {
                // NonInit and Failure both report NonInit, Initializing reports Initializing, and
                // any other state leaves Unknown.
                BuyFailureResult result = BuyFailureResult.Unknown;

                if ( CurrentState == State.NonInit )
                {
                    result = BuyFailureResult.NonInit;
                }
                else if ( CurrentState == State.Failure )
                {
                    result = BuyFailureResult.NonInit;
                }
                else if ( CurrentState == State.Initializing )
                {
                    result = BuyFailureResult.Initializing;
                }
                return result;
            }

            // The id is the product ID given to builder.AddProduct in InitializePurchasing, that
            // is PurchaserData.ID, not the store-specific ID.
            Product product = StoreController.products.WithID( id );

            if ( ( product == null ) || ( !product.availableToPurchase ) )
            {
                return BuyFailureResult.UnknownItem;
            }
            if ( !IsNetworkConnection() )
            {
                return BuyFailureResult.NonNetwork;
            }
            if ( !IsCanMakePayments() )
            {
                return BuyFailureResult.CannotMakePayments;
            }

            // Callbacks are stored only after every check has passed, so a refused request leaves
            // any earlier pair in place.
            Singleton<PurchaserManager>.Instance.CallbackSuccessFunction = callbackSuccess;
            Singleton<PurchaserManager>.Instance.CallbackFailureFunction = callbackFailure;

            // Starts the store flow and returns at once; the result arrives later in
            // ProcessPurchase or OnPurchaseFailed.
            StoreController.InitiatePurchase( product, developerPayload );

            return BuyFailureResult.None;
        }
        catch ( Exception e )
        {
            Debug.LogError( "BuyProductID: FAIL. Exception during purchase. " + e );

            // Cleared so that a later ProcessPurchase does not report to this failed request's
            // callbacks.
            Singleton<PurchaserManager>.Instance.CallbackSuccessFunction = null;
            Singleton<PurchaserManager>.Instance.CallbackFailureFunction = null;
            return BuyFailureResult.Unknown;
        }
    }

    //=========================================================================
    //	購入待ちアイテムリスト取得
    //=========================================================================
    public Product[] GetPendingProducts()
    {
        // Returns null, not an empty array, both before initialization and when nothing is
        // pending, so callers must check for null.
        if ( !IsInitializeSuccess() )
        {
            return null;
        }
        if ( PendingProduct.Values.Count <= 0 )
        {
            return null;
        }

        Debug.Log( "GetPendingProducts() Start" );

        // Copies the values into a new array, so callers can iterate it while PendingProduct
        // changes, for example through ConfirmPendingPurchase.
        Product[] result = new Product[PendingProduct.Values.Count];
        PendingProduct.Values.CopyTo( result , 0 );
        return result;
    }

    //=========================================================================
    //	購入待ちアイテムがあるか調べる
    //=========================================================================
    public bool ExistPendingProducts()
    {
        return ( PendingProduct.Values.Count > 0 ) && IsInitializeSuccess();
    }

    //=========================================================================
    //	商品情報取得
    //=========================================================================
    public Product GetProduct( string id )
    {
        if ( !IsInitializeSuccess() )
        {
            return null;
        }
        // Returns null when the store has no product with this ID, as well as before
        // initialization.
        return  StoreController.products.WithID( id );
    }

    //=========================================================================
    //	全商品情報取得
    //=========================================================================
    public Product[] GetProducts()
    {
        if ( !IsInitializeSuccess() )
        {
            return null;
        }
        return StoreController.products.all;
    }

    //=========================================================================
    //	レシートの復元
    //=========================================================================
    public BuyFailureResult RestorePurchases( OnCallbackRestoreEvent callbackRestore )
    {
        // Restore runs only on iPhone and macOS players. Elsewhere NonSupport is returned before
        // initialization or network are checked.
        if ( ( Application.platform != RuntimePlatform.IPhonePlayer ) &&
            ( Application.platform != RuntimePlatform.OSXPlayer ) )
        {
            Debug.Log( "RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform );
            return BuyFailureResult.NonSupport;
        }

        if ( !IsInitializeSuccess() )
        {
            Debug.Log( "RestorePurchases FAIL. Not initialized." );
            return BuyFailureResult.NonInit;
        }

        if ( !IsNetworkConnection() )
        {
            return BuyFailureResult.NonNetwork;
        }
        Debug.Log( "RestorePurchases started ..." );

        IAppleExtensions apple = StoreExtensionProvider.GetExtension<IAppleExtensions>();
        // The lambda runs when the store reports that the restore finished, with result as its
        // success flag. It builds its answer from PendingProduct, not from the restore result.
        apple.RestoreTransactions( ( result ) =>
        {
            Debug.Log( "RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore." );

            Product[] products = GetPendingProducts();
            if ( products == null )
            {
                if ( callbackRestore != null )
                {
                    // Passes null, not an empty array, when nothing is pending.
                    callbackRestore( null );
                }
            }
            else
            {
                List<Product> consumableProduct = new List<Product>();
                consumableProduct.Clear();

                // Keeps only pending products that have a receipt and are NonConsumable. If none
                // match, the callback gets an empty array rather than null.
                for ( int counter = 0 , productMax = products.Length; counter < productMax; counter++ )
                {
                    Product product = products[counter];
                    if ( product.hasReceipt && ( product.definition.type == ProductType.NonConsumable ) )
                    {
                        consumableProduct.Add( product );
                    }
                }

                if ( callbackRestore != null )
                {
                    callbackRestore.Invoke( consumableProduct.ToArray() );
                }
            }
        } );

        // None only means the restore request was sent; the outcome comes through callbackRestore.
        return BuyFailureResult.None;
    }

    //=========================================================================
    //	ネットワーク接続状態取得
    //=========================================================================
    private static bool IsNetworkConnection()
    {
        return ( Application.internetReachability != NetworkReachability.NotReachable );
    }

    //=========================================================================
    //	ストアの初期化成功
    //=========================================================================
    public void OnInitialized( IStoreController controller , IExtensionProvider extensions )
    {
        Debug.Log( "OnInitialized: PASS" );

        // IsInitializeSuccess checks these two assignments, so from this point purchases and
        // product queries are allowed.
        StoreController			= controller;
        StoreExtensionProvider	= extensions;
        CurrentState			=  State.Suceess;

        //  金額取得
        foreach ( Product product in controller.products.all )
        {
            // Add throws if two products share a storeSpecificId or if the dictionary still holds
            // entries from an earlier initialization; SetRestart clears it.
            StorePrice.Add( product.definition.storeSpecificId , (int)product.metadata.localizedPrice );

            if ( product.hasReceipt )
            {
                Debug.Log( "OnInitialized args : productID = " + product.definition.id
                            + ", transactionID = " + product.transactionID
                            + ", storeSpecificId = " + product.definition.storeSpecificId );

                // Consumable products that already hold a receipt at start-up are put in
                // PendingProduct, so GetPendingProducts lists them for the game to finish.
                if ( product.definition.type == ProductType.Consumable )
                {
                    //  消費アイテムのみ対象とする
                    UpdatePendingProduct( product.transactionID , product , PurchaseProcessingResult.Pending );
                }
            }
        }

        // Registers a listener for Apple deferred purchases that only logs them; nothing else is
        // done with them here.
        IAppleExtensions apple = extensions.GetExtension<IAppleExtensions>();
        apple.RegisterPurchaseDeferredListener( product =>
        {
            Debug.Log( "RegisterPurchaseDeferredListener args : productID = " + product.definition.id
                + ", transactionID = " + product.transactionID
                + ", storeSpecificId = " + product.definition.storeSpecificId );
        } );
    }

    //=========================================================================
    //	ストアの初期化失敗
    //=========================================================================
    public void OnInitializeFailed( InitializationFailureReason error )
    {
        Debug.Log( "OnInitializeFailed InitializationFailureReason:" + error );
        // Also reached from InitializePurchasing when there is no network. The static controller
        // stays null, so Init can be called again.
        CurrentState = State.Failure;
    }

    //=========================================================================
    //	アイテム購入成功
    //=========================================================================
    public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs args )
    {
        string productId = args.purchasedProduct.definition.id;
        Product product  = args.purchasedProduct;

        Debug.Log( "ProcessPurchase args : productID = " + productId
                    + ", transactionID = " + product.transactionID 
                    + ", storeSpecificId = " + product.definition.storeSpecificId );

        // The purchase is recorded as pending first; UpdatePendingProduct ignores it if the
        // product has no receipt.
        UpdatePendingProduct( product.transactionID , product , PurchaseProcessingResult.Pending );

        // No callbacks means no BuyProductID is waiting, for example when the store delivers a
        // purchase outside a buy request.
        if ( ( Singleton<PurchaserManager>.Instance.CallbackSuccessFunction == null ) ||
            ( Singleton<PurchaserManager>.Instance.CallbackFailureFunction == null ) )
        {
            Debug.Log( "ProcessPurchase : FAIL. NO Callback Function." );

            //  課金の復活死の後処理をして レシートを消費
            if ( product.definition.type == ProductType.NonConsumable )
            {
                // For NonConsumable the item is granted here directly through PurchaserUtility,
                // the receipt is passed on for analysis, and the product leaves PendingProduct.
                // Other types stay pending for the game to pick up through GetPendingProducts.
                UpdatePendingProduct( product.transactionID , product , PurchaseProcessingResult.Complete );
                PurchaserUtility.UpdateProduct( product );      //  アイテム付与
                ValidateReceipt( product );                     //  レシートの検証、消費
                Debug.Log( "ProcessPurchase : FAIL. NO Callback Function. Call ValidateReceipt()" );
            }
            // Every return in this method gives Pending, so the store keeps the transaction open
            // until ConfirmPendingPurchase is called for it.
            return PurchaseProcessingResult.Pending;
        }

        //  消費アイテムで未消費だったりするとPurchaserDataがnullになっているのでリターン
        if ( productId == null )
        {
            // Callbacks are cleared without calling either of them, so the buyer gets no report
            // for this purchase.
            Singleton<PurchaserManager>.Instance.CallbackSuccessFunction = null;
            Singleton<PurchaserManager>.Instance.CallbackFailureFunction = null;
            return PurchaseProcessingResult.Pending;
        }

        //  購入が完了したので、報酬アイテムを付与する
        try
        {
            // If the success callback throws, the failure callback is told Unknown instead. An
            // exception from the failure callback itself propagates out of ProcessPurchase.
            Singleton<PurchaserManager>.Instance.CallbackSuccessFunction( product );
        }
        catch ( Exception )
        {
            Singleton<PurchaserManager>.Instance.CallbackFailureFunction( product , PurchaseFailureReason.Unknown );
        }

        // Cleared only after the call, so the next BuyProductID can set its own pair.
        Singleton<PurchaserManager>.Instance.CallbackSuccessFunction = null;
        Singleton<PurchaserManager>.Instance.CallbackFailureFunction = null;

        // NonConsumable purchases leave PendingProduct here, so only other types remain in the
        // list waiting for ConfirmPendingPurchase.
        if ( product.definition.type == ProductType.NonConsumable )
        {
            //  アイテムを付与し終わって初めて、後続の購入処理が可能になる
            UpdatePendingProduct( product.transactionID , product , PurchaseProcessingResult.Complete );
            ValidateReceipt( product );         //  レシートの検証、消費
            Debug.Log( "レシート消費しました：" + product.definition.id );
        }

        //  アイテムを付与し終わって初めて、後続の購入処理が可能になる
        return PurchaseProcessingResult.Pending;
    }

    //=========================================================================
    //	購入完了通知
    //=========================================================================
    public bool ConfirmPendingPurchase( Product product )
    {
        // Returns false without contacting the store when uninitialized or offline. The product
        // then stays in PendingProduct, so the call can be retried.
        if ( !IsInitializeSuccess() )
        {
            return false;
        }

        if( !IsNetworkConnection() )
        {
            return false;
        }

        Debug.Log( "ConfirmPendingPurchase() started ..." );

        StoreController.ConfirmPendingPurchase( product );

        //  購入待ちリストからも削除
        UpdatePendingProduct( product.transactionID , product , PurchaseProcessingResult.Complete );

        return true;
    }

    //=========================================================================
    //	購入待ちリストの更新
    //=========================================================================
    private void UpdatePendingProduct( string transactionId , Product product , PurchaseProcessingResult result )
    {
        // Products without a receipt are ignored, so a Complete call for such a product leaves any
        // earlier entry under its transaction ID.
        if ( !product.hasReceipt )
        {
            return;
        }

        Debug.Log( "UpdatePendingProduct() started ..." );
        // Pending inserts or replaces the entry for this transaction ID, so a transaction
        // delivered twice is held once. Complete removes the entry if present, and other results
        // change nothing.
        if ( result == PurchaseProcessingResult.Pending )
        {
            //  ここに来ると、未消化のアイテムか、現在課金処理中のどちらか
            if ( PendingProduct.ContainsKey( transactionId ) )
            {
                PendingProduct.Remove( transactionId );
            }
            PendingProduct.Add( transactionId , product );
        }
        else if ( result == PurchaseProcessingResult.Complete )
        {
            //  アイテム除去
            if ( PendingProduct.ContainsKey( transactionId ) )
            {
                PendingProduct.Remove( transactionId );
            }
        }
    }

    //=========================================================================
    //	アイテム購入失敗
    //=========================================================================
    public void OnPurchaseFailed( Product product , PurchaseFailureReason failureReason )
    {
        Debug.Log( string.Format( "OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                                    product.definition.storeSpecificId, failureReason ) );

        //	コールバック関数が設定されていた場合
        if ( Singleton<PurchaserManager>.Instance.CallbackFailureFunction != null )
        {
            Singleton<PurchaserManager>.Instance.CallbackFailureFunction( product , failureReason );
        }
        else
        {
            //	消費アイテムを再付与しなければならない
            if ( ( product.definition.type == ProductType.NonConsumable )
                && ( failureReason == PurchaseFailureReason.DuplicateTransaction ) )
            {
                PurchaserUtility.UpdateProduct( product );                  //  アイテム付与
            }
        }

        // Cleared in both branches so the next purchase starts with an empty callback slot.
        Singleton<PurchaserManager>.Instance.CallbackSuccessFunction = null;
        Singleton<PurchaserManager>.Instance.CallbackFailureFunction = null;
    }

    private bool IsCanMakePayments()
    {
        return true;
    }

    /// <summary>
    /// Looks up the price by storeSpecificId. With defaultPrice 120: no entry gives 120, a stored
    /// price of 0 or below gives 120, and a stored 480 gives 480.
    /// </summary>
    public int GetStorePrice( string productID , int defaultPrice )
    {
        int price = defaultPrice;
        if ( StorePrice.ContainsKey( productID ) )
        {
            price = StorePrice[ productID ];
            //	STORE管理の金額が無効の場合
            if ( price <= 0 )
            {
                price = defaultPrice;
            }
        }

        return price;
    }

    #region 仕様書記載の機能ではないもの

    //=========================================================================
    // レシートをユーティリティクラスに渡して解析
    //=========================================================================
    private void ValidateReceipt( Product product )
    {
        string title = null;
        string content = null;

        PurchaserUtility.AnalysisReceipt( product , out title , out content );
    }

    #endregion
}
