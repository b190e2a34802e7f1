using UnityEngine;

public class NotEnoughtInfo
{
    public WarnType WarnType { get; set; }
    public int   CurrValue { get; set; }
    public Texture TokenIcon { get; set; }//when try to show not enough token, "token" store the icon needed
    public int   ArrayId { get; set; }
    public ConversionItemType ConversionType { get; set; }
}
