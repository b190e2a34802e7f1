/// <summary>
/// A panel view that reports its size and draws from a start point.
/// </summary>
public interface ITouchSlidePanelView
{
	float Width { get; }
	float Height { get; }
	void OnDrawView(float startX, float startY, bool buttonActive = true);
}
