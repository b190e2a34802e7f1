/*
 * The currency a purchase is made with, gold or diamond, in Assets.Scripts.Logic.
 */
namespace Assets.Scripts.Logic
{
    //should manager together with StoreConversionType
    public enum BuyItemType
    { 
        Gold,
        Diamond
    }
}
