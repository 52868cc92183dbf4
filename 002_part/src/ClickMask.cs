/*
 * Turns pointer hits on its object into left-button down, held and up events dispatched through
 * SuperFunction, and records the matching state. Awake makes the most recently woken instance the
 * static Instance. LateUpdate resets mouseState to NULL, so the state only reflects a hit from the
 * current frame.
 */
using UnityEngine;
using superFunction;
using superGraphicRaycast;

public class ClickMask : MonoBehaviour , IPointerHitHandler
{
	public const string GET_MOUSE_BUTTON_DOWN_EVENT = "getMouseButtonDownEvent";
	public const string GET_MOUSE_BUTTON_EVENT = "getMouseButtonEvent";
	public const string GET_MOUSE_BUTTON_UP_EVENT = "getMouseButtonUpEvent";

	private void Awake()
	{
		Instance = this;
	}

	public static ClickMask Instance { get; private set; }

	public MouseState mouseState { get; private set; }

	/// <summary>
	/// Down is tested before held because GetMouseButton is also true on the frame of the press.
	/// </summary>
	public void OnPointerHit(UnityEngine.EventSystems.BaseEventData eventData)
	{
		if (Input.GetMouseButtonDown(0))
		{
			mouseState = MouseState.GET_MOUSE_BUTTON_DOWN;
			SuperFunction.Instance.DispatchEvent(gameObject, GET_MOUSE_BUTTON_DOWN_EVENT);
		}
		else if (Input.GetMouseButton(0))
		{
			mouseState = MouseState.GET_MOUSE_BUTTON;
			SuperFunction.Instance.DispatchEvent(gameObject, GET_MOUSE_BUTTON_EVENT);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			mouseState = MouseState.GET_MOUSE_BUTTON_UP;
			SuperFunction.Instance.DispatchEvent(gameObject, GET_MOUSE_BUTTON_UP_EVENT);
		}
	}

	public enum MouseState
	{
		NULL,
		GET_MOUSE_BUTTON_DOWN,
		GET_MOUSE_BUTTON,
		GET_MOUSE_BUTTON_UP
	}

	private void LateUpdate()
	{
		if (mouseState != MouseState.NULL)
		{
			mouseState = MouseState.NULL;
		}
	}
}
