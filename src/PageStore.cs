/*
 * Builds and runs the in-game store screen, which has four tabs of products: coin offers and
 * in-app purchases, ice cream sets, heroes, and backgrounds. Each product is a StoreBlock row
 * inside a vertical scroll container. Start creates the header, tab buttons and product lists,
 * subscribes to the static InfoBox and ManagerStore events, and opens the first tab; End removes
 * those subscriptions, so the two must run as a pair. HandleMultiTouch either switches tabs
 * through FillTab or acts on a tapped row: buying goods with coins, changing the active set, hero
 * or theme, or handing real-money purchases to the store manager, whose OnProductBought callback
 * later grants the goods. The _btnBlock flag is shared by the Escape key, the Back button and the
 * tab buttons so that only one of their tween sequences runs at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PageStore : Page, FMultiTouchableInterface
{
    /// <summary>
    /// Shared background instance, repositioned and parented to this page in Start and refreshed
    /// through UpdateBackground when the theme changes.
    /// </summary>
    private BackgroundManager _backgroundManager;
    /// <summary>
    /// Themed strip behind the bottom tab buttons; ColorThemeChanged replaces it with a new
    /// instance, so a reference kept elsewhere would go stale.
    /// </summary>
    private Background _bgButtons;
    private ButtonPopUp _btnBack;
    private ButtonPopUp _btnCoins;
    private ButtonPopUp _btnIceCreamSets;
    private ButtonPopUp _btnHeros;
    private ButtonPopUp _btnBackgrounds;
    private FLabel _lblStore;
    private CoinsBar _coinsBar;
    /// <summary>
    /// Set while a Back or tab-button tween sequence is running and cleared in its completion
    /// callback; while true, further Escape, Back and tab-button input is ignored. Product-row taps
    /// do not check it.
    /// </summary>
    private bool _btnBlock = false;
    private FRepeatSprite _topBar;
    private FScrollContainer _scrollContainer;
    /// <summary>
    /// Tab last built by FillTab; ChangeSelection and the purchase callbacks use it to know which
    /// selection list to walk and which tab to rebuild.
    /// </summary>
    private PageStoreTab _currentTab;
    /// <summary>
    /// One info box reused for every prompt on this page; its _isOpened state also gates the Escape
    /// key in Update.
    /// </summary>
    private InfoBox _infoBox;
    /// <summary>
    /// Product definitions per tab, filled once by InitProducts; their ID strings are matched
    /// literally elsewhere in this class, so renaming an ID means changing every comparison too.
    /// </summary>
    private List<StoreProduct> _lCoins = new List<StoreProduct>();
    private List<StoreProduct> _lIceCreamSets = new List<StoreProduct>();
    private List<StoreProduct> _lHeros = new List<StoreProduct>();
    private List<StoreProduct> _lBackgrounds = new List<StoreProduct>();
    /// <summary>
    /// Rows of owned in-game goods on the tab currently shown, one list per goods tab; FillTab
    /// clears all three and refills only the current tab's list, and ChangeSelection walks it to
    /// keep a single row selected.
    /// </summary>
    private List<StoreBlock> _lSelectI = new List<StoreBlock>();
    private List<StoreBlock> _lSelectH = new List<StoreBlock>();
    private List<StoreBlock> _lSelectB = new List<StoreBlock>();

    /// <summary>
    /// Multi-touch is on from construction; Update is registered to poll the Escape key every
    /// frame.
    /// </summary>
    public PageStore()
    {

        EnableMultiTouch();

        ListenForUpdate(Update);

    }

    /// <summary>
    /// Handles the OK button of any info box opened on this page; s is the key the box was opened
    /// with.
    /// </summary>
    private void eventInfoBoxClickedOK(string s)
    {

        _infoBox.Close();

        switch (s)
        {

            // Comes from the not-enough-coins prompt: opens the coins tab and sets the same button
            // states a tap on the coins button would, without its tween.
            case "BUY_COINS":

                FillTab(PageStoreTab.Coins);
                _btnCoins.Select();
                _btnIceCreamSets.Deselect();
                _btnHeros.Deselect();
                _btnBackgrounds.Deselect();

                break;

            // For these keys, closing the box is the whole response.
            case "WATCH_AD":
                break;

            case "STORE_CONNECTION_ERROR":
                break;

        }

    }

    private void eventInfoBoxClickedCancel(string s)
    {

        _infoBox.Close();

    }

    /// <summary>
    /// Page input is switched off while a box is open so taps reach the box and not the rows behind
    /// it; eventInfoBoxOnClose switches it back on.
    /// </summary>
    private void eventInfoBoxOnOpen()
    {

        this.DisableMultiTouch();

    }

    private void eventInfoBoxOnClose()
    {

        this.EnableMultiTouch();

    }

    /// <summary>
    /// Grants the goods for a real-money purchase reported by the store manager. Coin packs add a
    /// fixed amount. The two permanent products also mark their coins-tab entry as owned and
    /// rebuild the current tab at its present scroll offset, so the row shows its owned state
    /// without jumping.
    /// </summary>
    private void eventManagerStoreOnProductBought(StoreProductIDs product)
    {

        switch (product)
        {

            case StoreProductIDs.COINS1:
                // The amounts match the pack titles in InitProducts: 2000, 15000 and 50000 coins.
                Main.MANAGER_COINS.AddCoins(2000, true);
                break;

            case StoreProductIDs.COINS2:
                Main.MANAGER_COINS.AddCoins(15000, true);
                break;

            case StoreProductIDs.COINS3:
                Main.MANAGER_COINS.AddCoins(50000, true);
                break;

            case StoreProductIDs.DOUBLER:

                Main.MANAGER_COINS.EnableCoidDoubler();

                foreach (StoreProduct sp in _lCoins)
                {

                    // This ID must match the doubler entry created in InitProducts, or its row
                    // would never show as owned.
                    if (sp.GetID() == "SPCCoinDoubler")
                    {

                        sp.OwnProduct();

                        FillTab(_currentTab, true);

                    }

                }

                break;

            // Unlimited mode bundles the coin doubler, every ice cream set, hero and background in
            // these lists, and unlimited lives.
            case StoreProductIDs.UNLIMITED:

                Main.MANAGER_COINS.EnableCoidDoubler();

                foreach (StoreProduct sp in _lIceCreamSets)
                {

                    sp.OwnProduct();

                }

                foreach (StoreProduct sp in _lHeros)
                {

                    sp.OwnProduct();

                }

                foreach (StoreProduct sp in _lBackgrounds)
                {

                    sp.OwnProduct();

                }

                Main.MANAGER_LIFES.SetUnlimitedMode();

                foreach (StoreProduct sp in _lCoins)
                {

                    if (sp.GetID() == "SPCUnlockAll")
                    {

                        sp.OwnProduct();

                        FillTab(_currentTab, true);

                    }

                }

                // Every good in the three goods lists is now owned, so this posts all ownership
                // achievements at once.
                CheckGameAchievements();

                break;

        }

    }

    /// <summary>
    /// Builds the page. Order matters: InitProducts must fill the lists before the first FillTab,
    /// and the event handlers are attached before the connection-error box may be opened at the
    /// end, so any open, close or OK event that box raises reaches this page.
    /// </summary>
    public override void Start()
    {

        // Children are drawn by sortZ: shared background 1, scroll rows 5, top bar 10, tab strip
        // 499, and header label, coin bar and buttons 500.
        this.shouldSortByZ = true;

        _infoBox = new InfoBox();

        _backgroundManager = BackgroundManager.Shared();
        _backgroundManager.SetPosition(0, 0);
        _backgroundManager.sortZ = 1;
        this.AddChild(_backgroundManager);

        // A 30-unit bar pinned to the top edge by its top-left anchor; the title and coin bar are
        // placed on it at screen height minus 15 and minus 12.
        _topBar = new FRepeatSprite("Images/square", Futile.screen.width, 30f);
        _topBar.SetAnchor(0f, 1f);
        _topBar.SetPosition(0f, Futile.screen.height);
        _topBar.color = ManagerColor.Get(MyColor.ButtonBackground);
        _topBar.sortZ = 10;
        this.AddChild(_topBar);

        _lblStore = new FLabel("EndGame", "stOre");
        _lblStore.alignment = FLabelAlignment.Left;
        _lblStore.SetPosition(5, Futile.screen.height - 15f);
        _lblStore.sortZ = 500f;
        _lblStore.color = ManagerColor.Get(MyColor.ButtonInside);
        this.AddChild(_lblStore);

        _coinsBar = new CoinsBar();

        _coinsBar.SetPosition(Futile.screen.width - 5, Futile.screen.height - 12f);
        _coinsBar.sortZ = 500f;
        this.AddChild(_coinsBar);

        // The tab strip background follows the current theme and is 55 units high;
        // ColorThemeChanged repeats the same choice.
        switch (Main.MANAGER_GAME.GetColorTheme())
        {

            case ColorTheme.XMas:

                _bgButtons = new BackgroundWinter(true, 55f);

                break;

            case ColorTheme.GreenHills:

                _bgButtons = new BackgroundGreenHills(true, 55f);

                break;

            default:

                _bgButtons = new BackgroundStandard(true, 55f);

                break;

        }

        _bgButtons.SetPosition(0f, 0f);
        _bgButtons.sortZ = 499f;
        this.AddChild(_bgButtons);

        // Buttons sit at y = -10, near the bottom edge, over the tab strip.
        _btnBack = new ButtonPopUp(ButtonPopUpType.Back, false);
        _btnBack.SetPosition(30f, -10f);
        _btnBack.sortZ = 500f;
        this.AddChild(_btnBack);

        // Tab buttons are laid out right to left from the right edge, each one 25 units plus the
        // heroes button's width left of the previous one. For example, on a 480-wide screen with a
        // 60-wide heroes button: backgrounds at 450, heroes at 365, ice cream sets at 280, coins
        // at 195.
        _btnBackgrounds = new ButtonPopUp(ButtonPopUpType.StoreBackgrounds, true);
        _btnBackgrounds.SetPosition(Futile.screen.width - 30, -10f);
        _btnBackgrounds.sortZ = 500f;
        this.AddChild(_btnBackgrounds);

        _btnHeros = new ButtonPopUp(ButtonPopUpType.StoreHeros, true);
        _btnHeros.SetPosition(_btnBackgrounds.x - _btnHeros.GetWidth() - 25, -10);
        _btnHeros.sortZ = 500f;
        this.AddChild(_btnHeros);

        _btnIceCreamSets = new ButtonPopUp(ButtonPopUpType.StoreIceCreamSets, true);
        _btnIceCreamSets.SetPosition(_btnHeros.x - _btnHeros.GetWidth() - 25, -10f);
        _btnIceCreamSets.sortZ = 500f;
        this.AddChild(_btnIceCreamSets);

        _btnCoins = new ButtonPopUp(ButtonPopUpType.StoreCoins, true);
        _btnCoins.SetPosition(_btnIceCreamSets.x - _btnHeros.GetWidth() - 25, -10f);
        _btnCoins.sortZ = 500f;
        this.AddChild(_btnCoins);

        // The viewport covers the whole screen and is centred on it; the initial content size and
        // offset set here are replaced by FillTab when the first tab is built.
        _scrollContainer = new FScrollContainer(Futile.screen.width, Futile.screen.height);
        _scrollContainer.SetPosition(Futile.screen.halfWidth, Futile.screen.halfHeight);
        _scrollContainer.contentContainer.SetPosition(0f, -Futile.screen.halfHeight * 2f);
        _scrollContainer.SetContentSize(Futile.screen.width, Futile.screen.height * 3f);
        _scrollContainer.sortZ = 5f;
        this.AddChild(_scrollContainer);

        InitProducts();

        InfoBox.ClickedOK += eventInfoBoxClickedOK;
        InfoBox.ClickedCancel += eventInfoBoxClickedCancel;

        InfoBox.OnOpen += eventInfoBoxOnOpen;
        InfoBox.OnClose += eventInfoBoxOnClose;

        ManagerStore.OnProductBought += eventManagerStoreOnProductBought;

        // Real-money offers need a reachable store with billing. Without it the coins tab button
        // is hidden, the ice cream tab opens instead, and an OK-only box explains why.
        if (!Main.MANAGER_STORE.IsConnectionError() && Main.MANAGER_STORE.IsBillingSupported())
        {

            _btnCoins.Select();
            this.FillTab(PageStoreTab.Coins);

        }
        else
        {

            _btnIceCreamSets.Select();
            this.FillTab(PageStoreTab.IceCreamSets);
            _btnCoins.isVisible = false;

            _infoBox.Open("Can't connect to the store.\n\n Please check device settings\nor internet connection.", this, "STORE_CONNECTION_ERROR", InfoBoxType.OK);

        }

    }

    /// <summary>
    /// Detaches every handler attached in Start. The events are static, so without this they would
    /// keep a reference to this page and keep calling it after it has ended.
    /// </summary>
    public override void End()
    {

        InfoBox.ClickedOK -= eventInfoBoxClickedOK;
        InfoBox.ClickedCancel -= eventInfoBoxClickedCancel;

        InfoBox.OnOpen -= eventInfoBoxOnOpen;
        InfoBox.OnClose -= eventInfoBoxOnClose;

        ManagerStore.OnProductBought -= eventManagerStoreOnProductBought;

    }

    /// <summary>
    /// Defines the products of all four tabs in display order. Prices of real-money items come from
    /// the store manager at this point; all other prices are fixed strings.
    /// </summary>
    private void InitProducts()
    {

        // COINS:

        _lCoins.Add(new StoreProduct(StoreProductType.WatchForReward, "SPCWatchVideo", "Free coins", "Watch a short video for\n100 coins reward.", "100", "sp_c_watchvideo", false));

        // For the two social entries the price field holds the reward, which HandleMultiTouch
        // reads back with GetPriceInt when granting it.
        _lCoins.Add(new StoreProduct(StoreProductType.LikeForReward, "SPCLikeFacebook", "Facebook", "Like us on Facebook and\nget 500 coins reward.", "500", "sp_c_likefacebook", false, "Visit us on Facebook"));

        _lCoins.Add(new StoreProduct(StoreProductType.FollowForReward, "SPCLikeTwitter", "Twitter", "Follow us on Twitter and\nget 500 coins reward.", "500", "sp_c_liketwitter", false, "Visit us on Twitter"));

        _lCoins.Add(new StoreProduct(StoreProductType.PermanentInApp, "SPCCoinDoubler", "Coin Doubler", "Doubles coins earned\nduring gameplay.", Main.MANAGER_STORE.GetPrice(StoreProductIDs.DOUBLER), "sp_c_coindoubler", false));

        _lCoins.Add(new StoreProduct(StoreProductType.ConsumableInApp, "SPCCoinsPack1", "2000 coins", "Get 2000 coins.", Main.MANAGER_STORE.GetPrice(StoreProductIDs.COINS1), "sp_c_coinspack1", false));

        _lCoins.Add(new StoreProduct(StoreProductType.ConsumableInApp, "SPCCoinsPack2", "15000 coins", "Get 15000 coins.", Main.MANAGER_STORE.GetPrice(StoreProductIDs.COINS2), "sp_c_coinspack2", false));

        _lCoins.Add(new StoreProduct(StoreProductType.ConsumableInApp, "SPCCoinsPack3", "50000 coins", "Get 50000 coins.", Main.MANAGER_STORE.GetPrice(StoreProductIDs.COINS3), "sp_c_coinspack3", false));

        _lCoins.Add(new StoreProduct(StoreProductType.PermanentInApp, "SPCUnlockAll", "Unlimited Mode", "Get unlimited lives, coin\ndoubler and all stuff\nin the store.", Main.MANAGER_STORE.GetPrice(StoreProductIDs.UNLIMITED), "sp_c_unlimited", false));

        // Restore has an empty price; tapping it triggers a restore call rather than a purchase.
        _lCoins.Add(new StoreProduct(StoreProductType.RestorePurchases, "SPCRestorePurchases", "Restore Purchases", "Restore your IAP.", "", "sp_c_restorepurchases", false));

        // ICE CREAMS:

        _lIceCreamSets.Add(new StoreProduct(StoreProductType.InGameGoods, "SPIOnAStick", "On a stick", "Feed your pets with\nice creams on a stick!", "", "sp_i_onastick", true));

        _lIceCreamSets.Add(new StoreProduct(StoreProductType.InGameGoods, "SPIScoops", "Scoops", "Feed your pets with\nscoops!", "4000", "sp_i_scoops", false));

        _lIceCreamSets.Add(new StoreProduct(StoreProductType.InGameGoods, "SPIItalian", "Italian", "Feed your pets with\nbest italian ice creams!", "8000", "sp_i_italian", false));

        _lIceCreamSets.Add(new StoreProduct(StoreProductType.InGameGoods, "SPIFroyo", "Froyo", "Feed your pets with\nhealthy frozen yoghurts!", "12000", "sp_i_froyo", false));

        // HEROS:

        _lHeros.Add(new StoreProduct(StoreProductType.InGameGoods, "SPHKitty", "Kitty", "Kitty just loves ice cream!", "0", "sp_h_kitty", true));

        _lHeros.Add(new StoreProduct(StoreProductType.InGameGoods, "SPHPuppy", "Puppy", "Puppy will slow your\nice creams!", "1000", "sp_h_puppy", false));

		_lHeros.Add(new StoreProduct(StoreProductType.InGameGoods, "SPHSheepy", "Sheepy", "Sheepy will prevent\nice creams from rotation!", "3000", "sp_h_sheepy", false));

        _lHeros.Add(new StoreProduct(StoreProductType.InGameGoods, "SPHPiggy", "Piggy", "Piggy will double\ncoins you earn!", "8000", "sp_h_piggy", false));

        _lHeros.Add(new StoreProduct(StoreProductType.InGameGoods, "SPHBatty", "Batty", "Batty will extend time!", "10000", "sp_h_batty", false));

        _lHeros.Add(new StoreProduct(StoreProductType.InGameGoods, "SPHRudolf", "Rudolf", "Rudolf will convert 10%\nof points into coins!", "12000", "sp_h_rudolf", false));

        // BACKGROUNDS:

        _lBackgrounds.Add(new StoreProduct(StoreProductType.InGameGoods, "SPBStripes", "Stripes", "Stripes are nice!", "", "sp_b_stripes", true));

        _lBackgrounds.Add(new StoreProduct(StoreProductType.InGameGoods, "SPBPinky", "Pinky", "Pink is the new black!", "1000", "sp_b_pinky", false));

        _lBackgrounds.Add(new StoreProduct(StoreProductType.InGameGoods, "SPBPaws", "Paws", "Paws paws paws!", "1000", "sp_b_paws", false));

        _lBackgrounds.Add(new StoreProduct(StoreProductType.InGameGoods, "SPBGreenHills", "Green Hills", "Beautiful and peacefull\nland!", "3000", "sp_b_farm", false));

        _lBackgrounds.Add(new StoreProduct(StoreProductType.InGameGoods, "SPBHalloween", "Halloween", "Spooky time!", "2000", "sp_b_halloween", false));

        _lBackgrounds.Add(new StoreProduct(StoreProductType.InGameGoods, "SPBXMas", "X-Mas", "It's here and snow is falling\ndown!", "3000", "sp_b_xmas", true));

    }

    /// <summary>
    /// Rebuilds the scroll content for a tab. It discards all rows, sizes the content to fit,
    /// places one StoreBlock per product 80 units apart from the top down, and registers owned
    /// goods rows for selection. With theSameContentY the previous vertical offset is kept so a
    /// rebuild after a purchase does not jump; otherwise the content is scrolled to its top.
    /// </summary>
    private void FillTab(PageStoreTab tab, bool theSameContentY = false)
    {

        // Set first so ChangeSelection and later callbacks see the tab now being shown.
        _currentTab = tab;

        List<StoreProduct> lContent;

        switch (_currentTab)
        {

            case PageStoreTab.Coins:
                lContent = _lCoins;
                break;

            case PageStoreTab.IceCreamSets:
                lContent = _lIceCreamSets;
                break;

            case PageStoreTab.Heros:
                lContent = _lHeros;
                break;

            // Backgrounds, and any other tab value, use the backgrounds list.
            default:
                lContent = _lBackgrounds;
                break;

        }

        // Read before the children are removed so theSameContentY can restore it.
        float oldY = _scrollContainer.contentContainer.GetPosition().y;

        // HandleMultiTouch finds rows only by scanning these children, so removing them also
        // removes the old rows' touch targets.
        _scrollContainer.contentContainer.RemoveAllChildren();

        // Only the current tab's list is refilled below, so rows from a previously shown tab do
        // not stay registered for selection.
        _lSelectI.Clear();
        _lSelectH.Clear();
        _lSelectB.Clear();

        float contentHeight = 30;

        // The top margin is 60 instead of 30 when the remove-ads label is shown. That happens only
        // on the coins tab, while Main.BENEFITS is false and GetGamesEnought returns true.
        if (!Main.BENEFITS && Main.MANAGER_GAME.GetGamesEnought() && tab == PageStoreTab.Coins)
        {

            contentHeight = 60;

        }
        else
        {

            contentHeight = 30;
            
        }

        // Total content height is the top margin, plus 80 per product, plus one extra 80 at the
        // bottom, and is never less than the screen height. Example: the nine coins entries with
        // the label give 60 + 720 + 80 = 860; four ice cream sets give 30 + 320 + 80 = 430, which
        // is raised to the screen height.
        float contentLines = contentHeight;

        for (int i = 0; i < lContent.Count; i++)
        {

            contentLines += 80;

        }

        contentLines += 80;

        float hMain = Futile.screen.height;

        float oY = 0;

        if (contentLines < Futile.screen.height) contentLines = Futile.screen.height;

        hMain = contentLines;

        if (theSameContentY)
        {

            oY = oldY;

        }
        else
        {

            // Lines the top of the content up with the top of the viewport. On a 640-high screen,
            // 860 units of content give an offset of (640 - 860) / 2 = -110.
            oY = (Futile.screen.height - contentLines) / 2;

        }

        _scrollContainer.SetContentSize(Futile.screen.width, hMain);

        _scrollContainer.contentContainer.SetPosition(0f, oY);

        // Centre of the first row, measured from the content centre: half the height minus the top
        // margin, so 430 - 60 = 370 in the 860 example.
        float yy = contentLines * .5f - contentHeight;

        // Created on every rebuild but added only under the same condition as the larger margin;
        // it sits 10 units above the first row.
        FLabel lblAds = new FLabel("Small", "ANY PURCHASE WILL REMOVE ADS");
        lblAds.alignment = FLabelAlignment.Center;
        lblAds.color = ManagerColor.Get(MyColor.ButtonInside);
        lblAds.sortZ = 225f;
        lblAds.SetPosition(0, yy + 10);

        if (!Main.BENEFITS && Main.MANAGER_GAME.GetGamesEnought() && tab == PageStoreTab.Coins)
        {

            _scrollContainer.contentContainer.AddChild(lblAds);

        }

        foreach (StoreProduct i in lContent)
        {

            StoreBlock sb = new StoreBlock(i);
            sb.SetPosition(0, yy);
            sb.sortZ = 10f;
            _scrollContainer.contentContainer.AddChild(sb);

            // Rows step down 80 units each, matching the 80 per product counted into the height.
            yy -= 80;

            // Only owned in-game goods can be selected. A row starts selected when its ID maps to
            // the set, hero or theme currently active in the game manager.
            if (i.GetStoreProductType() == StoreProductType.InGameGoods && i.DoIOwnIt())
            {

                switch (tab)
                {

                    case PageStoreTab.IceCreamSets:

                        if (Main.MANAGER_GAME.GetIceCreamSet() == Main.MANAGER_GAME.GetIceCreamSetFromID(i.GetID()))
                        {

                            sb._storeButton.SetSelection(true);

                        }

                        // Added whether or not it is the active one, so ChangeSelection can
                        // deselect it later.
                        _lSelectI.Add(sb);


                        break;

                    case PageStoreTab.Heros:

                        if (Main.MANAGER_GAME.GetHeroType() == Main.MANAGER_GAME.GetHeroTypeFromID(i.GetID()))
                        {

                            sb._storeButton.SetSelection(true);

                        }

                        _lSelectH.Add(sb);

                        break;

                    case PageStoreTab.Backgrounds:

                        if (Main.MANAGER_GAME.GetColorTheme() == Main.MANAGER_GAME.GetColorThemeFromID(i.GetID()))
                        {

                            sb._storeButton.SetSelection(true);

                        }

                        _lSelectB.Add(sb);

                        break;

                }

            }

        }

    }

    /// <summary>
    /// Makes the owned row with this ID the only selected row on the current tab and stores the
    /// choice in the game manager. Every other row in the list is deselected, including a matching
    /// row that is not owned. On the coins tab nothing happens.
    /// </summary>
    private void ChangeSelection(string ID)
    {

        switch (_currentTab)
        {

            case PageStoreTab.IceCreamSets:

                foreach (StoreBlock sb in _lSelectI)
                {

                    if (sb._sp.GetID() == ID && sb._sp.DoIOwnIt())
                    {

                        sb._storeButton.SetSelection(true);

						Main.MANAGER_GAME.SetIceCreamSetFromID(ID);

                    }
                    else
                    {
                        sb._storeButton.SetSelection(false);
                    }

                }

                break;

            case PageStoreTab.Heros:

                foreach (StoreBlock sb in _lSelectH)
                {

                    if (sb._sp.GetID() == ID && sb._sp.DoIOwnIt())
                    {
                        sb._storeButton.SetSelection(true);

                        Main.MANAGER_GAME.SetHeroTypeFromID(ID);

                    }
                    else
                    {
                        sb._storeButton.SetSelection(false);
                    }

                }

                break;

            case PageStoreTab.Backgrounds:

                foreach (StoreBlock sb in _lSelectB)
                {

                    if (sb._sp.GetID() == ID && sb._sp.DoIOwnIt())
                    {
                        sb._storeButton.SetSelection(true);

                        // A new background theme also needs the whole page recoloured.
                        Main.MANAGER_GAME.SetColorThemeFromID(ID);
                        this.ColorThemeChanged();

                    }
                    else
                    {
                        sb._storeButton.SetSelection(false);
                    }

                }

                break;

        }

    }

    /// <summary>
    /// Reapplies the current theme's colours to the shared background, header, info box, every
    /// StoreBlock row and every button, and swaps the tab strip background for one that matches the
    /// theme.
    /// </summary>
    private void ColorThemeChanged()
    {

        _backgroundManager.UpdateBackground();

        _topBar.color = ManagerColor.Get(MyColor.ButtonBackground);

        _lblStore.color = ManagerColor.Get(MyColor.ButtonInside);

        _infoBox.UpdateColors();

        // This throwaway block only supplies the StoreBlock runtime type; children whose exact
        // type matches are treated as rows, so the remove-ads label is skipped.
        StoreBlock sb = new StoreBlock(new StoreProduct(StoreProductType.ConsumableInApp, "", "", "", "", "sp_b_pinky"));

        for (int i = 0; i < _scrollContainer.contentContainer.GetChildCount(); i++)
        {

            if (_scrollContainer.contentContainer.GetChildAt(i).GetType() == sb.GetType())
            {

                StoreBlock tmpSB = (StoreBlock)_scrollContainer.contentContainer.GetChildAt(i);

                tmpSB.UpdateColors();

            }

        }

        // The old strip is removed before the new one is added at the same position and depth, so
        // only one remains on the page.
        this.RemoveChild(_bgButtons);

        switch (Main.MANAGER_GAME.GetColorTheme())
        {

            case ColorTheme.XMas:

                _bgButtons = new BackgroundWinter(true, 55f);

                break;

            case ColorTheme.GreenHills:

                _bgButtons = new BackgroundGreenHills(true, 55f);

                break;

            default:

                _bgButtons = new BackgroundStandard(true, 55f);

                break;

        }

        _bgButtons.SetPosition(0f, 0f);
        _bgButtons.sortZ = 499f;
        this.AddChild(_bgButtons);

        _btnBack.UpdateColors();

        _btnCoins.UpdateColors();

        _btnIceCreamSets.UpdateColors();

        _btnHeros.UpdateColors();

        _btnBackgrounds.UpdateColors();

    }

    /// <summary>
    /// The Escape key (Android back) takes the same bounce-and-leave path as tapping Back. It is
    /// ignored while an info box is open so that the box stays in charge of input, and while a
    /// button's tween runs.
    /// </summary>
    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && !_infoBox._isOpened && !_btnBlock)
        {

            _btnBlock = true;

            // Nudges Back up 10 units and down again over two 0.1-second tweens, then clears the
            // block and returns to the menu.
            Go.to(_btnBack, 0.1f, new TweenConfig().floatProp("y", _btnBack.y + 10, false)
            .onComplete((at) =>
            {

                Go.to(_btnBack, 0.1f, new TweenConfig().floatProp("y", _btnBack.y - 10, false)
                .onComplete((at2) =>
                {

                    _btnBlock = false;

                    Main.Shared().GoToPage(PageType.Menu);

                }));

            }));

        }



    }

    /// <summary>
    /// Posts an achievement for every owned good in the lists each time it is called, including
    /// goods whose achievement was posted before. The first entry of each list has no achievement.
    /// </summary>
    private void CheckGameAchievements()
    {

        foreach (StoreProduct sp in _lIceCreamSets)
        {

            if (sp.GetID() == "SPIScoops" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.LetItScoops);
            }
            if (sp.GetID() == "SPIItalian" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.MaestroItaliano);
            }
            if (sp.GetID() == "SPIFroyo" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.HealthyFood);
            }

        }

        foreach (StoreProduct sp in _lHeros)
        {

            if (sp.GetID() == "SPHPuppy" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.PuppyLove);
            }
            if (sp.GetID() == "SPHSheepy" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.BaaBaaBlackSheep);
            }
            if (sp.GetID() == "SPHPiggy" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.OinkLord);
            }
            if (sp.GetID() == "SPHBatty" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.BatMan);
            }
            if (sp.GetID() == "SPHRudolf" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.RedNose);
            }

        }

        foreach (StoreProduct sp in _lBackgrounds)
        {

            if (sp.GetID() == "SPBPinky" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.SeeingPink);
            }
            if (sp.GetID() == "SPBPaws" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.PawsPawsEverywhere);
            }
            if (sp.GetID() == "SPBGreenHills" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.GreenHills);
            }
            if (sp.GetID() == "SPBHalloween" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.SpookyTime);
            }
            if (sp.GetID() == "SPBXMas" && sp.DoIOwnIt())
            {
                Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.HoHoHo);
            }

        }

    }

    /// <summary>
    /// Each touch in its Began phase is tested against the Back button, the four tab buttons and
    /// every product row in the scroll content.
    /// </summary>
    public void HandleMultiTouch(FTouch[] touches)
    {

        foreach (FTouch touch in touches)
        {

            if (touch.phase == TouchPhase.Began)
            {

                // Same bounce-and-leave sequence as the Escape key in Update, with a tap sound
                // added.
                if (_btnBack._bg.textureRect.Contains(_btnBack._bg.GetLocalTouchPosition(touch)) && !_btnBlock)
                {

                    Main.MANAGER_SOUND.PlayTap();

                    _btnBlock = true;

                    Go.to(_btnBack, 0.1f, new TweenConfig().floatProp("y", _btnBack.y + 10, false)
                    .onComplete((at) =>
                    {

                        Go.to(_btnBack, 0.1f, new TweenConfig().floatProp("y", _btnBack.y - 10, false)
                        .onComplete((at2) =>
                        {

                            _btnBlock = false;

                            Main.Shared().GoToPage(PageType.Menu);

                        }));

                    }));

                }

                // Tab buttons react only when not already selected. Selection states change at
                // once; the tween to the button's own x changes nothing visible and serves as a
                // 0.1-second delay before the tab is rebuilt and input is unblocked.
                if (_btnCoins._bg.textureRect.Contains(_btnCoins._bg.GetLocalTouchPosition(touch)) && !_btnBlock && !_btnCoins._selected)
                {

                    Main.MANAGER_SOUND.PlayTap();

                    _btnBlock = true;

                    _btnCoins.Select();
                    _btnIceCreamSets.Deselect();
                    _btnHeros.Deselect();
                    _btnBackgrounds.Deselect();

                    Go.to(_btnCoins, 0.1f, new TweenConfig().floatProp("x", _btnCoins.x, false)
                    .onComplete((at) =>
                    {

                        FillTab(PageStoreTab.Coins);

                        _btnBlock = false;

                    }));

                }

                if (_btnIceCreamSets._bg.textureRect.Contains(_btnIceCreamSets._bg.GetLocalTouchPosition(touch)) && !_btnBlock && !_btnIceCreamSets._selected)
                {

                    Main.MANAGER_SOUND.PlayTap();

                    _btnBlock = true;

                    _btnCoins.Deselect();
                    _btnIceCreamSets.Select();
                    _btnHeros.Deselect();
                    _btnBackgrounds.Deselect();

                    Go.to(_btnIceCreamSets, 0.1f, new TweenConfig().floatProp("x", _btnIceCreamSets.x, false)
                    .onComplete((at) =>
                    {

                        FillTab(PageStoreTab.IceCreamSets);

                        _btnBlock = false;

                    }));

                }

                if (_btnHeros._bg.textureRect.Contains(_btnHeros._bg.GetLocalTouchPosition(touch)) && !_btnBlock && !_btnHeros._selected)
                {

                    Main.MANAGER_SOUND.PlayTap();

                    _btnBlock = true;

                    _btnCoins.Deselect();
                    _btnIceCreamSets.Deselect();
                    _btnHeros.Select();
                    _btnBackgrounds.Deselect();

                    Go.to(_btnHeros, 0.1f, new TweenConfig().floatProp("x", _btnHeros.x, false)
                    .onComplete((at) =>
                    {

                        FillTab(PageStoreTab.Heros);

                        _btnBlock = false;

                    }));

                }

                if (_btnBackgrounds._bg.textureRect.Contains(_btnBackgrounds._bg.GetLocalTouchPosition(touch)) && !_btnBlock && !_btnBackgrounds._selected)
                {

                    Main.MANAGER_SOUND.PlayTap();

                    _btnBlock = true;

                    _btnCoins.Deselect();
                    _btnIceCreamSets.Deselect();
                    _btnHeros.Deselect();
                    _btnBackgrounds.Select();

                    Go.to(_btnBackgrounds, 0.1f, new TweenConfig().floatProp("x", _btnBackgrounds.x, false)
                    .onComplete((at) =>
                    {

                        FillTab(PageStoreTab.Backgrounds);

                        _btnBlock = false;

                    }));

                }

                // Rows are found by scanning the scroll content for StoreBlock children; each pass
                // builds a fresh dummy block only to get its type.
                for (int i = 0; i < _scrollContainer.contentContainer.GetChildCount(); i++)
                {

                    StoreBlock sb = new StoreBlock(new StoreProduct(StoreProductType.ConsumableInApp, "", "", "", "", "sp_b_pinky"));

                    if (_scrollContainer.contentContainer.GetChildAt(i).GetType() == sb.GetType())
                    {

                        StoreBlock tmpSB = (StoreBlock)_scrollContainer.contentContainer.GetChildAt(i);

                        // After Tap, the row's action runs when a 0.3-second tween to the button's
                        // own x completes; the closure holds the tapped row.
                        if (tmpSB._storeButton.MyGetTextureRect().Contains(tmpSB._storeButton.MyGetLocalTouchPosition(touch)))
                        {

                            tmpSB._storeButton.Tap();

                            Go.to(tmpSB._storeButton, .3f, new TweenConfig().floatProp("x", tmpSB._storeButton.x, false)
                            .onComplete((at) =>
                            {

                                if (tmpSB._sp.GetStoreProductType() == StoreProductType.InGameGoods)
                                {

                                    // An owned but unselected good becomes the active choice;
                                    // tapping an already selected good does nothing.
                                    if (tmpSB._sp.DoIOwnIt() && !tmpSB._storeButton.GetSelection())
                                    {

                                        ChangeSelection(tmpSB._sp.GetID());

                                    }

                                    if (!tmpSB._sp.DoIOwnIt())
                                    {

                                        // If the good is not owned, the code tries to pay with
                                        // coins. On success the row is marked owned and the tab is
                                        // rebuilt in place, which registers the row for selection;
                                        // this tap does not make the new good active. On failure,
                                        // buying coins is offered only when the store is
                                        // reachable, the same check Start uses.
                                        if (Main.MANAGER_INGAMEPROD.Buy(tmpSB._sp))
                                        {
                                            tmpSB._sp.OwnProduct();

                                            tmpSB.UpdateAfterOwnage();

                                            this.FillTab(_currentTab, true);

                                            CheckGameAchievements();

                                        }
                                        else
                                        {
                                            if (!Main.MANAGER_STORE.IsConnectionError() && Main.MANAGER_STORE.IsBillingSupported())
                                            {
                                                _infoBox.Open("Not enought coins.\n\nDo you want to buy some?", this, "BUY_COINS", InfoBoxType.CancelOK);
                                            }
                                            else
                                            {
                                                _infoBox.Open("Not enought coins.", this, "BUY_COINS", InfoBoxType.Cancel);
                                            }
                                        }

                                    }

                                }

                                // The video reward itself is not granted here.
                                if (tmpSB._sp.GetStoreProductType() == StoreProductType.WatchForReward)
                                {
                                    if (Main.MANAGER_WATCHAD.IsAvailable(WatchAdForRewardType.Coins))
                                    {

                                        Main.MANAGER_WATCHAD.WatchVideoForReward(WatchAdForRewardType.Coins);

                                    }
                                    else
                                    {

                                        _infoBox.Open("Free offer is not available right now.\n Please try later.", this, "WATCH_AD", InfoBoxType.OK);

                                    }
                                }

                                // The coin reward and the achievement are granted only on the
                                // first tap, after which the product counts as owned. Every tap,
                                // first or later, opens the matching sharing page.
                                if (tmpSB._sp.GetStoreProductType() == StoreProductType.LikeForReward || tmpSB._sp.GetStoreProductType() == StoreProductType.FollowForReward)
                                {

                                    if (!tmpSB._sp.DoIOwnIt())
                                    {

                                        tmpSB._sp.OwnProduct();

                                        tmpSB.UpdateAfterOwnage();

                                        this.FillTab(_currentTab, true);

                                        // The reward is the product's price field read as an
                                        // integer, which is 500 for both social entries.
                                        Main.MANAGER_COINS.AddCoins(tmpSB._sp.GetPriceInt(), false);

                                        if (tmpSB._sp.GetStoreProductType() == StoreProductType.LikeForReward)
                                        {
                                            Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.IceCreamFriend);
                                        }
                                        else
                                        {
                                            Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.IceCreamFollower);
                                        }

                                    }

                                    if (tmpSB._sp.GetStoreProductType() == StoreProductType.LikeForReward)
                                    {

                                        Main.MANAGER_SHARING.Facebook();

                                    }
                                    else
                                    {

                                        Main.MANAGER_SHARING.Twitter();

                                    }

                                }

                                // Real-money coin packs: this only starts the purchase, and the
                                // coins arrive through eventManagerStoreOnProductBought. An ID not
                                // listed here starts nothing.
                                if (tmpSB._sp.GetStoreProductType() == StoreProductType.ConsumableInApp)
                                {

                                    if (tmpSB._sp.GetID() == "SPCCoinsPack1")
                                    {

                                        Main.MANAGER_STORE.Buy(StoreProductIDs.COINS1);

                                    }

                                    if (tmpSB._sp.GetID() == "SPCCoinsPack2")
                                    {

                                        Main.MANAGER_STORE.Buy(StoreProductIDs.COINS2);

                                    }

                                    if (tmpSB._sp.GetID() == "SPCCoinsPack3")
                                    {

                                        Main.MANAGER_STORE.Buy(StoreProductIDs.COINS3);

                                    }

                                }

                                // Permanent purchases start only while not owned, so an owned
                                // doubler or unlimited mode cannot be bought again from this page.
                                if (tmpSB._sp.GetStoreProductType() == StoreProductType.PermanentInApp)
                                {

                                    if (tmpSB._sp.GetID() == "SPCCoinDoubler" && !tmpSB._sp.DoIOwnIt())
                                    {

                                        Main.MANAGER_STORE.Buy(StoreProductIDs.DOUBLER);

                                    }

                                    if (tmpSB._sp.GetID() == "SPCUnlockAll" && !tmpSB._sp.DoIOwnIt())
                                    {

                                        Main.MANAGER_STORE.Buy(StoreProductIDs.UNLIMITED);

                                    }

                                }

                                if (tmpSB._sp.GetStoreProductType() == StoreProductType.RestorePurchases)
                                {

                                    // Restore is requested with NOTHING as the product ID.
                                    Main.MANAGER_STORE.Restore(StoreProductIDs.NOTHING);

                                }

                            }));

                        }

                    }

                }

            }

        }

    }

}
