/*
 * Static helpers around Unity IAP that share three pieces of static state: the receipt validator,
 * the purchase log list and the result of the last receipt analysis. PurchaserManagerInitialize
 * registers the Google Play entries from master data and builds the validator, so it must run
 * before a receipt is validated. AnalysisReceipt unwraps the store receipt into receipt and
 * signature strings, checks it locally on supported platforms and records log entries. The
 * RunPurchaseAt coroutines send those strings to the server, store the returned user data and then
 * confirm pending purchases. The Restore and Update methods rebuild the user's purchase records
 * against master data and save them.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using MiniJSON;


//==============================================================================
/// <summary>
/// 課金ユーティリティー
/// </summary>
//==============================================================================
public class PurchaserUtility
{
    /// <summary>
    /// Set only in PurchaserManagerInitialize. AnalysisReceipt calls Validate on it on Android with
    /// Google Play and on Apple platforms, so it must be initialized first.
    /// </summary>
    private static CrossPlatformValidator Validator;

    /// <summary>
    /// Filled by AnalysisReceipt and emptied only when initialization runs. GetPurchaseLogList
    /// returns this same list.
    /// </summary>
    private static List< PurchaserLogData > PurchaserLogList = new List< PurchaserLogData >();

    /// <summary>
    /// レシート解析結果
    /// </summary>
    public enum AnalysisReceiptResult
    {
        /// <summary> 成功 </summary>
        Success = 0,
        /// <summary> レシートなし </summary>
        ReceiptNull,
        /// <summary> 無効なレシート </summary>
        InvalidReceipt,
    }
   
    /// <summary>
    /// Reset to Success at the start of every AnalysisReceipt, so it reflects only the most recent
    /// call.
    /// </summary>
    private static AnalysisReceiptResult CurrentAnalysisReceiptResult;

	//--------------------------------------------------------------------------
    /// <summary>
    /// 課金マネージャー初期化
    /// </summary>
	//--------------------------------------------------------------------------
    public static void PurchaserManagerInitialize()
    {
        // Once the manager reports a successful initialization, later calls do nothing. After a
        // failed initialization, the whole setup runs again.
        if ( !Singleton<PurchaserManager>.Instance.IsInitializeSuccess() ) {
            Debug.Log( "PurchaserManagerInitialize() Start" );
            List< PurchaserData > purchaser_data_list = new List< PurchaserData >();
            purchaser_data_list.Clear();
            foreach ( MasterData.RealMoneyShop data in Database<MasterData.RealMoneyShop>.GetAllList().Values )
            {
                // Only Google Play entries are registered, whatever platform the app is running
                // on. The master id is passed as a string alongside the store product id.
                if ( data.PlatformId() == RealMoneyShopDatabase.Platform.GooglePlay ) {
                    PurchaserData purchaser_data = new PurchaserData();
                    purchaser_data.Init( data.Id().ToString(), data.ProductId(), data.PlatformId() );
                    purchaser_data_list.Add( purchaser_data );
                }
            }
            
            // The app identifier is passed to the validator, which compares it with the package or
            // bundle named in each receipt.
            string bundleID = Application.identifier;

            // The tangle data supplies the keys the validator uses to check receipt signatures for
            // each store.
            Validator = new CrossPlatformValidator( GooglePlayTangle.Data (), AppleTangle.Data(), bundleID );

            Singleton<PurchaserManager>.Instance.Init( purchaser_data_list );
            // The log is cleared only here, during a real initialization. Entries from earlier
            // sessions in the same process survive a skipped call.
            PurchaserLogList.Clear();
        }
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// レシート解析
    /// </summary>
	//--------------------------------------------------------------------------
    public static void AnalysisReceipt( Product product, out string receipt, out string signature )
    {
        Debug.Log( "AnalysisReceipt() Start" );

        // Both outputs start empty and the status starts as Success. Every early exit therefore
        // leaves receipt and signature as empty strings.
        CurrentAnalysisReceiptResult = AnalysisReceiptResult.Success;
        signature = string.Empty;
        receipt = string.Empty;

        // A missing product or receipt sets ReceiptNull. An empty receipt string passes this
        // check, skips everything below, and leaves the status at Success.
        if ( ( null == product ) || ( null == product.receipt ) ) {
            CurrentAnalysisReceiptResult = AnalysisReceiptResult.ReceiptNull;
            Debug.Log( "Error  (product == null) || (product.receipt == null)" );
            return;
        }

        Debug.Log( "product receipt = " + product.receipt );

        // Builds a single diagnostic line from the product's definition and metadata. product is
        // known to be non-null here.
        string product_status = "product availableToPurchase = " + product.availableToPurchase + 
            "\nproduct definition enabled = " + product.definition.enabled +
            "\nproduct definition id = " + product.definition.id +
            "\nproduct definition storeSpecificId = " + product.definition.storeSpecificId +
            "\nproduct definition type = " + product.definition.type +
            "\nproduct hasReceipt = " + product.hasReceipt +
            "\nproduct metadata = " + product.metadata;
        // A product without a transaction ID is logged explicitly as null instead of leaving the
        // field blank.
        if ( product.transactionID != null ) {
            product_status += "\nproduct transactionID = " + product.transactionID;
        }
        else {
            product_status += "\nproduct transactionID = null";
        }
        Debug.Log( product_status );


        // The unified IAP receipt is JSON whose "Payload" entry holds the store's own receipt.
        string payload = product.receipt;

        if ( false == string.IsNullOrEmpty( payload ) )
        {
            // First level: the receipt's Payload entry is read into receipt.
            System.Collections.IDictionary dict =  MiniJSON.Json.Deserialize( payload ) as System.Collections.IDictionary;

            JsonUtility.JsonToObject( out receipt, true, dict, "Payload" );

            if ( !string.IsNullOrEmpty( receipt ) )
            {
                // Second level: the payload text is parsed again. Its "json" entry replaces
                // receipt and its "signature" entry fills signature. For example, a payload of
                // {"json":"{...}","signature":"abc"} gives receipt "{...}" and signature "abc".
                System.Collections.IDictionary dict1 =  MiniJSON.Json.Deserialize( receipt ) as System.Collections.IDictionary;
                JsonUtility.JsonToObject( out receipt, true, dict1, "json" );
                JsonUtility.JsonToObject( out signature, true, dict1, "signature" );
            }

            Debug.Log( "receipt = " + receipt );
            Debug.Log( "signature = " + signature );
            Debug.Log( "Application.platform:" + Application.platform.ToString() );

            // Local validation runs only on Android with the Google Play store, or on iPhone,
            // macOS and tvOS. On any other platform the status stays Success and the parsed
            // strings are returned unchecked.
            if ( (RuntimePlatform.Android == Application.platform && AndroidStore.GooglePlay == StandardPurchasingModule.Instance().androidStore)
                || ( RuntimePlatform.IPhonePlayer == Application.platform || RuntimePlatform.OSXPlayer == Application.platform || RuntimePlatform.tvOS == Application.platform ) )
            {
                // On Apple store, receipt contains multiple products.
                try
                {
                    // Local validation is available for GooglePlay and Apple stores
                    IPurchaseReceipt[] result = Validator.Validate(product.receipt);
                    // Validate returns one entry per purchase in the receipt. An Apple receipt can
                    // hold several.
                    Debug.Log("Receipt is valid. Contents: Length = " + result.Length);
                    foreach ( IPurchaseReceipt r in result )
                    {
                        Debug.Log( r.productID );
                        Debug.Log( r.purchaseDate );
                        Debug.Log( r.transactionID );

                        // Only Google Play receipts get the detailed log and the refund check.
                        // Other receipt types go straight to the logging below.
                        GooglePlayReceipt google = r as GooglePlayReceipt;
                        if (null != google)
                        {
                            string statement = string.Empty;
                            if ( !string.IsNullOrEmpty( google.productID ) ) {
                                statement += "google.productID = " + google.productID;
                            }
                            if ( !string.IsNullOrEmpty( google.transactionID ) ) {
                                statement += "  google.transactionID = " + google.transactionID;
                            }
                            if ( !string.IsNullOrEmpty( google.packageName ) ) {
                                statement += "  google.packageName = " + google.packageName;
                            }
                            if ( !string.IsNullOrEmpty( google.purchaseToken ) ) {
                                statement += "  google.purchaseToken = " + google.purchaseToken;
                            }
                            statement += "  google.purchaseDate = " + google.purchaseDate.ToString();
                            statement += "  google.purchaseState = " + google.purchaseState;
                            Debug.Log( statement );

                            // A refunded purchase is skipped entirely: it is added to neither the
                            // log list nor the user's purchase log.
                            if ( GooglePurchaseState.Refunded == google.purchaseState ) {
                                Debug.Log( "GooglePurchaseState.Refunded is Continue!!" );
                                continue;
                            }
                        }

                        PurchaserLogData target_log = new PurchaserLogData();

                        Debug.Log( r.purchaseDate.ToLocalTime() );

                        // The purchase date is converted to local time before it goes into the
                        // log.
                        target_log.Init( r.productID, r.purchaseDate.ToLocalTime() );
                        PurchaserLogList.Add( target_log );

                        // The product id must be a numeric string, which matches the master-data
                        // ids used at initialization. A non-numeric id throws here, and that
                        // exception is not caught by the handler below.
                        int id = int.Parse( product.definition.id );
                        // The check is keyed on the product id. Once a log exists for that id,
                        // later receipts for it add nothing. The new log entry takes its
                        // transaction ID from the product, not from the receipt entry.
                        if ( false == Singleton<UserDataManager>.Instance.IsRegisteredUserPurcahseLog( id ) ) {
                            // 同じトランザクションIDを登録し無いように
                            UserPurchaseLog log = new UserPurchaseLog( id, product.transactionID, r.purchaseDate.ToLocalTime() );
                            Singleton<UserDataManager>.Instance.UpdateUserPurchaseLogList( log );
                        }
                    }
                }
                catch (IAPSecurityException)
                {
                    // Only a validation failure from the security check marks the receipt invalid.
                    // Any strings already parsed are still returned through the outputs.
                    CurrentAnalysisReceiptResult = AnalysisReceiptResult.InvalidReceipt;
                    Debug.Log("Invalid receipt, not unlocking content");
                }
            }
        }
    }

    /// <summary>
    /// Lets a caller clear a failure status after handling it, without running another analysis.
    /// </summary>
    public static void SetAnalysisReceiptResultSuccess()
    {
        CurrentAnalysisReceiptResult = AnalysisReceiptResult.Success;
    }

    public static AnalysisReceiptResult GetAnalysisReceiptResult()
    {
        return CurrentAnalysisReceiptResult;
    }

    /// <summary>
    /// True only when the last analysis ended in Success, including the case of an empty receipt
    /// string or an unsupported platform.
    /// </summary>
    public static bool GetAnalysisReceiptResultSuccess()
    {
        return ( CurrentAnalysisReceiptResult == AnalysisReceiptResult.Success );
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// サーバと通信(Google Play)
    /// </summary>
    /// <param name="product">商品</param>
    /// <param name="products">商品リスト</param>
    //--------------------------------------------------------------------------
    public static IEnumerator RunPurchaseAtGooglePlay( Product product, Product[] products = null )
    {
        string receipt;
        string signature;
        // The analysis status is not consulted here. A null product or receipt still leads to a
        // request with empty strings.
        AnalysisReceipt( product, out receipt, out signature );

        List< PurchaseState > purchaseStates = null;
        {
            // Yマネーを購入APIへの問い合わせ
            MessageShopPurchaseAtGooglePlay msg = new MessageShopPurchaseAtGooglePlay(
                new MessageShopPurchaseAtGooglePlay.MessageSendData(){
                    receipt   = receipt,
                    signature = signature,
                }
            );
            {
                // Connection errors are retried instead of failing the purchase request at once.
                msg.IsRetryWithConnectionError = true;
            }

            // Runs the request on the PurchaserManager's coroutine host and resumes once it has
            // finished.
            yield return Singleton<PurchaserManager>.Instance.StartCoroutine( msg.Send() );

            if ( msg.IsSuccess == false )
            {
                // On failure an error is reported and purchaseStates stays null. Execution still
                // continues to the confirmation below.
                FatalError.ReportBreak( GameErrorCode.PurchasePremiumItemFailed, "Yマネー購入API失敗" );
            }
            else
            {
                // An as-cast, so receiveData is null if the reply has a different type.
                MessageShopPurchaseAtGooglePlay.MessageReceiveData receiveData = msg.ReceiveData as MessageShopPurchaseAtGooglePlay.MessageReceiveData;

                // ユーザーデータを更新します
                Singleton<UserDataManager>.Instance.SetUserData( receiveData.user, msg.ServerTime );
                Singleton<UserDataManager>.Instance.UpdateUserDeliveryItems( receiveData.user_delivery_items );
                Singleton<UserDataManager>.Instance.SetUserPremiumYmoney( receiveData.premium_ymoney );
                // The per-product states returned by the server decide which of the extra products
                // get confirmed below.
                purchaseStates = receiveData.purchase_states;
            }
        }

        // The current product is confirmed whether or not the server call succeeded.
        Singleton<PurchaserManager>.Instance.ConfirmPendingPurchase( product );
        Debug.Log( "AtGooglePlay 購入しました：" + product.definition.id );

        // Only states whose id equals the current product's id are used. For example, with product
        // "3", products ["3","5"] and states for "3" and "5", both Success, only the "3" product
        // is confirmed again and "5" is left pending.
        if ( ( purchaseStates != null ) && ( products != null ) )
        {
            string searcId = product.definition.id;
            foreach ( var state in purchaseStates )
            {
                if ( state.id == searcId )
                {
                    for ( int i = 0; i < products.Length; i++ )
                    {
                        if ( state.id == products[ i ].definition.id ) {
                            // Only the Success and Processed states confirm a product. Any other
                            // state is just logged.
                            if ( ( state.state == (int)PurchaseState.State.Success ) || ( state.state == (int)PurchaseState.State.Processed ) ) {
                                Singleton<PurchaserManager>.Instance.ConfirmPendingPurchase( products[ i ] );
                            }
                            // The log line is written for every matching product, including those
                            // that were not confirmed.
                            Debug.Log( "レシート消費しました：" + products[ i ].definition.id );
                        }
                    }
                }
            }
        }
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// サーバと通信(AppStore)
    /// </summary>
    /// <param name="product">商品</param>
    /// <param name="products">商品リスト</param>
    //--------------------------------------------------------------------------
    public static IEnumerator RunPurchaseAtAppStore( Product product, Product[] products = null )
    {
        string receipt;
        string signature;
        // The App Store path sends only receipt. The parsed signature is not used.
        AnalysisReceipt( product, out receipt, out signature );
        
        List< PurchaseState > purchaseStates = null;
        {
            // Yマネーを購入APIへの問い合わせ
            MessageShopPurchaseAtAppStore msg = new MessageShopPurchaseAtAppStore(
                new MessageShopPurchaseAtAppStore.MessageSendData(){
                    receipt   = receipt,
                }
            );
            
            {
                // Retries on connection errors, as in the Google Play path.
                msg.IsRetryWithConnectionError = true;
            }
            
            yield return Singleton<PurchaserManager>.Instance.StartCoroutine( msg.Send() );
            
            if ( msg.IsSuccess == false )
            {
                // Reports the error and falls through to the confirmation, leaving purchaseStates
                // null.
                FatalError.ReportBreak( GameErrorCode.PurchasePremiumItemFailed, "Yマネー購入API失敗" );
            }
            else
            {
                // An as-cast, so receiveData is null if the reply has a different type.
                MessageShopPurchaseAtAppStore.MessageReceiveData receiveData = msg.ReceiveData as MessageShopPurchaseAtAppStore.MessageReceiveData;
                
                // ユーザーデータを更新します
                Singleton<UserDataManager>.Instance.SetUserData( receiveData.user, msg.ServerTime );
                Singleton<UserDataManager>.Instance.UpdateUserDeliveryItems( receiveData.user_delivery_items );
                Singleton<UserDataManager>.Instance.SetUserPremiumYmoney( receiveData.premium_ymoney );
                purchaseStates = receiveData.purchase_states;
            }
        }

        // Confirms the current product unconditionally, as in the Google Play path.
        Singleton<PurchaserManager>.Instance.ConfirmPendingPurchase( product );
        Debug.Log( "AtAppStore 購入しました：" + product.definition.id );
        
        // Uses the same id matching and state filter as the Google Play path.
        if ( ( purchaseStates != null ) && ( products != null ) )
        {
            string searcId = product.definition.id;
            foreach ( var state in purchaseStates )
            {
                if ( state.id == searcId )
                {
                    for ( int i = 0; i < products.Length; i++ )
                    {
                        if ( state.id == products[ i ].definition.id ) {
                            if ( ( state.state == (int)PurchaseState.State.Success ) || ( state.state == (int)PurchaseState.State.Processed ) ) {
                                Singleton<PurchaserManager>.Instance.ConfirmPendingPurchase( products[ i ] );
                            }
                            Debug.Log( "レシート消費しました：" + products[ i ].definition.id );
                        }
                    }
                }
            }
        }
    }
    
    //--------------------------------------------------------------------------
    /// <summary>
    /// 購入履歴復元 登録実行
    /// </summary>
    /// <param name="products">商品（複数)</param>
	//--------------------------------------------------------------------------
    public static void RestoreProducts( Product[] products )
    {
        Debug.Log( "RestoreProducts() called" );

        // A null array returns before anything is written or saved.
        if ( null == products ) {
            return;
        }

        Debug.Log( "RestoreProducts() Start" );

        // Each Google Play entry in master data produces one record, whether or not any product
        // matches it.
        List< MasterData.RealMoneyShop > product_list = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();

        foreach ( var realmoney_shop in product_list )
        {
            if ( realmoney_shop.PlatformId() != RealMoneyShopDatabase.Platform.GooglePlay ) {
                continue;
            }

            // 商品は見つからなくても登録する
            UserPurchase user_purchase = new UserPurchase( realmoney_shop.Id(), (int)RealMoneyShopDatabase.Platform.GooglePlay, (int)ShopState.NotPurchased );
            foreach ( var p in products )
            {
                // Matches on the store-specific id. The record becomes Purchased only when the
                // confirmation returns true. Otherwise the search goes on through the remaining
                // products.
                if ( p.definition.storeSpecificId == realmoney_shop.ProductId() )
                {
                    // リストア対象ならばレシート消費
                    if ( Singleton<PurchaserManager>.Instance.ConfirmPendingPurchase( p ) ) {
                        user_purchase.purchaseState = (int)ShopState.Purchased;
                        Debug.Log( "レシート消費しました：" + p.definition.id );
                        break;
                    }
                }
            }
            // One record is written per master entry and saved only once, after the loop.
            Singleton<UserDataManager>.Instance.UpdateUserPurchaseList( user_purchase );
        }
        Singleton<UserDataManager>.Instance.Save();
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// 購入履歴更新
    /// </summary>
    /// <param name="products">商品（複数)</param>
	//--------------------------------------------------------------------------
    public static void UpdateProducts( Product[] products )
    {
        Debug.Log( "UpdateProducts() called" );
        
        if ( null == products ) {
            // A null array returns before anything is written or saved.
            return;
        }
        
        Debug.Log( "UpdateProducts() Start" );
        
        List< MasterData.RealMoneyShop > product_list = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();

        // Uses the same master-data scan as RestoreProducts, but it never confirms a purchase.
        foreach ( var realmoney_shop in product_list )
        {
            if ( realmoney_shop.PlatformId() != RealMoneyShopDatabase.Platform.GooglePlay ) {
                continue;
            }
            
            // 商品は見つからなくても登録する
            UserPurchase user_purchase = new UserPurchase( realmoney_shop.Id(), (int)RealMoneyShopDatabase.Platform.GooglePlay, (int)ShopState.NotPurchased );

            foreach ( var p in products )
            {
                if ( p.definition.storeSpecificId == realmoney_shop.ProductId() )
                {
                    // The first matching product marks the record Purchased and stops the search
                    // for this master entry.
                    if ( user_purchase.purchaseState == (int)ShopState.NotPurchased ) {
                        user_purchase.purchaseState = (int)ShopState.Purchased;
                    }
                    break;
                }
            }
            // Entries with no matching product are still written as NotPurchased, so every Google
            // Play entry is reset on each call.
            Singleton<UserDataManager>.Instance.UpdateUserPurchaseList( user_purchase );
        }
        Singleton<UserDataManager>.Instance.Save();
    }
    
    //--------------------------------------------------------------------------
    /// <summary>
    /// 購入履歴更新 単品
    /// </summary>
    /// <param name="product">商品</param>
    //--------------------------------------------------------------------------
    public static void UpdateProduct( Product product )
    {
        // Unlike the methods above, there is no null check on product.
        Debug.Log( "UpdateProducts() Start" );

        List< MasterData.RealMoneyShop > product_list = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();

        foreach ( var realmoney_shop in product_list )
        {
            if ( realmoney_shop.PlatformId() != RealMoneyShopDatabase.Platform.GooglePlay ) {
                continue;
            }

            // Only the Google Play entry with the matching store id is acted on. Every other entry
            // is skipped.
            if ( product.definition.storeSpecificId == realmoney_shop.ProductId() )
            {
                // 種別が月額課金だったら範囲内全て購入
                if ( realmoney_shop.Category() == (int)RealMoneyShopDatabase.PremiumItemShowCategoryID.MonthlyBuyItem )
                {
                    // The range includes both ends. With a start of 10 and an end of 12, ids 10,
                    // 11 and 12 are each looked up and updated.
                    int start_id = realmoney_shop.StartId();
                    int stop_id  = realmoney_shop.EndId();
                    for ( int index = start_id; index <= stop_id; ++index )
                    {
                        MasterData.RealMoneyShop chk_data = Database<MasterData.RealMoneyShop>.Get( index );
                        // An existing record moves from NotPurchased to Purchased. Any other state
                        // is kept. UpdateUserPurchaseList is called even when the lookup returned
                        // null.
                        UserPurchase user_purchase = Singleton<UserDataManager>.Instance.GetUserPurchase( chk_data.Id(), (int)RealMoneyShopDatabase.Platform.GooglePlay );
                        if ( null != user_purchase ) {
                            if ( user_purchase.purchaseState == (int)ShopState.NotPurchased ) {
                                user_purchase.purchaseState = (int)ShopState.Purchased;
                            }
                        }
                        Singleton<UserDataManager>.Instance.UpdateUserPurchaseList( user_purchase );
                    }
                }
                // 種別が不思議宝箱だったら更新しない
                else if ( realmoney_shop.Category() == (int)RealMoneyShopDatabase.PremiumItemShowCategoryID.OmikujiBuyItem )
                {
                    // Entries in this category leave the user's records untouched and the scan
                    // moves on.
                    continue;
                }
                else
                {
                    // Any other category overwrites the record with a new Purchased one and ends
                    // the scan.
                    UserPurchase user_purchase = new UserPurchase( realmoney_shop.Id(), (int)RealMoneyShopDatabase.Platform.GooglePlay, (int)ShopState.Purchased );
                    Singleton<UserDataManager>.Instance.UpdateUserPurchaseList( user_purchase );

                    break;
                }
            }
        }
        // Saves even when no entry matched.
        Singleton<UserDataManager>.Instance.Save();
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// 購入ログのリストを取得
    /// </summary>
    //--------------------------------------------------------------------------
    public static List< PurchaserLogData > GetPurchaseLogList()
    {
        // Writes one debug line per entry. For example, index 0 becomes "0 = <productID>, <date>".
        string statement = "PurchaserLogList\n";
        for ( int index = 0; index < PurchaserLogList.Count; index++ ) {
            string temp = statement;
            statement = temp + index.ToString() + " = " + PurchaserLogList[ index ].ProductID + ", " + PurchaserLogList[ index ].PurchaseDateTime.ToString() + "\n";
        }
        Debug.Log( statement );
        // Returns the shared static list itself. Changes made by the caller affect later calls and
        // AnalysisReceipt's appends.
        return PurchaserLogList;
    }

    
}
