/// <summary>
/// Five boutique levels, One through Five, stored zero-based as 0 to 4.
/// </summary>
public enum BoutiqueLevel{
 
        One = 0,
        Two = 1 ,
        Three = 2 ,
        Four = 3 ,
        Five = 4 ,
}
