/// <summary>
/// States of a day button, numbered 0 to 2: normal, clicked, or holding a reward.
/// </summary>
public enum DayBtnState{
    Normal,
    Cilcked,
    HasReward  
}
