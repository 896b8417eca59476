/*
 * In-app page viewer that reads a title and url from the launching intent and enables JavaScript
 * in the WebView. It loads the page only when the url is an absolute http address on one fixed
 * host, and otherwise the screen closes at once.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;

namespace com.solredex
{
    [Activity(Label = "activity_fun_introduce", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class activity_browser : ActivityBaseRegClose
    {
        private ImageButton back;//返回上一界面
        private WebView webview;
        private TextView tvTitle;

        private string title;
        private string loadUrl;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_browser);
            InitView();
            RegEvent();
            LoadPage();
        }

        private void InitView()
        {
            this.back = FindViewById<ImageButton>(Resource.Id.imgbtn_about_back);//返回上一界面

            this.webview = FindViewById<WebView>(Resource.Id.wv_browser);
            // JavaScript is enabled before any page loads, since LoadPage runs only after
            // InitView.
            webview.Settings.JavaScriptEnabled = true;

            this.tvTitle = FindViewById<TextView>(Resource.Id.tv_about_title);
        }


        private void RegEvent()
        {
            this.back.Click += (a, b) =>
            {
                this.XmFinish(false);
            };
        }

        private void LoadPage()
        {
            this.title = this.Intent.GetStringExtra("title");
            this.loadUrl = this.Intent.GetStringExtra("url");

            // Only http addresses on this host are loaded. Any other address closes the
            // screen before the title or page is set.
            Uri parsedUrl;
            // For instance, an https address on the same host, or a relative path that fails the
            // absolute parse, ends the screen here.
            if (this.loadUrl == null
                || !Uri.TryCreate(this.loadUrl, UriKind.Absolute, out parsedUrl)
                || parsedUrl.Scheme != "http"
                || parsedUrl.Host != "www.appsite.example")
            {
                this.XmFinish(false);
                return;
            }

            // A missing or empty title leaves the layout's default heading in place.
            if (!string.IsNullOrEmpty(this.title))
            {
                this.tvTitle.Text = this.title;
            }

            // Always true at this point, since the check above already rejected null, and a string
            // that parsed as an absolute Uri cannot be empty.
            if (!string.IsNullOrEmpty(this.loadUrl))
            {
                this.webview.LoadUrl(this.loadUrl);
            }
        }
    }
}
