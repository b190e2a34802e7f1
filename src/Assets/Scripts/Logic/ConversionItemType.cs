/*
 * Buy-gold and buy-diamond choices, numbered 0 and 1 by declaration order, in the
 * Assets.Scripts.Logic namespace used by store dialogs.
 */
namespace Assets.Scripts.Logic
{
    /// <summary>
    /// for GUI or something else to check which turn of dialog we are trying to send
    /// </summary>
    public enum ConversionItemType
    { 
        // notes is targeting the parameter : diamond_count or gold_count
        // these types are for initilizing dialog [StoreBaseForm([{1}].BUYGOLD,[dialog things],notes)]
        BUY_GOLD,
        BUY_DIAMOND
    }
}
