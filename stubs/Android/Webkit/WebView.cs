// Stand-in for Mono.Android's Android.Webkit.WebView: records the URL it is asked to load (no page is fetched or shown).
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Webkit
{
    public class WebView : FrameLayout
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public void LoadUrl(string url) { Url = url; }

        internal override string DumpText { get { return Url == null ? null : "url " + Url; } }
    }

    public class WebSettings : Java.Lang.Object
    {
        internal WebSettings() { }

        public bool JavaScriptEnabled { get; set; }
    }
}
