/*
 * Turns a JSON document into a GestureConfig. The root object holds a "default" gesture set plus
 * "tags" and "ids" objects whose members are themselves gesture sets. Each set is read into a
 * GestureValues, and the id and tag sets become dictionaries keyed by member name. Per-gesture
 * helpers either read one gesture's fields from its node or copy the built-in defaults of a
 * parameterless GestureConfig.
 */
using System.Collections.Generic;
using SimpleJSON;

namespace Beldabex
{
	public partial class GestureConfigLoader 
	{
		const string k_default 					= "default";
		const string k_tags						= "tags";
		const string k_ids						= "ids";
		const string k_tapGesture				= "tap_gesture";
		const string k_pressGesture				= "press_gesture";
		const string k_longPressGesture			= "long_press_gesture";
		const string k_dragGesture				= "drag_gesture";
		const string k_screenTransformGesture	= "screen_transform_gesture";
		const string k_releaseGesture			= "release_gesture";
		const string k_time						= "time";
		const string k_maxTouch					= "max_touch";
		const string k_minTouch					= "min_touch";
		const string k_screenTransformThreshold	= "screen_transform_threshold";
		const string k_minScreenPointsDistance	= "min_screen_points_distance";

		/// <summary>
		/// Built with the parameterless constructor, so it supplies the hard-coded fallback values
		/// that the helpers copy when useDefaultValues is true.
		/// </summary>
		private GestureConfig m_defaultConfig = new GestureConfig();

		public virtual GestureConfig CreateConfigFromJson(string json) 
		{
			GestureConfig gestureConfig	= null;

			JSONNode rootNode 			= JSONNode.Parse(json);
			// When parsing gives no root node, the method returns null instead of a config, so
			// callers must check the result.
			if (rootNode == null) {
				return gestureConfig;
			}

			// Hashes key sets
			List<string> dataIDs 		= new List<string>(rootNode [k_default].Keys);

			List<string> tagKeys 		= new List<string>(rootNode [k_tags].Keys);
			List<string> idKeys 		= new List<string>(rootNode [k_ids].Keys);


			// Making configs to be passed
			GestureValues defaultValues;

			GetGestureValues(out defaultValues, rootNode [k_default]);

			// With neither tag nor id entries, the config is built from defaults alone, which
			// leaves both of its lookup tables null.
			if ((tagKeys == null || tagKeys.Count <= 0) && (idKeys == null || idKeys.Count <= 0)) {
				return new GestureConfig(defaultValues);
			}

			Dictionary<string, GestureValues> ids = new Dictionary<string, GestureValues>();
			foreach(string idKey in idKeys) {
				// This guard keeps Add from throwing if a key appears twice; the first occurrence
				// is kept.
				if(!ids.ContainsKey(idKey)) {
					GestureValues values;

					GetGestureValues(out values, rootNode [k_ids][idKey]);

					ids.Add(idKey, values);
				}
			}

			Dictionary<string, GestureValues> tags = new Dictionary<string, GestureValues>();
			foreach(string tagKey in tagKeys) {
				if(!tags.ContainsKey(tagKey)) {
					GestureValues values;

					GetGestureValues(out values, rootNode [k_tags][tagKey]);

					tags.Add(tagKey, values);
				}
			}

			gestureConfig = new GestureConfig(defaultValues, tags, ids);

			return gestureConfig;
		}

		private void GetTapValues(out TapGestureValues tap, JSONNode gestureNode, bool useDefaultValues = false) 
		{
			if (!useDefaultValues) {
				// Touch limits are read as integers here, while the other helpers read them as
				// floats and rely on the int cast in the settings constructors.
				tap = new TapGestureValues (
					gestureNode [k_time].AsFloat, 
					new MinMax (
						gestureNode [k_minTouch].AsInt, 
						gestureNode [k_maxTouch].AsInt
					)
				);
			} else {
				tap = new TapGestureValues (m_defaultConfig.DefaultTapValues);
			}
		}

		private void GetPressValues(out PressGestureValues press, JSONNode gestureNode, bool useDefaultValues = false) 
		{
			if (!useDefaultValues) {
				// The minimum touch value is passed first and the maximum second, matching the
				// order used by every helper.
				press = new PressGestureValues (
					new MinMax (
						gestureNode [k_minTouch].AsFloat, 
						gestureNode [k_maxTouch].AsFloat
					)
				);
			} else {
				press = new PressGestureValues (m_defaultConfig.DefaultPressValues);
			}
		}

		private void GetLongPressValues(out LongPressGestureValues longPress, JSONNode gestureNode, bool useDefaultValues = false) 
		{
			if (!useDefaultValues) {
				longPress = new LongPressGestureValues (
					gestureNode [k_time].AsFloat, 
					new MinMax (
						gestureNode [k_minTouch].AsFloat, 
						gestureNode [k_maxTouch].AsFloat
					)
				);
			} else {
				longPress = new LongPressGestureValues (m_defaultConfig.DefaultLongPressValues);
			}
		}

		private void GetDragValues(out DragGestureValues drag, JSONNode gestureNode, bool useDefaultValues = false) 
		{
			if (!useDefaultValues) {
				// The JSON values map to the constructor in order: threshold, then minimum point
				// distance, then the touch range.
				drag = new DragGestureValues (
					gestureNode [k_screenTransformThreshold].AsFloat, 
					gestureNode [k_minScreenPointsDistance].AsFloat, 
					new MinMax (
						gestureNode [k_minTouch].AsFloat, 
						gestureNode [k_maxTouch].AsFloat
					)
				);
			} else {
				// The copy constructor returns a separate object, so the fallback never shares an
				// instance with m_defaultConfig.
				drag = new DragGestureValues (m_defaultConfig.DefaultDragValues);
			}
		}

		private void GetReleaseValues(out ReleaseGestureValues release, JSONNode gestureNode, bool useDefaultValues = false) 
		{
			if (!useDefaultValues) {
				release = new ReleaseGestureValues (
					new MinMax (
						gestureNode [k_minTouch].AsFloat, 
						gestureNode [k_maxTouch].AsFloat
					)
				);
			} else {
				release = new ReleaseGestureValues (m_defaultConfig.DefaultReleaseValues);
			}
		}

		private void GetScreenTransformValues(out ScreenTransformGestureValues screenTransform, JSONNode gestureNode, bool useDefaultValues = false) 
		{
			if (!useDefaultValues) {
				screenTransform = new ScreenTransformGestureValues (
					new MinMax (
						gestureNode [k_minTouch].AsFloat, 
						gestureNode [k_maxTouch].AsFloat
					)
				);
			} else {
				screenTransform = new ScreenTransformGestureValues (m_defaultConfig.DefaultScreenTransformValues);
			}
		}
	}

}
