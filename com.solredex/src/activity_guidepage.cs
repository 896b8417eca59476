/*
 * Runs a four-page introduction in a ViewPager and then opens Activity_Base_Act. OnCreate must
 * call InitView, InitViewPager and RegEvent in that order, since RegEvent uses the start button
 * and pager set by the first two. Tapping a page advances to the next one, and tapping the last
 * page or its start button starts the main activity and finishes this one. Selecting a page marks
 * its indicator image with guide_red and the other three with guide_black.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    /// <summary>
    /// SingleTask keeps a single instance of this activity in its task, and the screen is locked to
    /// portrait.
    /// </summary>
    [Activity(Label = "activity_guidepage",  
        LaunchMode = LaunchMode.SingleTask, 
        ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait,
        Theme = "@style/Theme.MyHoloLight")]
    public class activity_guidepage : Activity
    {
        /// <summary>
        /// 引导页
        /// </summary>
        //控制界面主体
        private ViewPager viewpager;
        //视图集合
        private List<View> list;
        //开始体验
        private Button btnstart;

        private ImageView first;
        private ImageView second;
        private ImageView three;
        private ImageView four;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_guidepage);
            InitView();
            InitViewPager();
            RegEvent();
        }

        private void InitView()
        {
            viewpager = FindViewById<ViewPager>(Resource.Id.viewpager);
            first = FindViewById<ImageView>(Resource.Id.imageView1);
            second = FindViewById<ImageView>(Resource.Id.imageView2);
            three = FindViewById<ImageView>(Resource.Id.imageView3);
            four = FindViewById<ImageView>(Resource.Id.imageView4);

        }

        private void InitViewPager()
        {
            View view1 = LayoutInflater.Inflate(Resource.Layout.layout_guide_one, null);
            View view2 = LayoutInflater.Inflate(Resource.Layout.layout_guide_two, null);
            View view3 = LayoutInflater.Inflate(Resource.Layout.layout_guide_three, null);
            View view4 = LayoutInflater.Inflate(Resource.Layout.layout_guide_four, null);

            // The start button lives inside the fourth page's layout, so it is looked up there
            // rather than in the activity layout.
            btnstart = view4.FindViewById<Button>(Resource.Id.btnstart);

            list = new List<View>();
            list.Add(view1);
            list.Add(view2);
            list.Add(view3);
            list.Add(view4);

            // Every page gets the same click handler, which tells pages apart by their position in
            // list.
            foreach (var item in list)
            {
                item.Click += item_Click;
            }

            GuidePagerAdapter adapter = new GuidePagerAdapter(list);

            viewpager.Adapter = adapter;
           
        }

        void item_Click(object sender, EventArgs e)
        {
            var item = sender as View;
            var index = list.IndexOf(item);
            // Example: tapping the second page (index 1) moves smoothly to index 2; tapping index
            // 3, the last one, starts the main activity.
            if (index < list.Count - 1)
            {
                viewpager.SetCurrentItem(index + 1, true);
            }
            else if (index == list.Count - 1)
            {
                btnstart_Click(sender, e);
            }
        }

        private void RegEvent()
        {
            btnstart.Click += btnstart_Click;
            // PageSelected only fires on a page change, so the indicators keep whatever the layout
            // set until the first page change.
            viewpager.PageSelected += viewpager_PageSelected;

        }

        void viewpager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // Positions 0 to 3 match the four indicator images; any other position changes
            // nothing.
            switch (e.Position)
            {
                case 0:
                    first.SetImageResource(Resource.Drawable.guide_red);
                    second.SetImageResource(Resource.Drawable.guide_black);
                    three.SetImageResource(Resource.Drawable.guide_black);
                    four.SetImageResource(Resource.Drawable.guide_black);
                    break;
                case 1:
                    first.SetImageResource(Resource.Drawable.guide_black);
                    second.SetImageResource(Resource.Drawable.guide_red);
                    three.SetImageResource(Resource.Drawable.guide_black);
                    four.SetImageResource(Resource.Drawable.guide_black);
                    break;
                case 2:
                    first.SetImageResource(Resource.Drawable.guide_black);
                    second.SetImageResource(Resource.Drawable.guide_black);
                    three.SetImageResource(Resource.Drawable.guide_red);
                    four.SetImageResource(Resource.Drawable.guide_black);
                    break;
                case 3:
                    first.SetImageResource(Resource.Drawable.guide_black);
                    second.SetImageResource(Resource.Drawable.guide_black);
                    three.SetImageResource(Resource.Drawable.guide_black);
                    four.SetImageResource(Resource.Drawable.guide_red);
                    break;
                default:
                    break;
            }

            GC.Collect();
        }

        private void btnstart_Click(object sender, EventArgs e)
        {
            // Finish removes this activity after starting the next, so Back does not return to the
            // guide.
            StartActivity(typeof(Activity_Base_Act));

            this.Finish();

            GC.Collect();
        }
    }
}
