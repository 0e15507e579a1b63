// Touches on the game world, as a finger makes them on the device: on a world object by its path
// (where the main camera shows it), on a screen point, or to a map cell. Each is queued as one
// touch step a frame; a step whose object is not there yet waits for it.
//   --tap-on PATH             a tap on the object
//   --long-press PATH         a press held 1.5 s, then lifted
//   --drag FROM TO            FROM: PATH or X,Y (screen); TO: DX,DY (screen pixels), cell:X,Y (map cell) or PATH
//   --press-drag FROM TO      the same, held 1.5 s before it moves (a long press that lifts an item)
//   --twist AT DEG            two fingers 160 px apart about AT (PATH or X,Y) turn DEG degrees (counterclockwise)
//   --pinch AT FACTOR         two fingers 160 px apart about AT spread to FACTOR times that (below 1: they close)
// The tests make their touches through the same calls.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class WorldInput
    {
        private const int HoldFrames = 90;
        private const int MoveFrames = 12;

        /// <summary>Queues the option at args[i] if it is one of these; moves i past its values.</summary>
        public static bool TryQueue(string[] args, ref int i)
        {
            string a = i + 1 < args.Length ? args[i + 1] : "";
            string b = i + 2 < args.Length ? args[i + 2] : "";
            switch (args[i])
            {
                case "--tap-on":
                case "--long-press":
                    Tap(a, args[i] == "--long-press");
                    i += 1;
                    return true;
                case "--twist":
                    Twist(At(a), float.Parse(b, CultureInfo.InvariantCulture));
                    i += 2;
                    return true;
                case "--pinch":
                    Pinch(At(a), float.Parse(b, CultureInfo.InvariantCulture));
                    i += 2;
                    return true;
                case "--drag":
                case "--press-drag":
                    Drag(At(a), origin => Target(origin, b), args[i] == "--press-drag" ? HoldFrames : 0);
                    i += 2;
                    return true;
            }
            return false;
        }

        /// <summary>A tap (or a long press) on an object's path or a screen point X,Y; the finger stays
        /// where it went down, even if the object moves or goes away under it.</summary>
        public static void Tap(string where, bool longPress = false)
        {
            Tap(At(where), longPress);
        }

        /// <summary>A tap (or a long press) where `on` says when the finger goes down.</summary>
        public static void Tap(Func<Vector2?> on, bool longPress = false)
        {
            Vector2? down = null;
            Touch(() => down = on(), TouchPhase.Began, 1);
            Touch(() => down, TouchPhase.Stationary, longPress ? HoldFrames : 0);
            Touch(() => down, TouchPhase.Ended, 1);
        }

        /// <summary>Where a finger touches an object: a UI object's own point on the screen canvas, a world object's through the main camera.</summary>
        public static Vector2 ScreenPoint(GameObject go)
        {
            return go.transform is RectTransform ? go.transform.position : Camera.main.WorldToScreenPoint(go.transform.position);
        }

        /// <summary>A finger down where `from` says, held `hold` frames, moved over 12 frames to where `to`
        /// says from the point it went down (worked out again each frame) and lifted there.</summary>
        public static void Drag(Func<Vector2?> from, Func<Vector2, Vector2> to, int hold)
        {
            Vector2? origin = null;
            Touch(() => origin = from(), TouchPhase.Began, 1);
            Touch(() => origin, TouchPhase.Stationary, hold);
            // A map cell is looked up again each frame, as the finger follows it while the camera moves.
            for (int step = 1; step <= MoveFrames; ++step)
            {
                float t = (float)step / MoveFrames;
                Touch(() => Vector2.Lerp(origin.Value, to(origin.Value), t), TouchPhase.Moved, 1);
            }
            Touch(() => to(origin.Value), TouchPhase.Ended, 1);
        }

        /// <summary>Two fingers 160 px apart about `at` turn `degrees` counterclockwise.</summary>
        public static void Twist(Func<Vector2?> at, float degrees)
        {
            TwoFingers(at, degrees, 1.0f);
        }

        /// <summary>Two fingers 160 px apart about `at` spread to `factor` times that (a factor below 1 closes them).</summary>
        public static void Pinch(Func<Vector2?> at, float factor)
        {
            TwoFingers(at, 0.0f, factor);
        }

        private static void TwoFingers(Func<Vector2?> at, float degrees, float factor)
        {
            Vector2? centre = null;
            Vector2 side = new Vector2(80, 0);
            Input.QueueTouches(() => (centre = at()).HasValue ? centre.Value - side : (Vector2?)null, () => centre.Value + side, TouchPhase.Began);
            Vector2 arm = side;
            for (int step = 1; step <= MoveFrames; ++step)
            {
                float t = (float)step / MoveFrames;
                float a = degrees * t * Mathf.Deg2Rad;
                Vector2 now = arm = new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * (80 * Mathf.Lerp(1.0f, factor, t));
                Input.QueueTouches(() => centre.Value - now, () => centre.Value + now, TouchPhase.Moved);
            }
            Input.QueueTouches(() => centre.Value - arm, () => centre.Value + arm, TouchPhase.Ended);
        }

        private static void Touch(Func<Vector2?> at, TouchPhase phase, int frames)
        {
            for (int f = 0; f < frames; ++f)
            {
                Input.QueueTouch(at, phase);
            }
        }

        /// <summary>A screen point "X,Y", or where the main camera shows the object at a path (a UI object's own point on the screen canvas).</summary>
        private static Func<Vector2?> At(string where)
        {
            float[] xy = Numbers(where);
            if (xy != null)
            {
                return () => new Vector2(xy[0], xy[1]);
            }
            return () =>
            {
                GameObject go = GameObject.Find(where);
                if (go == null || (!(go.transform is RectTransform) && Camera.main == null))
                {
                    return null;
                }
                return ScreenPoint(go);
            };
        }

        private static Vector2 Target(Vector2 origin, string to)
        {
            if (to.StartsWith("cell:", StringComparison.Ordinal))
            {
                float[] cell = Numbers(to.Substring(5));
                Vector2 world = Beldabex.MapCtrl.CartesianToIsographicCoord(new Vector2(cell[0], cell[1]));
                return Camera.main.WorldToScreenPoint(world);
            }
            float[] d = Numbers(to);
            if (d == null)
            {
                return At(to)() ?? origin;
            }
            return origin + new Vector2(d[0], d[1]);
        }

        /// <summary>The numbers of "X,Y" (or more, comma-separated); null when one is not a number.</summary>
        internal static float[] Numbers(string text)
        {
            string[] parts = text.Split(',');
            float[] n = new float[parts.Length];
            for (int k = 0; k < parts.Length; ++k)
            {
                if (!float.TryParse(parts[k], NumberStyles.Float, CultureInfo.InvariantCulture, out n[k]))
                {
                    return null;
                }
            }
            return n;
        }
    }
}
