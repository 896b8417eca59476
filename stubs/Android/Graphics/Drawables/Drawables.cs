// Stand-in for Mono.Android's Android.Graphics.Drawables: no drawing here, drawables only carry their state.
using System;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
    }

    /// <summary>A frame animation: Start and Stop only switch IsRunning.</summary>
    public class AnimationDrawable : Drawable
    {
        public bool IsRunning { get; private set; }

        public void Start() { IsRunning = true; }
        public void Stop() { IsRunning = false; }
    }
}
