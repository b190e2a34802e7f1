/// <summary>
/// In-app payment plugin choices with fixed explicit values from 0 to 8.
/// </summary>
public enum IAPPlugin
{
    Test = 0,
    None = 1,
    StoreKit = 2,
    IAppPay = 3,
    AndriodAppPay = 4,
    NbPay = 5,
    xiaomiPay = 6,
	UnicomPay = 7,
	ThreehundredAndSixty = 8
}
