/// <summary>
/// Three menu panel identifiers, numbered 0 to 2 by declaration order.
/// </summary>
public enum MenuPanelID
{
    Sign,
    Achieve,
    Task,
}
