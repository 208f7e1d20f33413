/*
 * Handles Google Play in-app billing for six products: three coin packs, a lives pack and two
 * one-time unlocks, doubler and unlimited. The billing-supported event triggers an inventory
 * query. Its result marks billing as usable, fills the price strings and records which unlocks the
 * account already owns. Buy remembers the requested product and starts a purchase; for an owned
 * unlock it replays the unlock through Restore instead. Credited purchases go through
 * productPurchased, which grants benefits, refills lives for the lives pack and raises the static
 * OnProductBought event for listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerStore : MonoBehaviour
{
    const string skuPrefix = "com.zenririo.icecreamtap.";
    public bool _billingIsSupported;
    public bool _connectionError;
    /// <summary>
    /// The product requested by Buy. Coin and lives purchases are credited only when they match it,
    /// and it returns to NOTHING after each purchase result.
    /// </summary>
    private StoreProductIDs _toBuy = StoreProductIDs.NOTHING;

    /// <summary>
    /// Set only from the owned purchases in the inventory query result.
    /// </summary>
    private bool _purchasedDoubler;
    private bool _purchasedUnlimited;

    /// <summary>
    /// Indexed by the integer value of StoreProductIDs in Buy and GetPrice, so enum values and
    /// array positions must line up.
    /// </summary>
    public string[] _skus = { "com.zenririo.icecreamtap.coins1", "com.zenririo.icecreamtap.coins2", "com.zenririo.icecreamtap.coins3", "com.zenririo.icecreamtap.lifes", "com.zenririo.icecreamtap.doubler", "com.zenririo.icecreamtap.unlimited" };
    /// <summary>
    /// Each price stays empty until the inventory query returns one for the matching identifier.
    /// </summary>
    public string[] _skusPrices = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    #region Main

    private void Start()
    {
        GoogleIAB.init( "YOUR_GOOGLE_PLAY_LICENSE_KEY" );
    }

    #endregion Main

    #region Plugin EventsStore

    public delegate void ManagerStoreProductBought( StoreProductIDs spid );
    /// <summary>
    /// Raised from productPurchased for each credited product except NOTHING. It is null when
    /// nobody subscribes.
    /// </summary>
    public static event ManagerStoreProductBought OnProductBought;

    #endregion Plugin EventsStore

    #region Methods
    public bool IsConnectionError()
    {
        return _connectionError;
    }
    public bool IsBillingSupported()
    {
        return _billingIsSupported;
    }
    public string GetPrice( StoreProductIDs _product )
    {
        return _skusPrices[(int)_product];
    }
    /// <summary>
    /// Only the six real products are accepted. While billing is unsupported nothing is bought,
    /// though _toBuy is still recorded. An owned doubler or unlimited is not bought again; Restore
    /// re-grants the owned unlocks instead.
    /// </summary>
    public void Buy( StoreProductIDs _product )
    {
        if ( _product == StoreProductIDs.COINS1 || _product == StoreProductIDs.COINS2 || _product == StoreProductIDs.COINS3 || _product == StoreProductIDs.LIVES || _product == StoreProductIDs.DOUBLER || _product == StoreProductIDs.UNLIMITED )
        {
            _toBuy = _product;

            if ( _billingIsSupported )
            {
                if ( ( _purchasedDoubler && _product == StoreProductIDs.DOUBLER ) || ( _purchasedUnlimited && _product == StoreProductIDs.UNLIMITED ) )
                {
                    Restore( StoreProductIDs.NOTHING );
                }
                else
                    GoogleIAB.purchaseProduct( _skus[(int)_product] );
            }
        }
    }
    /// <summary>
    /// Calls productPurchased once for each unlock marked as owned, so with both owned the event
    /// fires twice.
    /// </summary>
    public void Restore( StoreProductIDs _product = StoreProductIDs.NOTHING )
    {
        if ( _billingIsSupported )
        {
            _toBuy = _product;

            if ( _purchasedDoubler )
            {
                productPurchased( StoreProductIDs.DOUBLER );
            }
            if ( _purchasedUnlimited )
            {
                productPurchased( StoreProductIDs.UNLIMITED );
            }
        }
    }

    private void productPurchased( StoreProductIDs _product )
    {
        // Benefits are granted here only while Main.BENEFITS is false.
        if ( !Main.BENEFITS )
            Main.GiveBenefits();

        if ( _product == StoreProductIDs.LIVES )
        {
            Main.MANAGER_LIFES.Give5Lives();
        }
        if ( OnProductBought != null && _product != StoreProductIDs.NOTHING )
        {
            OnProductBought( _product );
        }
    }

    #endregion Methods

    #region Plugin Methods

    private void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailed;
    }
    private void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
    }
    /// <summary>
    /// Prices and ownership stay unknown until this query answers.
    /// </summary>
    private void billingSupportedEvent()
    {
        GoogleIAB.queryInventory( _skus );
    }
    private void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {

        _billingIsSupported = true;

        foreach ( var sku in skus )
        {
            if ( sku.productId == _skus[0] )
                _skusPrices[0] = sku.price;
            if ( sku.productId == _skus[1] )
                _skusPrices[1] = sku.price;
            if ( sku.productId == _skus[2] )
                _skusPrices[2] = sku.price;

            if ( sku.productId == _skus[3] )
                _skusPrices[3] = sku.price;

            if ( sku.productId == _skus[4] )
                _skusPrices[4] = sku.price;

            if ( sku.productId == _skus[5] )
                _skusPrices[5] = sku.price;
        }

        foreach ( var purchase in purchases )
        {
            if ( purchase.productId == _skus[4] )
                _purchasedDoubler = true;

            if ( purchase.productId == _skus[5] )
                _purchasedUnlimited = true;
        }
    }
    private void queryInventoryFailedEvent( string s )
    {
        // Only marks the error. The billing flag keeps whatever value it had, so without an
        // earlier success Buy and Restore do nothing.
        _connectionError = true;
    }
    private void purchaseSucceededEvent( GooglePurchase purchase )
    {
        // Coin and lives packs are credited only when they match _toBuy, and are then consumed so
        // the same product can be bought again. The two unlocks are credited whatever was
        // requested and are never consumed.
        if ( purchase.productId == _skus[0] && _toBuy == StoreProductIDs.COINS1 )
        {
            productPurchased( StoreProductIDs.COINS1 );

            GoogleIAB.consumeProduct( _skus[0] );
        }
        if ( purchase.productId == _skus[1] && _toBuy == StoreProductIDs.COINS2 )
        {
            productPurchased( StoreProductIDs.COINS2 );

            GoogleIAB.consumeProduct( _skus[1] );
        }
        if ( purchase.productId == _skus[2] && _toBuy == StoreProductIDs.COINS3 )
        {
            productPurchased( StoreProductIDs.COINS3 );

            GoogleIAB.consumeProduct( _skus[2] );
        }
        if ( purchase.productId == _skus[3] && _toBuy == StoreProductIDs.LIVES )
        {
            productPurchased( StoreProductIDs.LIVES );

            GoogleIAB.consumeProduct( _skus[3] );
        }

        if ( purchase.productId == _skus[4] )
        {
            productPurchased( StoreProductIDs.DOUBLER );
        }

        if ( purchase.productId == _skus[5] )
        {
            productPurchased( StoreProductIDs.UNLIMITED );
        }

        _toBuy = StoreProductIDs.NOTHING;
    }
    private void purchaseFailed( string reason )
    {
        _toBuy = StoreProductIDs.NOTHING;
    }

    #endregion Plugin Methods
}
