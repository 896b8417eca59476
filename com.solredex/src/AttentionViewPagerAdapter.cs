/*
 * Serves pages to a support-library fragment pager straight from the views collection of the
 * attention_fragment it was given, reading that collection on every call instead of keeping its
 * own copy.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    public class AttentionViewPagerAdapter : FragmentPagerAdapter
    {
        private attention_fragment ama;
        public Android.Support.V4.App.FragmentManager fm;
        public AttentionViewPagerAdapter(attention_fragment ama, Android.Support.V4.App.FragmentManager fm) : base(fm)
        {
            this.ama = ama;
          }
        
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Indexes without a bounds check, so position must stay below Count.
            return ama.views[position];
        }

        public override int Count
        {
            get{
                // Read on each call, so the page count follows changes to views.
                return ama.views.Count;
            }
        }
    }
}
