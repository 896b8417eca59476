/*
 * Feeds a ViewPager from a fixed list of prebuilt views. Page position N is simply the view at
 * index N, which is added to the pager's container when requested and removed when discarded.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using com.solredex.androidservice;
using ObvoNo.Messages;
using Android.Graphics;
namespace com.solredex
{
    public class EmotionViewPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
       
         private List<View> views;

        public EmotionViewPagerAdapter(List<Android.Views.View> views)
        {
            this.views = views;
        }

        public override int Count
        {
            get
            {
                return views.Count;
            }
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            container.RemoveView(views[position]);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // The view is inserted at child index 0, and the view itself is returned as the page
            // key.
            container.AddView(views[position], 0);
            return views[position];
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            // Matches by reference, which works because InstantiateItem returned the view itself
            // as the key.
            return (object)view == (object)objectValue;
        }
    }

  
}
