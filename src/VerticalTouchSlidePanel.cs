/*
 * Scrolls a column of equal-height views up and down inside a fixed rect by touch and eases it to
 * rest on an item boundary. Each OnDraw call advances an idle, dragging or auto-sliding state,
 * then draws view i at currentPosY + i × itemHeight, where currentPosY is 0 at the top and becomes
 * negative as content moves up. Touch y is flipped so every vertical position is counted from the
 * screen top. SetViewAttribute must have run, from the constructor or AddView, before any slide,
 * since each step depends on itemHeight and maxPosY.
 */
using System.Collections.Generic;
using UnityEngine;

public class VerticalTouchSlidePanel
{
	/// <summary>
	/// Set while the current touch moves and cleared when it begins or ends; views are drawn
	/// non-interactive while set.
	/// </summary>
	private bool fingerSlide;
	private bool active = true;
	private bool enableSlide = true;
	private Rect rect;
	private float height;
	private float interval;
	private float itemHeight;
	private float autoSlideSpeed;
	private int itemsPerPage;
	private SlideType slideType;
	private Vector3 startClickPos = Vector3.zero;
	private List<ITouchSlidePanelView> views;
	/// <summary>
	/// Offset of the first view; at rest between -maxPosY and 0, overshooting either end during a
	/// drag.
	/// </summary>
	private float currentPosY;
	/// <summary>
	/// Last touch y in GUI coordinates, already flipped from screen space.
	/// </summary>
	private float lastMouseY;
	private float currentSlideSpeed;
	private float autoSlideTargetPos;
	private bool autoSlideUp;
	private bool slideBack;
	private float maxPosY;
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

	public float SlidePosPercentage
	{
		get
		{
			// Scroll progress from 0 at the top to 1 at the end: with maxPosY 1200 and currentPosY
			// -600 it returns 0.5.
			return (0f - currentPosY) / maxPosY;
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
			// Jumps to the item without animation or clamping.
			currentPosY = -value * itemHeight;
			PageUpdate();
		}
	}

	public VerticalTouchSlidePanel(Rect rect, List<ITouchSlidePanelView> contents, float interval = 0f, float autoSpeed = 200f)
	{
		this.rect = new Rect(rect);
		this.interval = interval;
		autoSlideSpeed = autoSpeed;
		views = contents;
		currentPage = 0;
		currentIndex = 0;
		if (contents.Count > 0)
		{
			SetViewAttribute(contents[0].Height);
		}
	}

	public void AddView(ITouchSlidePanelView view)
	{
		views.Add(view);
		// Every added view recomputes the layout from the first view's height.
		SetViewAttribute(views[0].Height);
	}

	/// <summary>
	/// Example: rect height 600, height 130 and interval 20 give itemHeight 150 and 4 per page, so
	/// 9 views make (9+3)/4 = 3 pages and maxPosY 750.
	/// </summary>
	private void SetViewAttribute(float viewHeight)
	{
		height = viewHeight;
		itemHeight = height + interval;
		itemsPerPage = (int)(rect.height / itemHeight);
		totalPage = (views.Count + itemsPerPage - 1) / itemsPerPage;
		maxPosY = itemHeight * (float)(views.Count - itemsPerPage);
	}

	public void OnDraw()
	{
		if (active)
		{
			Update();
		}
		if (!active)
		{
			// While inactive, an empty Label-styled button drawn before the views takes clicks on
			// the panel area.
			GUI.Button(rect, string.Empty, "Label");
		}
		int index = 0;
		foreach (ITouchSlidePanelView view in views)
		{
			view.OnDrawView(0f, currentPosY + index * itemHeight, !fingerSlide);
			index++;
		}
	}

	private void Update()
	{
		if (Input.touchCount == 1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				fingerSlide = true;
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Began)
			{
				fingerSlide = false;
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
			// Touch y counts from the screen bottom, the rect from the top, so y is flipped before
			// the hit test.
			vector.y = (float)Screen.height - vector.y;
			if (rect.Contains(vector))
			{
				lastMouseY = vector.y;
				currentState = SlideState.FingerSlide;
			}
		}
	}

