/*
 * Holds touch-gesture tuning values and works out which set applies to a given object.
 * GestureConfig keeps one default GestureValues bundle and, optionally, lookup tables keyed by id
 * and by tag. GetGestureValues checks the id table first, then the tag table, and otherwise falls
 * back to the defaults. GestureValues groups one settings object per gesture kind. Each settings
 * object has only private setters, so its time, distance and touch-count limits can be read but
 * not changed from outside. Each settings class also has a copy constructor that builds a separate
 * instance from an existing one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
	public class GestureConfig
	{
		/// <summary>
		/// Tag-keyed overrides. This stays null when only defaults are supplied, and
		/// GetGestureValues tolerates that.
		/// </summary>
		private Dictionary<string, GestureValues> m_tags;
		/// <summary>
		/// Id-keyed overrides, consulted before tags. This is also null unless the three-argument
		/// constructor sets it.
		/// </summary>
		private Dictionary<string, GestureValues> m_ids;
		private GestureValues m_defaultValues;

		public GestureConfig() {
			// Built-in defaults: tap time 0.2, long-press time 0.6, drag threshold 0.1 and minimum
			// point distance 0.5, with every gesture limited to exactly one touch.
			m_defaultValues = new GestureValues
				(
					new TapGestureValues(0.2f, new MinMax (1, 1)),
					new PressGestureValues(new MinMax (1, 1)),
					new LongPressGestureValues(0.6f, new MinMax (1, 1)),
					new DragGestureValues(0.1f, 0.5f, new MinMax (1, 1)),
					new ReleaseGestureValues (new MinMax (1, 1)),
					new ScreenTransformGestureValues (new MinMax (1, 1))
				);
		}

		/// <summary>
		/// Takes defaults only, so both lookup tables stay null and every query resolves to these
		/// values.
		/// </summary>
		public GestureConfig(GestureValues defaultValues) {
			m_defaultValues = defaultValues;
		}

		public GestureConfig (
			GestureValues defaultValues,
			Dictionary<string, GestureValues> tags,
			Dictionary<string, GestureValues> ids
		) {
			m_defaultValues     = defaultValues;
			m_tags              = tags;
			m_ids               = ids;
		}

		public TapGestureValues DefaultTapValues {
			get { return m_defaultValues.TapValues; }
		}

		public PressGestureValues DefaultPressValues {
			get { return m_defaultValues.PressValues; }
		}

		public LongPressGestureValues DefaultLongPressValues {
			get { return m_defaultValues.LongPressValues; }
		}

		public DragGestureValues DefaultDragValues {
			get { return m_defaultValues.DragValues; }
		}

		public ReleaseGestureValues DefaultReleaseValues {
			get { return m_defaultValues.ReleaseValues; }
		}

		public ScreenTransformGestureValues DefaultScreenTransformValues {
			get { return m_defaultValues.ScreenTransformValues; }
		}

		/// <summary>
		/// Precedence is id, then tag, then default. An object whose id is in m_ids gets that entry
		/// even if its tag also has one. A null or empty id or tag is never looked up, and a key
		/// missing from its table falls through to the next step.
		/// </summary>
		public void GetGestureValues(string id, string tag, out GestureValues gestureValues) {
			if (!String.IsNullOrEmpty(id) && m_ids != null && m_ids.ContainsKey(id)) {
				gestureValues = m_ids[id];
				return;
			}
			if (!String.IsNullOrEmpty(tag) && m_tags != null && m_tags.ContainsKey(tag)) {
				gestureValues = m_tags[tag];
				return;
			}

			// GestureValues is a struct, so the caller gets a copy of the bundle, but the gesture
			// objects inside are shared references.
			gestureValues = m_defaultValues;
		}
	}

	public struct GestureValues
	{
		/// <summary>
		/// Chaining to this() zero-initialises the struct first, which the compiler requires before
		/// auto-property setters may run inside a struct constructor.
		/// </summary>
		public GestureValues(
			TapGestureValues        tap,
			PressGestureValues      press,
			LongPressGestureValues  longPress,
			DragGestureValues       drag,
			ReleaseGestureValues    release,
			ScreenTransformGestureValues screenTransform
		) : this () {
			TapValues               = tap;
			PressValues             = press;
			LongPressValues         = longPress;
			DragValues              = drag;
			ReleaseValues           = release;
			ScreenTransformValues   = screenTransform;
		}

		public TapGestureValues TapValues { 
			get; private set; 
		}

		public PressGestureValues PressValues {
			get; private set;
		}

		public LongPressGestureValues LongPressValues {
			get; private set;
		}

		public DragGestureValues DragValues {
			get; private set;
		}

		public ReleaseGestureValues ReleaseValues {
			get; private set;
		}

		public ScreenTransformGestureValues ScreenTransformValues {
			get; private set;
		}
	}

	public class TapGestureValues
	{
		public TapGestureValues(float time, MinMax touchCount) 
		{
			Time			= time;

			// The touch-count bounds are cast to int, which drops any fractional part of the
			// MinMax limits.
			MaxTouchCount	= (int)touchCount.max;
			MinTouchCount	= (int)touchCount.min;
		}

		/// <summary>
		/// Copies every field, so the new instance is independent of the source object.
		/// </summary>
		public TapGestureValues(TapGestureValues values) 
		{
			Time			= values.Time;

			MaxTouchCount	= values.MaxTouchCount;
			MinTouchCount	= values.MinTouchCount;
		}

		/// <summary>
		/// The private parameterless constructor stops outside code from creating an instance
		/// without values.
		/// </summary>
		private TapGestureValues() {}

		public float Time {
			get; private set;
		}

		public int MaxTouchCount {
			get; private set;
		}

		public int MinTouchCount {
			get; private set;
		}

	}

	public class PressGestureValues
	{
		public PressGestureValues(MinMax touchCount) 
		{
			MaxTouchCount = (int)touchCount.max;
			MinTouchCount = (int)touchCount.min;
		}

		public PressGestureValues(PressGestureValues values) 
		{
			MaxTouchCount = values.MaxTouchCount;
			MinTouchCount = values.MinTouchCount;
		}

		private PressGestureValues() {}

		public int MaxTouchCount {
			get; private set;
		}

		public int MinTouchCount {
			get; private set;
		}
	}

	public class LongPressGestureValues
	{
		public LongPressGestureValues(float time, MinMax touchCount) 
		{
			Time = time;

			MaxTouchCount = (int)touchCount.max;
			MinTouchCount = (int)touchCount.min;
		}

		public LongPressGestureValues(LongPressGestureValues values) 
		{
			Time = values.Time;

			MaxTouchCount = values.MaxTouchCount;
			MinTouchCount = values.MinTouchCount;
		}

		private LongPressGestureValues() {}

		public float Time {
			get; private set;
		}

		public int MaxTouchCount {
			get; private set;
		}

		public int MinTouchCount {
			get; private set;
		}
	}

	public class DragGestureValues
	{
		public DragGestureValues(float screenTransformThreshold, float minScreenPointsDistance, MinMax touchCount) 
		{
			ScreenTransformThreshold = screenTransformThreshold;

			MinScreenPointsDistance = minScreenPointsDistance;
            MaxTouchCount           = (int)touchCount.max;
            MinTouchCount           = (int)touchCount.min;
        }

		public DragGestureValues(DragGestureValues values) 
		{
			ScreenTransformThreshold = values.ScreenTransformThreshold;

			MinScreenPointsDistance = values.MinScreenPointsDistance;
			MaxTouchCount           = values.MaxTouchCount;
			MinTouchCount           = values.MinTouchCount;
		}

		private DragGestureValues() {}

		public float ScreenTransformThreshold {
			get; private set;
		}

		public float MinScreenPointsDistance {
			get; private set;
		}

		public int MaxTouchCount {
			get; private set;
		}

		public int MinTouchCount {
			get; private set;
		}
	}

	public class ReleaseGestureValues
	{
		public ReleaseGestureValues(MinMax touchCount) 
		{
			MaxTouchCount = (int)touchCount.max;
			MinTouchCount = (int)touchCount.min;
		}

		public ReleaseGestureValues(ReleaseGestureValues values) 
		{
			MaxTouchCount = values.MaxTouchCount;
			MinTouchCount = values.MinTouchCount;
		}

		private ReleaseGestureValues() {}

		public int MaxTouchCount {
			get; private set;
		}

		public int MinTouchCount {
			get; private set;
		}
	}

	public class ScreenTransformGestureValues
	{
		public ScreenTransformGestureValues(MinMax touchCount) 
		{
			MaxTouchCount = (int)touchCount.max;
			MinTouchCount = (int)touchCount.min;
		}

		public ScreenTransformGestureValues(ScreenTransformGestureValues values) 
		{
			MaxTouchCount = values.MaxTouchCount;
			MinTouchCount = values.MinTouchCount;
		}

		private ScreenTransformGestureValues() {}

		public int MaxTouchCount {
			get; private set;
		}

		public int MinTouchCount {
			get; private set;
		}
	}

}
