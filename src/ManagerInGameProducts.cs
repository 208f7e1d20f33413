/*
 * Buys store items with in-game coins, spending the price only when the coin balance covers it.
 */
using UnityEngine;

public class ManagerInGameProducts : MonoBehaviour
{
    #region Main
    private void Start()
    {

    }
    #endregion Main

    #region Methods

    /// <summary>
    /// Only a price above the balance fails, so a price equal to the balance succeeds.
    /// </summary>
    public bool Buy( StoreProduct sp )
    {
        if ( sp.GetPriceInt() > Main.MANAGER_COINS.GetCoins() )
            return false;
        else
        {
            Main.MANAGER_COINS.UseCoins( sp.GetPriceInt() );
            return true;
        }
    }

    #endregion Methods
}
