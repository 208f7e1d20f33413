/*
 * Builds one store entry card for a StoreProduct: a coloured header strip with name and price and
 * a lower strip with image and description, capped top and bottom. It also adds a StoreButton
 * whose type depends on the product's kind and whether it is owned. The price is drawn either as
 * real money or as a coin amount with a coin icon, and owned permanent items hide their price.
 * After a purchase, UpdateAfterOwnage switches in-game goods to a Select button, and UpdateColors
 * re-reads the palette for the strips and the button. The product and button are public so a store
 * screen can handle taps and selection.
 */
using UnityEngine;

public class StoreBlock : FContainer
{
    private FSprite _up;
    private FSprite _dn;

    private FRepeatSprite _top;
    private FRepeatSprite _btm;

    private FSprite _coin;
    private FLabel _price;
    private FLabel _name;
    private FLabel _desc;
    private FSprite _img;

    public StoreProduct _sp;
    private StoreButtonType _storeButtonType;
    public StoreButton _storeButton;

    public StoreBlock(StoreProduct sp)
    {
        _sp = sp;

        OnInit();
    }

    private void OnInit()
    {
        shouldSortByZ = true;

        _up = new FSprite("store_up");
        _up.SetAnchor(.5f, 1f);
        // Parts stack downward from y -10: the top cap, the 16-unit header, then the 41-unit body.
        // Each starts one unit above the previous part's bottom edge, so they overlap without a
        // gap.
        _up.SetPosition(0, -10);
        _up.color = ManagerColor.Get(MyColor.ButtonInside);
        _up.sortZ = 1;

        AddChild(_up);

        _top = new FRepeatSprite("Images/square", 300, 16);
        _top.SetAnchor(.5f, 1f);
        _top.SetPosition(0, -10 - _up.height + 1);
        _top.color = ManagerColor.Get(MyColor.ButtonInside);
        _top.sortZ = 2;

        AddChild(_top);

        _btm = new FRepeatSprite("Images/square", 300, 41);
        _btm.SetAnchor(.5f, 1f);
        _btm.SetPosition(0, _top.y - _top.height + 1);
        _btm.color = ManagerColor.Get(MyColor.ButtonBackground);
        _btm.sortZ = 3;

        AddChild(_btm);

        _dn = new FSprite("store_up");
        _dn.SetAnchor(.5f, 1f);
        // The bottom cap reuses the top cap texture flipped with scaleY -1, placed 9 units below
        // the body's bottom edge.
        _dn.SetPosition(0, _btm.y - _btm.height - 9);
        _dn.color = ManagerColor.Get(MyColor.ButtonBackground);
        _dn.sortZ = 1;
        _dn.scaleY = -1;

        AddChild(_dn);

        // The button type follows product kind and ownership. For example, an owned InGameGoods
        // item gets Select and an unowned one gets Buy, while owned Like and Follow items get
        // Visit. Consumables, restore and watch items ignore ownership.
        switch (_sp.GetStoreProductType())
        {
            case StoreProductType.ConsumableInApp: _storeButtonType = StoreButtonType.Buy; break;
            case StoreProductType.PermanentInApp: _storeButtonType = _sp.DoIOwnIt() ? StoreButtonType.Purchased : StoreButtonType.Buy; break;
            case StoreProductType.InGameGoods: _storeButtonType = _sp.DoIOwnIt() ? StoreButtonType.Select : StoreButtonType.Buy; break;
            case StoreProductType.LikeForReward: _storeButtonType = _sp.DoIOwnIt() ? StoreButtonType.Visit : StoreButtonType.Like; break;
            case StoreProductType.FollowForReward: _storeButtonType = _sp.DoIOwnIt() ? StoreButtonType.Visit : StoreButtonType.Follow; break;
            case StoreProductType.RestorePurchases: _storeButtonType = StoreButtonType.Restore; break;
            case StoreProductType.WatchForReward: _storeButtonType = StoreButtonType.Watch; break;
            default: _storeButtonType = StoreButtonType.Watch; break;
        }

        _storeButton = new StoreButton(_storeButtonType);
        // The button is right-aligned 8 units inside the card's right edge and lifted 10 units
        // above the bottom cap's anchor.
        _storeButton.SetPosition(_up.width / 2 - _storeButton.GetWidth() / 2 - 8, _dn.y + _storeButton.GetHeight() / 2 + 10);
        _storeButton.sortZ = 4;

        AddChild(_storeButton);

        _name = new FLabel("Small", _sp.GetName());
        _name.alignment = FLabelAlignment.Left;
        _name.SetPosition(-_up.width / 2 + 8, _top.y - 4);
        _name.color = ManagerColor.Get(MyColor.ButtonBackground);
        _name.sortZ = 5;

        AddChild(_name);

        _desc = new FLabel("Small", _sp.GetDescription());
        _desc.SetAnchor(0, 1);
        _desc.alignment = FLabelAlignment.Left;
        // The description starts 50 units in from the left, leaving room for the product image
        // placed 8 units in.
        _desc.SetPosition(-_up.width / 2 + 50, _btm.y - 8);
        _desc.color = ManagerColor.Get(MyColor.DescriptionText);
        _desc.sortZ = 5;

        AddChild(_desc);

        // The price counts as money unless the product is an unowned coin-priced kind (in-game
        // goods, like, follow, watch). Only in that case is the coin icon added and the price
        // drawn in the Coins font and coin colour.
        bool isMoney = true;
        if (!_sp.DoIOwnIt())
        {
            if (_sp.GetStoreProductType() == StoreProductType.InGameGoods ||                
                _sp.GetStoreProductType() == StoreProductType.LikeForReward ||
                _sp.GetStoreProductType() == StoreProductType.FollowForReward ||
                _sp.GetStoreProductType() == StoreProductType.WatchForReward)
                isMoney = false;
        }

        _coin = new FSprite("coin");
        _coin.SetAnchor(1, 0.5f);
        _coin.SetPosition(_up.width / 2 - 8, _top.y - 3);
        _coin.sortZ = 5;

        if (!isMoney)
            AddChild(_coin);

        _price = new FLabel(isMoney ? "Small" : "Coins", _sp.GetPrice());
        _price.alignment = FLabelAlignment.Right;
        // Money prices end 8 units from the right edge. Coin prices end 3 units left of the coin
        // icon, which is itself right-anchored at that edge.
        _price.SetPosition(isMoney ? _up.width / 2 - 8 : _coin.x - _coin.width - 3, _top.y - 4);
        _price.color = isMoney ? ManagerColor.Get(MyColor.MoneyReal) : ManagerColor.Get(MyColor.MoneyCoins);
        _price.sortZ = 5;

        AddChild(_price);

        // Owned in-game, follow, like and permanent products hide both the price and the coin.
        if (_sp.DoIOwnIt())
        {
            if (_sp.GetStoreProductType() == StoreProductType.InGameGoods ||
                _sp.GetStoreProductType() == StoreProductType.FollowForReward ||
                _sp.GetStoreProductType() == StoreProductType.LikeForReward ||
                _sp.GetStoreProductType() == StoreProductType.PermanentInApp)
            {
                _coin.isVisible = false;
                _price.isVisible = false;
            }
        }

        _img = new FSprite(_sp.GetImgName());
        // The image is left-aligned 8 units inside the body strip and centred 4 units below the
        // strip's vertical middle.
        _img.SetPosition(_btm.x - _btm.width / 2 + 8 + _img.width / 2, _btm.y - _btm.height / 2 - 4);
        _img.sortZ = 6;

        AddChild(_img);
    }

    public float GetHeight()
    {
        // The height is the sum of the two caps and both strips; the one-unit overlaps and the 10
        // and 9 unit offsets are not subtracted.
        return _up.height * 2 + _top.height + _btm.height;
    }

    public void UpdateColors()
    {
        // Only the strips and the button are recoloured; the labels keep the colours set in
        // OnInit.
        _up.color = ManagerColor.Get(MyColor.ButtonInside);
        _top.color = ManagerColor.Get(MyColor.ButtonInside);
        _btm.color = ManagerColor.Get(MyColor.ButtonBackground);
        _dn.color = ManagerColor.Get(MyColor.ButtonBackground);

        _storeButton.UpdateColors();
    }

    public void UpdateAfterOwnage()
    {
        // in-app chicken:
        if (_sp.DoIOwnIt() && _sp.GetStoreProductType() == StoreProductType.InGameGoods)
        {
            _coin.isVisible = false;
            _price.isVisible = false;

            _storeButton.UpdateType(StoreButtonType.Select);
            _storeButton.UpdateColors();
        }
    }
}
