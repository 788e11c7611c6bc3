// Stand-in for the FairyGUI UI library: a small replacement with the pinch gesture that src/ uses.
// The host delivers touches to GRoot.inst; PinchGesture turns two of them into begin and scale events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FairyGUI
{
	public class EventContext { }
	public delegate void EventCallback1(EventContext context);
	public class EventListener
	{
		EventCallback1 callbacks;
		public void Add(EventCallback1 callback) => callbacks += callback;
		public void Remove(EventCallback1 callback) => callbacks -= callback;
		internal void Call() => callbacks?.Invoke(new EventContext());
	}

	public class GRoot
	{
		public static GRoot inst = new();
		internal event Action<int, Vector2?> touched;
		/// <summary>The host's touch event: finger down or moved to a position, or lifted (null).</summary>
		public void Touch(int finger, Vector2? position) => touched?.Invoke(finger, position);
	}

	public class PinchGesture
	{
		public EventListener onBegin = new(), onAction = new();
		public float cur_scale = 1;
		readonly Dictionary<int, Vector2> fingers = new();
		float startDistance;

		public PinchGesture(GRoot host) => host.touched += (finger, position) =>
		{
			bool down = !fingers.ContainsKey(finger);
			if (position == null) { fingers.Remove(finger); return; }
			fingers[finger] = position.Value;
			if (fingers.Count != 2) return;
			var (a, b) = (fingers.Values.First(), fingers.Values.Last());
			float distance = MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
			if (down)
			{
				startDistance = distance;
				cur_scale = 1;
				onBegin.Call();
			}
			else
			{
				cur_scale = distance / startDistance;
				onAction.Call();
			}
		};
	}
}
