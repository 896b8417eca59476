/*
 * Feeds a pager with a prebuilt list of fragments. Count and GetItem both read the list supplied
 * to the constructor.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace com.solredex
{
    public class ImagePagerAdapter : FragmentStatePagerAdapter
    {
        public List<string> fileList;
        private List<ImageDetailFragment> _pageList;
        public ImagePagerAdapter(Android.Support.V4.App.FragmentManager fm, List<ImageDetailFragment> pageList)
            : base(fm)
        {
            this._pageList = pageList;
        }

        public override int Count
        {
            get
            {
                // A null list yields zero pages instead of throwing.
                if (_pageList != null)
                {
                    return _pageList.Count;
                }
                else
                {
                    return 0;
                }
            }
        }
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // The pager asks only for positions below Count, so the index stays inside the list.
            return _pageList[position];
        }
    }
}
