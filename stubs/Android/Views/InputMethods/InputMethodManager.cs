// Stand-in for Mono.Android's Android.Views.InputMethods.InputMethodManager: the soft keyboard is only a shown/hidden flag.
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        NotAlways = 2,
    }

    public enum ShowFlags
    {
        Forced = 2,
    }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        InputMethodManager() { }

        /// <summary>
        /// Always true here, whereas Android reports whether an input method is active.
        /// </summary>
        public bool IsActive { get { return true; } }

        internal bool KeyboardShown { get; private set; }

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            KeyboardShown = true;
            return true;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            bool was = KeyboardShown;
            KeyboardShown = false;
            return was;
        }
    }
}
