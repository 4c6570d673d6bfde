/*
 * Forwards pointer down, up and click events from the EventSystem to three UnityEvents. Each event
 * passes this listener, so one handler can tell its sources apart. The eventData is not passed on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PointerListener : MonoBehaviour, IPointerUpHandler, IPointerClickHandler, IPointerDownHandler {

	/// <summary>
	/// Closes the generic UnityEvent over PointerListener so it can be declared as a field type.
	/// </summary>
	public class PointerListenerEvent : UnityEvent<PointerListener> {

	}

	public PointerListenerEvent onClick = new PointerListenerEvent();
	public PointerListenerEvent onUp = new PointerListenerEvent();
	public PointerListenerEvent onDown = new PointerListenerEvent();

	#region IPointerUpHandler implementation

	public void OnPointerUp(PointerEventData eventData) {
		onUp.Invoke(this);
	}

	#endregion

	#region IPointerClickHandler implementation

	public void OnPointerClick(PointerEventData eventData) {
		onClick.Invoke(this);
	}

	#endregion

	#region IPointerDownHandler implementation

	public void OnPointerDown(PointerEventData eventData) {
		onDown.Invoke(this);
	}

	#endregion

}
