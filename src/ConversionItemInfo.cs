using UnityEngine;

public class ConversionItemInfo
{

    public int ItemId { get; set; }
    public int ArrayId { get; set; }
    public ConversionItemType ItemType { get; set; }

    //1. used only for 3 part of this  UI,  HAS NO use for AllGoldItems and AllDiamondItems

    public Texture MainTokenIcon { get; set; } //icon texture will show like below image: {Dimond1 , Glod1}
    public int SpecialValue { get; set; }
    public Texture SellTokenIcon { get; set; } //the token for you get      {X258}   
    public string SellTokenCount { get; set; }
    public Texture PayTokenIcon { get; set; } //the token that you need to  pay {$57.8}  
    public string PayTokenCount { get; set; }

    public bool HasNotRetiving { get; set; }

    //2. used for only "AllGoldItems" and "AllDiamondItems"
    public bool SelectState { get; set; }
}
