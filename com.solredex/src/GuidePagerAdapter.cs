/*
 * Pages a fixed list of prebuilt views in a ViewPager, and each page's key is the view itself, so
 * IsViewFromObject is a plain reference check.
 */
using System.Collections.Generic;
using Android.Support.V4.View;
using Android.Views;

namespace com.solredex
{
    public class GuidePagerAdapter : PagerAdapter
    {
        private List<View> guidelist;

        public GuidePagerAdapter(List<View> guidelist)
        {
            this.guidelist = guidelist;
        }

        public override int Count
        {
            get { return this.guidelist.Count; }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view == objectValue;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            container.RemoveView(guidelist[position]);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // The same view instance is attached on every visit; DestroyItem detaches it first, so
            // it can be added again without already having a parent.
            container.AddView(guidelist[position]);
            return guidelist[position];

        }
    }
}
