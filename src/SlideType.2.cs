/// <summary>
/// Slide modes per view, per page or free, numbered 0 to 2.
/// </summary>
public enum SlideType
{
    PerView,
    PerPage,
    Free,
}