	private void FingerSlideUpdate()
	{
		// Without a touch, a point is built whose flipped y equals lastMouseY, giving zero
		// movement this frame.
		Vector3 vector = (Input.touchCount > 0) ? (Vector3)Input.touches[0].position : new Vector3(0f, (float)Screen.height - lastMouseY, 0f);
		vector.y = (float)Screen.height - vector.y;
		float moveY = vector.y - lastMouseY;
		float damping = 1f;
		// Overshoot damps the drag: 10 px past the top gives 1/(1+4) = 0.2, so a 10 px finger move
		// shifts the column 2 px.
		if (currentPosY > 0f)
		{
			damping = 1f / (1f + currentPosY * 0.4f);
		}
		else if (currentPosY < 0f - maxPosY)
		{
			damping = 1f / (1f + (0f - maxPosY - currentPosY) * 0.4f);
		}
		currentPosY += moveY * damping;
		lastMouseY = vector.y;
		// Ends the drag on lift, on leaving the rect, or when sliding is disabled; the last move
		// times 30 is the launch speed.
		if (Input.touchCount == 0 || Input.touches[0].phase == TouchPhase.Ended || !rect.Contains(vector) || !enableSlide)
		{
			currentState = SlideState.AutoSlide;
			currentSlideSpeed = moveY * 30f;
			// Overshoot past the top springs back to 0, keeping any downward speed up to 500 for
			// the lerp to reverse.
			if (currentPosY > 0f)
			{
				autoSlideTargetPos = 0f;
				autoSlideUp = true;
				currentSlideSpeed = Mathf.Clamp(currentSlideSpeed, 0f, 500f);
				return;
			}
			if (currentPosY < 0f - maxPosY)
			{
				autoSlideTargetPos = 0f - maxPosY;
				autoSlideUp = false;
				currentSlideSpeed = Mathf.Clamp(currentSlideSpeed, -500f, 0f);
				return;
			}
			int firstIndex = (int)(0f - currentPosY / itemHeight);
			// A move over 50 px in one frame is a flick: at -225 with itemHeight 150, firstIndex
			// is 1, so a downward flick targets -150 and an upward one -300.
			if (Mathf.Abs(moveY) > 50f)
			{
				if (currentSlideSpeed > 0f)
				{
					autoSlideTargetPos = -firstIndex * itemHeight;
					autoSlideUp = false;
					currentSlideSpeed = Mathf.Clamp(currentSlideSpeed, 0f, 500f);
				}
				else
				{
					autoSlideTargetPos = -(firstIndex + 1) * itemHeight;
					autoSlideUp = true;
					currentSlideSpeed = Mathf.Clamp(currentSlideSpeed, -500f, 0f);
				}
				return;
			}
			// Otherwise the nearer boundary wins: at -225 the offset is 75, not over half of 150,
			// so the column returns to -150.
			float offset = 0f - currentPosY - firstIndex * itemHeight;
			if (offset > itemHeight * 0.5f)
			{
				autoSlideTargetPos = -(firstIndex + 1) * itemHeight;
				autoSlideUp = true;
			}
			else
			{
				autoSlideTargetPos = -firstIndex * itemHeight;
				autoSlideUp = false;
			}
		}
	}

	private void AutoSlideUpdate()
	{
		// A new touch inside the rect resumes dragging; the step below still runs in this call.
		if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
		{
			Vector3 vector = Input.touches[0].position;
			vector.y = (float)Screen.height - vector.y;
			if (rect.Contains(vector))
			{
				lastMouseY = vector.y;
				currentState = SlideState.FingerSlide;
			}
		}
		if (autoSlideUp)
		{
			// Speed closes 40% of the gap to autoSlideSpeed per call and the position moves a
			// fixed 0.03333 of it; passing the target snaps to it and updates the page.
			currentSlideSpeed = Mathf.Lerp(currentSlideSpeed, 0f - autoSlideSpeed, 0.4f);
			currentPosY += currentSlideSpeed * 0.03333f;
			if (currentPosY < autoSlideTargetPos)
			{
				currentPosY = autoSlideTargetPos;
				currentState = SlideState.None;
				PageUpdate();
			}
		}
		else
		{
			currentSlideSpeed = Mathf.Lerp(currentSlideSpeed, autoSlideSpeed, 0.4f);
			currentPosY += currentSlideSpeed * 0.03333f;
			if (currentPosY > autoSlideTargetPos)
			{
				currentPosY = autoSlideTargetPos;
				currentState = SlideState.None;
				PageUpdate();
			}
		}
	}

	private void PageUpdate()
	{
		// Adding 1 keeps a position just short of a boundary on the intended item: -299.9999 gives
		// 300.9999 / 150, index 2 rather than 1.
		currentPage = (int)((0f - currentPosY + 1f) / ((float)itemsPerPage * itemHeight));
		currentIndex = (int)((0f - currentPosY + 1f) / itemHeight);
	}

	private enum SlideState
	{
		None,
		FingerSlide,
		AutoSlide
	}
}
