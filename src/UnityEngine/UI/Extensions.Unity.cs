/*
 * Helpers for getting a RectTransform and for converting a screen-space point into canvas units.
 */
using UnityEngine;

namespace UnityEngine.UI {
	public static class Extensions {
		public static RectTransform GetRectTransform(this Component comp) {
			return comp.GetComponent<RectTransform>();
		}
		
		public static RectTransform GetRectTransform(this MonoBehaviour comp) {
			return comp.GetComponent<RectTransform>();
		}
		
		public static Vector2 ScreenToCanvasPoint(this Canvas canvas, Vector2 position) {
			// The point is normalized against the canvas pixel size, then scaled by the
			// RectTransform size. For example, (960,540) on 1920x1080 pixels with an 800x600 rect
			// gives (400,300).
			Vector2 normalizedPos = new Vector2(position.x / canvas.pixelRect.width, position.y / canvas.pixelRect.height);
			Rect canvasRect = canvas.GetRectTransform().rect;
			return new Vector2(normalizedPos.x * canvasRect.width, normalizedPos.y * canvasRect.height);
		}
	}
}
