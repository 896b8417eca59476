/*
 * Shows the image URLs passed in the starting intent as swipeable pages, one ImageDetailFragment
 * per URL, with a current/total indicator. OnCreate reads the start index and the URL list, then
 * InitData builds the fragments, hooks each one's OnClose to finish the activity and gives them to
 * the pager. OnAttachFragment hooks OnClose again on any ImageDetailFragment that the fragment
 * manager attaches, including ones it restores on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using com.solredex.controls;
using Com.Privaren.Android;
using Android.Graphics.Drawables;
using com.solredex;

namespace com.solredex
{
    [Activity(Label = "ImagePagerActivity", Theme = "@style/Theme.MyHoloLight")]
    public class ImagePagerActivity : FragmentActivity
    {
        private const string STATE_POSITION = "STATE_POSITION";
        /// <summary>
        /// Caller-supplied extras: an int start index and a string ArrayList of image URLs.
        /// </summary>
        public const string EXTRA_IMAGE_INDEX = "image_index";
        public const string EXTRA_IMAGE_URLS = "image_urls";

        /// <summary>
        /// Stays null when OnCreate finishes early because there are no URLs.
        /// </summary>
        private HackyViewPager mPager;
        private int pagerPosition;
        private TextView indicator;
        private List<ImageDetailFragment> _pageList;
        public ImagePagerActivity() : base() { }
        public ImagePagerActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.image_detail_pager);
            // Start index defaults to 0; it is not checked against the URL count.
            this.pagerPosition = this.Intent.GetIntExtra(EXTRA_IMAGE_INDEX, 0);
            IList<string> urls = this.Intent.GetStringArrayListExtra(EXTRA_IMAGE_URLS);

            // With no URLs there is nothing to page, so the activity closes right away.
            if (urls != null && urls.Count > 0)
            {
                List<string> vurls = urls.ToList();
                mPager = this.FindViewById<HackyViewPager>(Resource.Id.pager);
                InitData(pagerPosition, vurls);
            }
            else
            {
                this.Finish();
            }
        }


        private void InitData(int position, List<string> urls)
        {
            // Builds every page fragment up front; the adapter returns these same instances.
            _pageList = new List<ImageDetailFragment>();
            foreach (var url in urls)
            {
                var view = ImageDetailFragment.newInstance(url);
                view.OnClose += detail_OnClose;
                _pageList.Add(view);
            }
            var adapter = new ImagePagerAdapter(SupportFragmentManager, _pageList);
            mPager.Adapter = adapter;
            indicator = this.FindViewById<TextView>(Resource.Id.indicator);
            mPager.PageSelected += mPager_PageSelected;
            // No animation to the start page, so the pager does not scroll through the earlier
            // images.
            mPager.SetCurrentItem(pagerPosition, false);
            // Shown 1-based: index 2 of 5 images displays "3/5".
            indicator.Text = (pagerPosition + 1) + "/" + mPager.Adapter.Count;
        }

        /// <summary>
        /// A tap on any page closes the whole viewer, not only that page.
        /// </summary>
        private void detail_OnClose()
        {
            this.Finish();
        }

        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);
            var detail = fragment as ImageDetailFragment;
            if (detail != null)
            {
                // Removing first means a fragment already hooked in InitData ends up with one
                // subscription, not two.
                detail.OnClose -= detail_OnClose;
                detail.OnClose += detail_OnClose;
            }
        }
        private void mPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // Same 1-based format as the first text; Position 0 of 4 pages shows "1/4".
            indicator.Text = (e.Position + 1) + "/" + mPager.Adapter.Count;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            System.GC.Collect();
        }
    }
}
