using SimpleJSON;

namespace Beldabex
{
	public partial class GestureConfigLoader 
	{
		/// <summary>
		/// Reads the six gesture sections of one config node. A section that is missing takes the
		/// built-in defaults for that gesture.
		/// </summary>
		private void GetGestureValues(out GestureValues values, JSONNode node) 
		{
			TapGestureValues tap;
			PressGestureValues press;
			LongPressGestureValues longPress;
			DragGestureValues drag;
			ReleaseGestureValues release;
			ScreenTransformGestureValues screenTransform;

			GetTapValues(out tap, node [k_tapGesture], node [k_tapGesture] == null);
			GetPressValues(out press, node [k_pressGesture], node [k_pressGesture] == null);
			GetLongPressValues(out longPress, node [k_longPressGesture], node [k_longPressGesture] == null);
			GetDragValues(out drag, node [k_dragGesture], node [k_dragGesture] == null);
			GetReleaseValues(out release, node [k_releaseGesture], node [k_releaseGesture] == null);
			GetScreenTransformValues(out screenTransform, node [k_screenTransformGesture], node [k_screenTransformGesture] == null);

			values = new GestureValues(tap, press, longPress, drag, release, screenTransform);
		}
	}
}
