/*
 * Hosts three child fragments in a ViewPager under three tab titles, with a cursor image that
 * slides beneath the selected title. OnCreateView finds the views, centres the cursor in the first
 * third of the screen, builds the pager and wires the title clicks. Page order in the views list,
 * title order and the switch cases all use indexes 0, 1 and 2. When a page is selected, its title
 * is highlighted and that child's CheckRefreshTime is called. The cursor offset and bitmap width
 * computed once are reused by every slide animation.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Obvono.Shared.Business;
using Obvono.AndroidDriver;
using Obvono.Shared.HttpRemote;

namespace com.solredex
{
	public class attention_fragment : FragmentBase
	{
		public ImageView imageview;
		public  List<Android.Support.V4.App.Fragment> views;
		/// <summary>
		/// Left margin that centres the cursor inside one third of the screen.
		/// </summary>
		public  int offset = 0;
		/// <summary>
		/// Page the cursor currently sits under. Each animation starts from it.
		/// </summary>
		public  int currIndex = 0;
		public  int bmpW;	
		ViewPager viewpager;
		public TextView textview1;
		public TextView textview2;
		public TextView textview3;
		private friend_fragment friendfragment;
		private flowpeo_fragment flowpeofragment;
		private fans_fragment fansfragment;
		View view;
		public attention_fragment() { }
		/// <summary>
		/// Lets the Xamarin.Android runtime wrap an existing Java instance of this fragment.
		/// </summary>
		public attention_fragment (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState)
		{  
			view = inflater.Inflate (Resource.Layout.Layout_attention, container, false);
			// InitView must run first, because the other init steps use the views it finds.
			InitView ();
			InitImageView ();
			InitViewPager ();
			InitTextView ();
			isCreated=true;
			return view;

		}
		private void InitView()
		{
			imageview=view.FindViewById<ImageView> (Resource.Id.cursor);
			textview1=view.FindViewById<TextView>(Resource.Id.text1);
			textview2=view.FindViewById<TextView>(Resource.Id.text2);
			textview3=view.FindViewById<TextView>(Resource.Id.text3);
			viewpager=view.FindViewById<ViewPager>(Resource.Id.viewPager);
		}
		private void InitImageView()
		{
			bmpW=BitmapFactory.DecodeResource(Resources ,Resource.Drawable.indicator).Width ;

			DisplayMetrics displayMetrics=new DisplayMetrics();
			Activity.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
			int screenWidth=displayMetrics.WidthPixels ;
			// Example: a 1080-pixel screen and a 120-pixel indicator give (360 - 120) / 2 = 120.
			offset = (screenWidth/3 - bmpW) / 2;
			Matrix matrix=new Matrix();
			matrix.PostTranslate(offset, 0);
			imageview.ImageMatrix = matrix;  
		}

		private void InitViewPager()
		{
			views = new List<Android.Support.V4.App.Fragment>();
			friendfragment	= new friend_fragment();
			// All three children share this fragment's Arguments bundle.
			friendfragment.Arguments	= this.Arguments;
			flowpeofragment	= new flowpeo_fragment ();
			flowpeofragment.Arguments	= this.Arguments;
			fansfragment	= new fans_fragment ();
			fansfragment.Arguments	= this.Arguments;
			// This order sets the page indexes: friends 0, flowpeo 1, fans 2.
			views.Add(friendfragment);
			views.Add(flowpeofragment);
			views.Add(fansfragment);
			viewpager.Adapter = new AttentionViewPagerAdapter(this,ChildFragmentManager);
			viewpager.PageSelected += viewpager_PageSelected;
			viewpager.CurrentItem=0;	
			// A limit of 2 keeps both neighbours of any page alive, so all three children stay
			// alive.
			viewpager.OffscreenPageLimit=2;
		}

		void viewpager_PageSelected (object sender, ViewPager.PageSelectedEventArgs e)
		{
			// One tab step is the margin on both sides plus the cursor width, which is about a
			// third of the screen. With the example above, 2 * 120 + 120 = 360, so moving from
			// page 0 to page 2 slides from 0 to 720.
			var offset2=offset*2+bmpW;
			var one = offset2;
			int position = e.Position;
			Animation animation = new TranslateAnimation(one * currIndex, one * position, 0, 0);
			// currIndex is updated only after the animation is built from the old value. FillAfter
			// keeps the cursor at the new position.
			currIndex = position;
			animation.FillAfter = true;
			animation.Duration = 300;
			imageview.StartAnimation(animation);
			switch(position)
			{
			case 0:
				textview1.SetTextColor(Resources.GetColor(Resource.Color.viewpager_title_hightbgcolor));
				textview2.SetTextColor(Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				textview3.SetTextColor(Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				// The child being shown decides whether to reload.
				friendfragment.CheckRefreshTime();
				break;
			case 1:
				textview1.SetTextColor(Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				textview2.SetTextColor(Resources.GetColor(Resource.Color.viewpager_title_hightbgcolor));
				textview3.SetTextColor(Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				flowpeofragment.CheckRefreshTime();
				break;
			case 2:
				textview1.SetTextColor(Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				textview3.SetTextColor(Resources.GetColor(Resource.Color.viewpager_title_hightbgcolor));
				textview2.SetTextColor(Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				fansfragment.CheckRefreshTime();
				break;
			}
		}
		private void InitTextView()
		{
			// A title click only changes CurrentItem. The pager's PageSelected handler then moves
			// the cursor and calls the child's refresh check.
			textview1.Click +=(p1 , p2) => {
				viewpager.CurrentItem = 0;
				textview1.SetTextColor(Activity.Resources.GetColor(Resource.Color.viewpager_title_hightbgcolor));
				textview2.SetTextColor(Activity.Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				textview3.SetTextColor(Activity.Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				};
			textview2.Click +=(p1 , p2) => {
				viewpager.CurrentItem = 1;
				textview1.SetTextColor(Activity.Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				textview2.SetTextColor(Activity.Resources.GetColor(Resource.Color.viewpager_title_hightbgcolor));
				textview3.SetTextColor(Activity.Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				};
			textview3.Click +=(p1 , p2) => {
				viewpager.CurrentItem = 2;
				textview1.SetTextColor(Activity.Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				textview3.SetTextColor(Activity.Resources.GetColor(Resource.Color.viewpager_title_hightbgcolor));
				textview2.SetTextColor(Activity.Resources.GetColor(Resource.Color.viewpager_title_bgcolornormal));
				};
		}

		/// <summary>
		/// Fixed key for this fragment's saved state.
		/// </summary>
		public override string SaveStateKey {
			get {
				return "attention_fragment";
			}
		}
	}
}
