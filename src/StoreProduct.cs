/*
 * Holds one store item's kind, id, texts, price and image, and keeps its ownership in PlayerPrefs
 * under the item's id. The constructor seeds that key on first run and reads it back, and
 * OwnProduct sets it to 1, so ownership of persisted kinds survives restarts. Default,
 * WatchForReward and RestorePurchases never write to PlayerPrefs.
 */
using UnityEngine;

public class StoreProduct
{
    private StoreProductType _type;
    private string _id;

    private string _name;
    private string _desc;
    private string _price;
    private string _img;

    private string _descAfterOwnage;
    private bool _alreadyOwn;

    public StoreProduct(StoreProductType type, string id, string name, string desc, string price, string img, bool alreadyOwn = false, string descAfterOwnage = "")
    {
        _type = type;
        _id = id;
        _name = name;
        _desc = desc;
        _price = price;
        _img = img;

        _descAfterOwnage = descAfterOwnage;
        _alreadyOwn = alreadyOwn;

        // store the initial ownership state
        if (_type != StoreProductType.Default && _type != StoreProductType.WatchForReward && _type != StoreProductType.RestorePurchases && !PlayerPrefs.HasKey(_id))
            PlayerPrefs.SetInt(_id, _alreadyOwn ? 1 : 0);

        // A stored 1 overrides the argument, while a stored 0 leaves it as passed, so ownership
        // can only be gained here, never lost.
        if (PlayerPrefs.GetInt(_id) == 1)
            _alreadyOwn = true;
    }

    public StoreProductType GetStoreProductType() { return _type; }
    public string GetID() { return _id; }

    public string GetName() { return _name; }

    /// <summary>
    /// Owned items show the after-ownership text when one was supplied; otherwise they show the
    /// normal description.
    /// </summary>
    public string GetDescription()
    {
        if (!_alreadyOwn)
        {
            return _desc;
        }
        else
        {
            if (_alreadyOwn && _descAfterOwnage == string.Empty)
            {
                return _desc;
            }
            else
            {
                return _descAfterOwnage;
            }
        }
    }

    public string GetPrice() { return _price; }
    /// <summary>
    /// Non-numeric prices, such as a formatted real-money string, parse to 0.
    /// </summary>
    public int GetPriceInt() { int price = 0; int.TryParse(_price, out price); return price; }

    public string GetImgName() { return _img; }

    public bool DoIOwnIt() { return _alreadyOwn; }

    public void OwnProduct()
    {
        _alreadyOwn = true;

        // For non-persisted kinds, ownership still changes in memory but is not saved, so the next
        // construction starts from the passed value again.
        if (_type != StoreProductType.Default && _type != StoreProductType.WatchForReward && _type != StoreProductType.RestorePurchases)
            PlayerPrefs.SetInt(_id, 1);
    }
}
