/*
 * Turns UI pointer events on this element into static events. A drag start raises swipeStart, and
 * each drag frame sends the current position, start position and frame delta through uiSwipe.
 * Pointer up raises swipeEnd, and a click sends its position.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UITouchControl : MonoBehaviour, IPointerDownHandler, IDragHandler,  IPointerUpHandler, IBeginDragHandler, IPointerClickHandler
{

	public delegate void UISwipe(Vector2 swipeValue, Vector2 startPos, Vector2 delta);
	public static event UISwipe uiSwipe;

	public static event Action swipeStart;
	public static event Action swipeEnd;
	public static event Action<Vector2> onClick;

	private Vector2 startSwipe;
	private Vector2 lastSwipePos;

	public void OnBeginDrag(PointerEventData data)
	{
		// The swipe origin is where the press began, not where the drag was detected.
		startSwipe = data.pressPosition;
		if(swipeStart != null)
		{
			swipeStart();
		}
	}

	public void OnDrag(PointerEventData data)
	{
		if (uiSwipe != null)
		{
			uiSwipe( data.position, startSwipe, data.delta);
		}

	}

	public void OnPointerDown(PointerEventData eventData)
	{

	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if(swipeEnd != null)
		{
			swipeEnd();
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{//only works if didn't drag before
		if(onClick != null)
		{
			onClick(eventData.position);
		}
	}




}
