/*
 * Shows the signed-in user's own profile and hands it on for editing. OnCreate converts the header
 * and wall sizes to pixels, builds the three image-loader options, finds the views and wires the
 * clicks, then calls LoadData, which binds a local copy first and then the server copy. Bind
 * stores whatever it shows in peodetail, and the wall and edit handlers read that field, so they
 * act on the detail currently on screen. A saved edit comes back through OnActivityResult, which
 * reloads the profile and passes Ok on to this screen's caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.solredex.controls;
using Com.Nostra13.Universalimageloader.Core;
using Obvono.Core;
using Obvono.Enums;
using Obvono.Shared;
using Obvono.Shared.Business;
using Obvono.AndroidDriver;

namespace com.solredex
{
    /// <summary>
    /// My own profile: the cached details are shown first, then the server copy. Edit opens
    /// activity_modifyuserinfo with the extras it reads; after a saved edit the profile is
    /// reloaded and this screen returns Ok.
    /// </summary>
    [Activity(Label = "activity_profile", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class activity_profile : ActivityBaseRegClose
    {
        ImageButton back;
        TextView tvedit;
        ImageView ivbg, ivhead, ivsex;
        TextView tvnickname, tvage, tvsignature, tvobvonoid, tvregistertime;
        TextView tvliveprovince, tvlivecity, tvhomeprovince, tvhomecity;
        /// <summary>
        /// Eight fixed wall slots in layout order; slot i shows ImageWall[i], so a slot's position
        /// in this list is also the index handed to the image pager.
        /// </summary>
        List<ImageView> walllist;

        /// <summary>
        /// Pixel sizes computed once from 104 dp and 80 dp at the screen density; they feed the
        /// image options and are also the target sizes when loading.
        /// </summary>
        int headimgwidth, wallwidth;
        DisplayImageOptions headoption, coveroption, walloption;

        /// <summary>
        /// Detail last passed to Bind; null until the first Bind, and tvedit_Click does nothing
        /// while it is null.
        /// </summary>
        LPeoDetail peodetail;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_profile);
            var metric = new Android.Util.DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(metric);
            headimgwidth = DisplayUtil.dip2px(104, metric.Density);
            wallwidth = DisplayUtil.dip2px(80, metric.Density);
            // The header option gets half the head width, so a 208 px head image passes 104.
            headoption = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.xm_holder_header, headimgwidth / 2);
            coveroption = XmImageLoader.XmInstance.CreateNearByTaskImage(Resource.Drawable.xm_holder);
            walloption = XmImageLoader.XmInstance.CreateImageWall(Resource.Drawable.xm_holder, DisplayUtil.dip2px(5, metric.Density));

            back = FindViewById<ImageButton>(Resource.Id.back);
            tvedit = FindViewById<TextView>(Resource.Id.tvedit);
            ivbg = FindViewById<ImageView>(Resource.Id.ivbg);
            ivhead = FindViewById<ImageView>(Resource.Id.ivhead);
            ivsex = FindViewById<ImageView>(Resource.Id.ivsex);
            tvnickname = FindViewById<TextView>(Resource.Id.tvnickname);
            tvage = FindViewById<TextView>(Resource.Id.tvage);
            tvsignature = FindViewById<TextView>(Resource.Id.tvsignature);
            tvobvonoid = FindViewById<TextView>(Resource.Id.tvobvonoid);
            tvregistertime = FindViewById<TextView>(Resource.Id.tvregistertime);
            tvliveprovince = FindViewById<TextView>(Resource.Id.tvliveprovince);
            tvlivecity = FindViewById<TextView>(Resource.Id.tvlivecity);
            tvhomeprovince = FindViewById<TextView>(Resource.Id.tvhomeprovince);
            tvhomecity = FindViewById<TextView>(Resource.Id.tvhomecity);
            walllist = new List<ImageView>
            {
                FindViewById<ImageView>(Resource.Id.wall1), FindViewById<ImageView>(Resource.Id.wall2),
                FindViewById<ImageView>(Resource.Id.wall3), FindViewById<ImageView>(Resource.Id.wall4),
                FindViewById<ImageView>(Resource.Id.wall5), FindViewById<ImageView>(Resource.Id.wall6),
                FindViewById<ImageView>(Resource.Id.wall7), FindViewById<ImageView>(Resource.Id.wall8)
            };

            back.Click += (s, e) => Finish();
            tvedit.Click += tvedit_Click;
            foreach (var wall in walllist)
            {
                wall.Click += wall_Click;
            }
            LoadData();
        }

        async void LoadData()
        {
            // Read on the UI thread before the work moves to the pool, so the background lambdas
            // capture only a plain value.
            long xmUserId = this.XmUserId;
            // The async cache query runs on a pool thread and is blocked there with GetResult,
            // keeping the UI thread free; the await then resumes on the UI thread, so Bind can
            // touch views directly.
            var cached = await Task.Run(() => UserDb.GetUserFullInfoCache(xmUserId).GetAwaiter().GetResult());
            // Without a cached copy the stored login user is shown until the server answers.
            Bind(cached ?? AppConfigConsts.GetMyInfo().ToPeoDetail());
            // The server copy replaces what the cache showed; a null reply leaves the cached or
            // login details on screen.
            var rst = await Task.Run(() => BusinessManager.UserServiceInstance().GetUserFullInfo(xmUserId).GetAwaiter().GetResult());
            if (rst != null)
            {
                XmRunOnUiThread(() => Bind(rst));
            }
        }

        void Bind(LPeoDetail detail)
        {
            // Stored before the views are filled, so the click handlers read the same object the
            // screen shows.
            peodetail = detail;
            if (!string.IsNullOrEmpty(detail.CoverImage))
            {
                XmImageLoader.XmInstance.DisplayPhoto(detail.CoverImage, ivbg, coveroption);
            }
            else
            {
                XmImageLoader.XmInstance.DisplayInternet("drawable://" + Resource.Drawable.xm_me_head_bg, ivbg, coveroption);
            }
            XmImageLoader.XmInstance.DisplayHeader(detail.HeadImg, ivhead, headoption, headimgwidth, headimgwidth);
            // Any sex other than Male gets the woman icon.
            ivsex.SetImageResource(detail.Sex == ESex.Male ? Resource.Drawable.xm_man : Resource.Drawable.xm_woman);
            tvnickname.Text = detail.NickName;
            tvage.Text = detail.Age.ToString();
            tvsignature.Text = detail.Signature;
            tvobvonoid.Text = detail.ObvoNoId.ToString();
            tvregistertime.Text = detail.RegisterTime;
            tvliveprovince.Text = detail.LiveProvince;
            tvlivecity.Text = detail.LiveCity;
            tvhomeprovince.Text = detail.HomeProvince;
            tvhomecity.Text = detail.HomeCity;
            // A null wall counts as empty, so all eight slots are hidden. With 3 images, slots 0
            // to 2 are shown and 3 to 7 are set to Gone; images past the eighth are never shown
            // because the loop stops at walllist.Count.
            int count = detail.ImageWall == null ? 0 : detail.ImageWall.Count;
            for (int i = 0; i < walllist.Count; i++)
            {
                if (i < count)
                {
                    walllist[i].Visibility = ViewStates.Visible;
                    XmImageLoader.XmInstance.DisplayPhoto(detail.ImageWall[i], walllist[i], walloption, wallwidth, wallwidth);
                }
                else
                {
                    walllist[i].Visibility = ViewStates.Gone;
                }
            }
        }

        void wall_Click(object sender, EventArgs e)
        {
            // The pager receives the whole wall list and the tapped slot's position; slots set to
            // Gone receive no taps, so the index points at an image that is shown.
            var intent = new Intent(this, typeof(ImagePagerActivity));
            intent.PutStringArrayListExtra("image_urls", peodetail.ImageWall);
            intent.PutExtra("image_index", walllist.IndexOf(sender as ImageView));
            StartActivity(intent);
        }

        void tvedit_Click(object sender, EventArgs e)
        {
            if (peodetail == null)
            {
                return;
            }
            var intent = new Intent(this, typeof(activity_modifyuserinfo));
            intent.PutExtra("coverbg", peodetail.CoverImage);
            intent.PutExtra("headimg", peodetail.HeadImg);
            intent.PutExtra("nickname", peodetail.NickName);
            // Sex is sent as one of two fixed text values chosen by the same Male test as Bind,
            // not as the enum.
            intent.PutExtra("sex", peodetail.Sex == ESex.Male ? "男" : "女");
            intent.PutExtra("age", peodetail.Age);
            intent.PutExtra("verified", peodetail.Certificate);
            intent.PutExtra("distance", peodetail.Distance);
            intent.PutExtra("lastfreshtime", peodetail.LastestFreshTime);
            intent.PutExtra("signature", peodetail.Signature);
            // The birth date travels as text in yyyy-MM-dd form.
            intent.PutExtra("borndate", peodetail.BornDate.ToString("yyyy-MM-dd"));
            intent.PutExtra("liveprovince", peodetail.LiveProvince);
            intent.PutExtra("livecity", peodetail.LiveCity);
            intent.PutExtra("homeprovince", peodetail.HomeProvince);
            intent.PutExtra("homecity", peodetail.HomeCity);
            // A missing wall is serialized as an empty list rather than as null.
            intent.PutExtra("imglist", (peodetail.ImageWall ?? new List<string>()).ToJson());
            // The request code here is the one OnActivityResult checks for.
            StartActivityForResult(intent, MotifyUserInfo_REQUEST);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an Ok reply to the edit request counts; SetResult(Ok) tells whoever opened this
            // screen that the profile changed, and LoadData shows the cache and server copies
            // again.
            if (requestCode == MotifyUserInfo_REQUEST && resultCode == Result.Ok)
            {
                SetResult(Result.Ok);
                LoadData();
            }
        }
    }
}
