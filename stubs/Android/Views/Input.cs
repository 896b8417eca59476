// Stand-in for Mono.Android's Android.Views input types and view enums: MotionEvent, KeyEvent, Keycode, GestureDetector,
// ViewStates, GravityFlags and the other flags the code passes.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Pointer2Down = 261,
        Pointer2Up = 262,
    }

    public enum MetaState
    {
        None = 0,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        float x, y;

        MotionEvent() { }

        /// <summary>A single-finger event at (x, y) of the view; the screen position is taken to be the same.</summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaState metaState)
        {
            return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y };
        }

        public MotionEventActions Action { get; private set; }
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }
        public float RawX { get { return x; } }
        public float RawY { get { return y; } }
        public float GetX() { return x; }
        public float GetY() { return y; }
    }

    public enum Keycode
    {
        Back = 4,
        DpadLeft = 21,
        DpadRight = 22,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        CenterVertical = 16,
        Center = 17,
        Bottom = 80,
    }

    public enum FocusSearchDirection
    {
        Down = 130,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648,
    }

    public enum OverScrollMode
    {
        Always = 0,
        Never = 2,
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 2,
        AdjustResize = 16,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    /// <summary>Turns a down-move sequence into OnScroll calls and a fast up into OnFling, as Android's detector does.</summary>
    public class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener listener;
        MotionEvent down, last;

        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }

        public bool OnTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    down = last = ev;
                    return listener.OnDown(ev);
                case MotionEventActions.Move:
                    if (down == null)
                        return false;
                    float dx = last.GetX() - ev.GetX(), dy = last.GetY() - ev.GetY();
                    last = ev;
                    // Any nonzero movement scrolls here, whereas Android's detector waits until
                    // the finger has moved past the touch slop.
                    return (dx != 0 || dy != 0) && listener.OnScroll(down, ev, dx, dy);
                case MotionEventActions.Up:
                    if (down == null)
                        return false;
                    long ms = Math.Max(1, ev.EventTime - down.EventTime);
                    // Velocity is the average over the whole gesture: 300 px in 200 ms gives 1500
                    // px/s. Android's detector measures speed near the end of the gesture and uses
                    // a density-scaled minimum.
                    float vx = (ev.GetX() - down.GetX()) * 1000 / ms, vy = (ev.GetY() - down.GetY()) * 1000 / ms;
                    var start = down;
                    down = null;
                    return (Math.Abs(vx) > 50 || Math.Abs(vy) > 50) && listener.OnFling(start, ev, vx, vy);
            }
            // Cancel is not handled here, whereas Android's detector clears the gesture on cancel.
            return false;
        }

        public interface IOnGestureListener : IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) { return false; }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
        }
    }
}
