/*
 * Scrolls a row of equal-width views sideways inside a fixed rect by touch, then eases the row to
 * rest on an item boundary. Each OnDraw call advances a three-state machine (idle, finger
 * dragging, auto sliding) and then draws every view offset by currentPosX, which is 0 at the first
 * item and grows more negative as the row moves left. SetViewAttribute must run before any slide,
 * because every step multiplies or divides by itemWidth; the constructor runs it only for a
 * non-empty list, otherwise the first AddView does. SlideNext and SlidePrevious reuse the
 * auto-slide state to step one item.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorizontalTouchSlidePanel
{
	/// <summary>
	/// Set once the current touch has moved and cleared when a new one begins; while set, views are
	/// drawn as not interactive so a drag isn't taken as a tap.
	/// </summary>
	private bool fingerSlide;
	private bool active = true;
	private bool enableSlide = true;
	private Rect rect;
	private float width;
	private float interval;
	private float itemWidth;
	private float autoSlideSpeed;
	private int itemsPerPage;
	private SlideType slideType;
	private Vector3 startClickPos = Vector3.zero;
	private List<ITouchSlidePanelView> views;
	/// <summary>
	/// Horizontal offset of the first view; at rest it lies between -maxPosX and 0, while a drag
	/// may overshoot either end.
	/// </summary>
	private float currentPosX;
	private float lastMouseX;
	private float currentSlideSpeed;
	private float autoSlideTargetPos;
	private bool autoSlideLeft;
	private bool slideBack;
	/// <summary>
	/// Furthest leftward scroll: the width taken by the items that don't fit on one page.
	/// </summary>
	private float maxPosX;
	private int currentPage;
	private int totalPage;
	private int currentIndex;
	private SlideState currentState;

	public bool Active
	{
		set
		{
			active = value;
			enableSlide = value;
		}
	}

	public bool EnableSlide
	{
		set
		{
			enableSlide = value;
		}
	}

	public List<ITouchSlidePanelView> Views
	{
		get
		{
			return views;
		}
		set
		{
			views = value;
		}
	}

	public int CurrentPage
	{
		get
		{
			return currentPage;
		}
	}

	public int TotalPage
	{
		get
		{
			return totalPage;
		}
	}

	public int CurrentIndex
	{
		get
		{
			return currentIndex;
		}
		set
		{
			// Jumps straight to the item without animation or clamping, then recomputes page and
			// index from the new offset.
			currentPosX = -value * itemWidth;
			PageUpdate();
		}
	}

	public HorizontalTouchSlidePanel(Rect rect, List<ITouchSlidePanelView> contents, float interval = 0f, float autoSpeed = 200f)
	{
		active = true;
		this.rect = new Rect(rect);
		this.interval = interval;
		autoSlideSpeed = autoSpeed;
		views = contents;
		currentPage = 0;
		currentIndex = 0;
		// With an empty list the sizes stay zero until the first AddView.
		if (contents.Count > 0)
		{
			SetViewAttribute(contents[0].Width);
		}
	}

	public void AddView(ITouchSlidePanelView view)
	{
		views.Add(view);
		// Once a width is in use it is kept; only a panel without one takes it from the first
		// view.
		if (width == 0f)
		{
			SetViewAttribute(views[0].Width);
		}
		else
		{
			SetViewAttribute(width);
		}
	}

	/// <summary>
	/// Derives the layout from one item width: rect width 800, width 180 and interval 20 give
	/// itemWidth 200 and 4 items per page, so 10 views make (10+3)/4 = 3 pages and maxPosX = 200 ×
	/// 6 = 1200.
	/// </summary>
	private void SetViewAttribute(float viewWidth)
	{
		width = viewWidth;
		itemWidth = width + interval;
		itemsPerPage = (int)(rect.width / itemWidth);
		totalPage = (views.Count + itemsPerPage - 1) / itemsPerPage;
		maxPosX = itemWidth * (float)(views.Count - itemsPerPage);
	}

	public void SlideNext()
	{
		// Truncated count of items scrolled past: at currentPosX -400 with itemWidth 200 it is 2,
		// and the step is taken while 2 < views.Count - itemsPerPage, so stepping stops once the
		// last item is in view.
		int firstIndex = (int)(0f - currentPosX / itemWidth);
		if (firstIndex < views.Count - itemsPerPage)
		{
			autoSlideTargetPos = -(firstIndex + 1) * itemWidth;
			autoSlideLeft = true;
			// Starts at a fixed speed toward the target; AutoSlideUpdate then eases it toward
			// autoSlideSpeed.
			currentSlideSpeed = -300f;
			currentState = SlideState.AutoSlide;
		}
	}

	public void SlidePrevious()
	{
		int firstIndex = (int)(0f - currentPosX / itemWidth);
		// Stepping back is possible only while at least one item lies left of the view.
		if (firstIndex > 0)
		{
			autoSlideTargetPos = -(firstIndex - 1) * itemWidth;
			autoSlideLeft = false;
			currentSlideSpeed = 300f;
			currentState = SlideState.AutoSlide;
		}
	}

	public void OnDraw()
	{
		if (active)
		{
			Update();
		}
		// While inactive, an empty Label-styled button covers the panel before the views are
		// drawn, so it takes clicks in that area.
		if (!active)
		{
			GUI.Button(rect, string.Empty, "Label");
		}
		int index = 0;
		foreach (ITouchSlidePanelView view in views)
		{
			// Each view sits one itemWidth right of the previous one, shifted by the scroll; views
			// are interactive only when active and not mid-drag.
			view.OnDrawView(currentPosX + index * itemWidth, 0f, !fingerSlide && active);
			index++;
		}
	}

	private void Update()
	{
		if (Input.touchCount == 1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				fingerSlide = false;
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				fingerSlide = true;
			}
		}
		switch (currentState)
		{
		case SlideState.None:
			NoneUpdate();
			break;
		case SlideState.FingerSlide:
			FingerSlideUpdate();
			break;
		case SlideState.AutoSlide:
			AutoSlideUpdate();
			break;
		}
	}

	private void NoneUpdate()
	{
		if (enableSlide && Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
		{
			Vector3 vector = Input.touches[0].position;
			// Touch positions count y from the screen bottom while the GUI rect counts from the
			// top, so y is flipped before the hit test.
			vector.y = (float)Screen.height - vector.y;
			if (rect.Contains(vector))
			{
				lastMouseX = vector.x;
				currentState = SlideState.FingerSlide;
			}
		}
	}

	private void FingerSlideUpdate()
	{
		// With no touch left, the last x is reused so this frame adds no movement.
		Vector3 vector = (Input.touchCount > 0) ? (Vector3)Input.touches[0].position : new Vector3(lastMouseX, 0f, 0f);
		float moveX = vector.x - lastMouseX;
		float damping = 1f;
		// Past either end the drag is damped by the overshoot: 10 px beyond 0 gives damping
		// 1/(1+4) = 0.2, so a 10 px finger move shifts the row 2 px.
		if (currentPosX > 0f)
		{
			damping = 1f / (1f + currentPosX * 0.4f);
		}
		else if (currentPosX < (0f - maxPosX))
		{
			damping = 1f / (1f + (0f - maxPosX - currentPosX) * 0.4f);
		}
		currentPosX += moveX * damping;
		lastMouseX = vector.x;
		vector.y = (float)Screen.height - vector.y;
		// The drag ends when the finger lifts, leaves the rect, or sliding is disabled; the last
		// frame's movement times 30 becomes the launch speed.
		if (Input.touchCount == 0 || Input.touches[0].phase == TouchPhase.Ended || !rect.Contains(vector) || !enableSlide)
		{
			currentState = SlideState.AutoSlide;
			currentSlideSpeed = moveX * 30f;
			// Overshoot at the start springs back to 0: rightward speed is kept up to 500,
			// leftward speed is dropped, and the lerp in AutoSlideUpdate turns it around.
			if (currentPosX > 0f)
			{
				autoSlideTargetPos = 0f;
				autoSlideLeft = true;
				currentSlideSpeed = Mathf.Clamp(currentSlideSpeed, 0f, 500f);
				return;
			}
			if (currentPosX < 0f - maxPosX)
			{
				autoSlideTargetPos = 0f - maxPosX;
				autoSlideLeft = false;
				currentSlideSpeed = Mathf.Clamp(currentSlideSpeed, -500f, 0f);
				return;
			}
			int firstIndex = (int)(0f - currentPosX / itemWidth);
			// A move over 50 px in the last frame counts as a flick and snaps one boundary in its
			// direction: at -450 with itemWidth 200, firstIndex is 2, so a rightward flick targets
			// -400 and a leftward one -600.
			if (Mathf.Abs(moveX) > 50f)
			{
				if (currentSlideSpeed > 0f)
				{
					autoSlideTargetPos = -firstIndex * itemWidth;
					autoSlideLeft = false;
					currentSlideSpeed = Mathf.Clamp(currentSlideSpeed, 0f, 500f);
				}
				else
				{
					autoSlideTargetPos = -(firstIndex + 1) * itemWidth;
					autoSlideLeft = true;
					currentSlideSpeed = Mathf.Clamp(currentSlideSpeed, -500f, 0f);
				}
				return;
			}
			// A slow release snaps to the nearer boundary: at -450 the offset is 50, under half of
			// 200, so the row returns to -400.
			float offset = 0f - currentPosX - firstIndex * itemWidth;
			if (offset > itemWidth * 0.5f)
			{
				autoSlideTargetPos = -(firstIndex + 1) * itemWidth;
				autoSlideLeft = true;
			}
			else
			{
				autoSlideTargetPos = -firstIndex * itemWidth;
				autoSlideLeft = false;
			}
		}
	}

	private void AutoSlideUpdate()
	{
		// A new touch inside the rect takes over the drag, though this call's auto step below
		// still applies.
		if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
		{
			Vector3 vector = Input.touches[0].position;
			vector.y = (float)Screen.height - vector.y;
			if (rect.Contains(vector))
			{
				lastMouseX = vector.x;
				currentState = SlideState.FingerSlide;
			}
		}
		if (autoSlideLeft)
		{
			// Speed closes 40% of the gap to autoSlideSpeed per call and the position advances by
			// a fixed 0.0333 of it, not scaled by frame time: from -300 with autoSlideSpeed 200
			// the speed becomes -260 and the row moves about 8.7 px.
			currentSlideSpeed = Mathf.Lerp(currentSlideSpeed, 0f - autoSlideSpeed, 0.4f);
			currentPosX += currentSlideSpeed * 0.0333f;
			// Passing the target ends the slide exactly on it and refreshes page and index.
			if (currentPosX < autoSlideTargetPos)
			{
				currentPosX = autoSlideTargetPos;
				currentState = SlideState.None;
				PageUpdate();
			}
		}
		else
		{
			currentSlideSpeed = Mathf.Lerp(currentSlideSpeed, autoSlideSpeed, 0.4f);
			currentPosX += currentSlideSpeed * 0.0333f;
			if (currentPosX > autoSlideTargetPos)
			{
				currentPosX = autoSlideTargetPos;
				currentState = SlideState.None;
				PageUpdate();
			}
		}
	}

	private void PageUpdate()
	{
		// Adding 1 keeps a position that float error leaves just short of a boundary on the
		// intended item: -399.9999 / 200 would truncate to 1, but (399.9999 + 1) / 200 truncates
		// to 2.
		currentPage = (int)((0f - currentPosX + 1f) / ((float)itemsPerPage * itemWidth));
		currentIndex = (int)((0f - currentPosX + 1f) / itemWidth);
	}

	private enum SlideState
	{
		None,
		FingerSlide,
		AutoSlide
	}
}
