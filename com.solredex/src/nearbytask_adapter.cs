/*
 * Feeds LNearByTask entries into list rows and wires each row's controls to actions. The
 * constructor reads the screen density once to size header and photo images and build two sets of
 * loader options; GetView shows an error row when Wrong is nonzero, otherwise it fills a recycled
 * row through a NearByHolder kept in the view's Tag. Binding also puts a Bundle, ImageHolder,
 * CurrentTagHoler or SeeUserDetail into the Tags of the map label, photo slots, voice panel and
 * header image, which the click handlers read back to open other activities or drive
 * XmAudioPlayer. MyAudioChanged moves a row's play icon and seek bar as player states arrive.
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
using Obvono.Enums;
using Obvono.Core;
using Android.Util;
using Obvono.Shared;
using Obvono.AndroidDriver;
using com.solredex.Activitys.HelpMe;
using com.solredex.controls;
namespace com.solredex
{
    /// <summary>
    /// 附近帮忙的Adapter
    /// </summary>
    public class nearbytask_adapter : BaseAdapter<LNearByTask>
    {
        /// <summary>
        /// The context.
        /// </summary>
        private Activity context;
        /// <summary>
        /// 数据.
        /// </summary>
        public List<LNearByTask> tasklist;
        /// <summary>
        /// 错误标致.
        /// </summary>
        public int Wrong;

        /// <summary>
        /// Options for the poster's header image, using the default header drawable and half the
        /// header width.
        /// </summary>
        private Com.Nostra13.Universalimageloader.Core.DisplayImageOptions options;
        /// <summary>
        /// Options for task photos, using the task image placeholder drawable.
        /// </summary>
        private Com.Nostra13.Universalimageloader.Core.DisplayImageOptions options2;

        /// <summary>
        /// Task photo size in pixels, from 90 dp at the screen density; each photo slot is loaded
        /// at this width and height.
        /// </summary>
        private int taskimgwidth;
        private float scale;
        private int headerwidth;
        /// <summary>
        /// NearbyTaskAdapter
        /// </summary>
        /// <param name="handle">Handle.</param>
        /// <param name="transfer">Transfer.</param>
        public nearbytask_adapter(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        /// <summary>
        /// NearbyTaskAdapter.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="tasklist">Tasklist.</param>
        /// <param name="num">Wrong.</param> 
        public nearbytask_adapter(Activity context, List<LNearByTask> tasklist, int num)
        {
            this.context = context;
            this.tasklist = tasklist;
            // Any nonzero Wrong makes every row an error row showing the task's HelpSegmentText.
            this.Wrong = num;
            DisplayMetrics dm2 = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(dm2);
            // Density is read from the activity's default display, and the two pixel sizes below
            // are derived from it once per adapter.
            scale = dm2.Density;

            headerwidth = DisplayUtil.dip2px (104, scale);
            taskimgwidth = DisplayUtil.dip2px (90, scale);

            options = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption (Resource.Drawable.defaultheader, headerwidth/2);
            options2 = XmImageLoader.XmInstance.CreateNearByTaskImage (Resource.Drawable.taskimgdefault);
        }
        public override int Count
        {
            get
            {
                if (tasklist == null)
                { 
                    return 0;
                }
                else
                {
                    return tasklist.Count;
                }
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override LNearByTask this [int index]
        {
            get
            {
                // An index past the end yields null instead of throwing; e.g. with 2 tasks, index
                // 2 fails the test 2 < 3 and returns null.
                if (tasklist == null || (tasklist.Count < index + 1))
                {
                    return null;
                }
                else
                {
                    return tasklist[index];
                }
            }
        } 
             
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // GetView reads the list directly, so position has to be a valid index here even
            // though the indexer tolerates overflow.
            LNearByTask tasklistpart = tasklist[position];
            View view = convertView;
            if (Wrong != 0)
            { 
                // Inflated fresh without a holder Tag, so a later normal bind does not treat this
                // view as reusable.
                view = context.LayoutInflater.Inflate(Resource.Layout.errorlayout_text, parent, false);
                //data
                var tvpage = view.FindViewById<TextView>(Resource.Id.tv_error);
                tvpage.Text = tasklistpart.HelpSegmentText;
            }
            else
            {
                // Any exception while binding is logged and swallowed, and the view is returned as
                // far as it got filled.
                try
                {
                    NearByHolder holder;
                    // Reused only when the recycled view's Tag is already a NearByHolder;
                    // otherwise a new row is inflated and all child views are looked up once.
                    if (convertView == null || convertView.Tag == null || !(convertView.Tag is NearByHolder))
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.nearbytask_item, parent, false);
                        holder = new NearByHolder();
                        holder.headerimg = view.FindViewById<ImageView>(Resource.Id.iv_header);
                        holder.nickname = view.FindViewById<TextView>(Resource.Id.tv_nickname);
                        holder.sexage = view.FindViewById<TextView>(Resource.Id.tv_sexage);
                        holder.distance = view.FindViewById<TextView>(Resource.Id.tv_distance);
                        holder.money = view.FindViewById<TextView>(Resource.Id.tv_money);
                        holder.textcontent = view.FindViewById<TextView>(Resource.Id.textcontent);
                        holder.sound = view.FindViewById<TextView>(Resource.Id.tv_sound);
                        holder.map = view.FindViewById<TextView>(Resource.Id.tv_map);
                        holder.peotype = view.FindViewById<TextView>(Resource.Id.tv_peotype);
                        holder.state = view.FindViewById<TextView>(Resource.Id.tv_state);
                        holder.type = view.FindViewById<TextView>(Resource.Id.tv_type);
                        holder.ivsound = view.FindViewById<ImageView>(Resource.Id.tv_playsound);
                        holder.layoutsound = view.FindViewById<LinearLayout>(Resource.Id.layout_voice);
                        holder.layouttext = view.FindViewById<LinearLayout>(Resource.Id.layout_text);
                        holder.layout_gv = view.FindViewById<LinearLayout>(Resource.Id.layout_gv);
                        holder.layout_gv2 = view.FindViewById<LinearLayout>(Resource.Id.layout_g2);
                        // Slot order matters: the i-th ImageView added here is bound to
                        // HelpSegmentImage[i] below.
                        holder.ivList = new List<ImageView>();
                        holder.ivList.Add(view.FindViewById<ImageView>(Resource.Id.iv11));
                        holder.ivList.Add(view.FindViewById<ImageView>(Resource.Id.iv12));
                        holder.ivList.Add(view.FindViewById<ImageView>(Resource.Id.iv13));
                        holder.ivList.Add(view.FindViewById<ImageView>(Resource.Id.iv21));
                        holder.ivList.Add(view.FindViewById<ImageView>(Resource.Id.iv22));
                        holder.ivList.Add(view.FindViewById<ImageView>(Resource.Id.iv23));
                        holder.starttime = view.FindViewById<TextView>(Resource.Id.tv_starttime);
                        holder.layoutsexage = view.FindViewById<LinearLayout>(Resource.Id.layout_sexage);
                        holder.layoutverfy = view.FindViewById<LinearLayout>(Resource.Id.layout_verfy);
                        holder.layoutmap = view.FindViewById<LinearLayout>(Resource.Id.layout_map);
                        holder.moneyicon = view.FindViewById<ImageView>(Resource.Id.iv_unit);
                        holder.seekbar = view.FindViewById<CustomSeekBar>(Resource.Id.seekbar);

                        holder.line1 = view.FindViewById<TextView>(Resource.Id.xian);
                        holder.line2 = view.FindViewById<TextView>(Resource.Id.xian2);
                        holder.skim = view.FindViewById<TextView>(Resource.Id.tv_skim);
                        view.Tag = holder;
                    }
                    else
                    {
                        holder = (NearByHolder)convertView.Tag;
                    }
                    // The header is reloaded only when its URL differs from the one the holder
                    // last loaded; a new holder starts with null.
                    if (holder.headimgurl != tasklistpart.HeadImg)
                    {
                        holder.headimgurl = tasklistpart.HeadImg;
                        XmImageLoader.XmInstance.DisplayHeader(holder.headimgurl,holder.headerimg,options,headerwidth,headerwidth);
                    }
                    // These texts are assigned on every bind, unlike the compare-first handling of
                    // the header.
                    holder.nickname.Text = tasklistpart.NickName;
                    holder.distance.Text = tasklistpart.Distance;
                    holder.skim.Text = tasklistpart.Hits.ToString();
                    holder.money.Text = tasklistpart.Amount.ToMoneyStr();
                    holder.textcontent.Text = tasklistpart.HelpSegmentText;
                    holder.starttime.Text = (tasklistpart.PubTime);

                    // Looked up from the row on every bind rather than kept in the holder.
                    ImageView iv = view.FindViewById<ImageView>(Resource.Id.iv_sex);
                    // Only ESex.Famale gets the female flag and background; every other value gets
                    // the male ones.
                    if (tasklistpart.Sex == ESex.Famale)
                    {
                        iv.SetImageResource(Resource.Drawable.flag_gril);
                        holder.layoutsexage.SetBackgroundResource(Resource.Drawable.layout_woman);
                    }
                    else
                    {
                        iv.SetImageResource(Resource.Drawable.flag_man);
                        holder.layoutsexage.SetBackgroundResource(Resource.Drawable.layout_man); 
                    } 
                    if (tasklistpart.HelperNum == HelperNum.Single)
                    {
                        holder.peotype.Text = "单人";
                    }
                    else if (tasklistpart.HelperNum == HelperNum.Multi)
                    {
                        holder.peotype.Text = "多人";
                    }
                    holder.type.Text = tasklistpart.ClassifyStr;
                    holder.sexage.Text = tasklistpart.Age.ToString();
                    if (tasklistpart.Certificate)
                    {
                        holder.layoutverfy.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        holder.layoutverfy.Visibility = ViewStates.Gone;
                    }
                    holder.state.Text = (tasklistpart.TaskState);
                    // Colours follow the exact TaskState text: the first string gets a red badge,
                    // the second an orange one, both with orange money and an orange coin; any
                    // other text gives a gray badge, gray money and a silver coin.
                    if (tasklistpart.TaskState == "等待中")
                    {
                        holder.state.SetBackgroundResource(Resource.Drawable.redradius);
                        holder.money.SetTextColor(context.Resources.GetColor(Resource.Color.orange1));
                        holder.moneyicon.SetImageResource(Resource.Drawable.orangecoin);
                    }
                    else if(tasklistpart.TaskState == "进行中")
                    {
                        holder.state.SetBackgroundResource(Resource.Drawable.orangeradius);
                        holder.money.SetTextColor(context.Resources.GetColor(Resource.Color.orange1));
                        holder.moneyicon.SetImageResource(Resource.Drawable.orangecoin);
                    }
                    else
                    {
                        holder.state.SetBackgroundResource(Resource.Drawable.graystate);
                        holder.money.SetTextColor(context.Resources.GetColor(Resource.Color.gray10));
                        holder.moneyicon.SetImageResource(Resource.Drawable.silvercoin);
                    }
                    // With a location, the label is shown and carries a Bundle of this task's
                    // name, address, header URL, user id and coordinates for map_Click.
                    if (tasklistpart.TaskLocation != null)
                    {
                        holder.map.Visibility = ViewStates.Visible;
                        holder.layoutmap.Visibility = ViewStates.Visible;
                        // Removing before adding keeps exactly one map_Click subscription on a
                        // recycled label across binds.
                        holder.map.Click -= new EventHandler(map_Click);
                        holder.map.Click += new EventHandler(map_Click);
                        Bundle b = new Bundle();
                        b.PutString("username", tasklistpart.NickName);
                        b.PutString("address", tasklistpart.TaskLocationStr);
                        b.PutString("headimg", tasklistpart.HeadImg);
                        b.PutLong("userid", tasklistpart.ObvoNoId);
                        b.PutDouble("lat", tasklistpart.TaskLocation.Latitude);
                        b.PutDouble("lng", tasklistpart.TaskLocation.Longitude);

                        // The location text is split on '@' and its third field is shown when
                        // there are at least three fields; e.g. "a@b@c@d" shows "c", while "abc"
                        // is shown whole.
                        var weizhi = tasklistpart.TaskLocationStr.Split('@');
                        if (weizhi.Length >= 3)
                        {
                            holder.map.Text = weizhi[2];
                        }
                        else
                        {
                            holder.map.Text = tasklistpart.TaskLocationStr;
                        }
                        holder.map.Tag = b;
                    }
                    else
                    {
                        // Without a location the handler and Bundle are removed, so a recycled
                        // label cannot open the previous task's map.
                        holder.map.Click -= new EventHandler(map_Click);
                        holder.map.Visibility = ViewStates.Gone;
                        holder.layoutmap.Visibility = ViewStates.Gone;
                        holder.map.Tag = null;
                    }
                    // Up to six photos are shown; extra entries in HelpSegmentImage get no slot.
                    if (tasklistpart.HelpSegmentImage != null && tasklistpart.HelpSegmentImage.Count > 0)
                    {
                        var num = tasklistpart.HelpSegmentImage.Count;
                        holder.layout_gv.Visibility = ViewStates.Visible;
                        // The second grid row is shown from four photos on; e.g. 2 photos show
                        // slots 0–1 and hide 2–5, while 5 photos show both rows with slots 0–4 and
                        // hide slot 5.
                        if (num >= 4)
                        {
                            holder.layout_gv2.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            holder.layout_gv2.Visibility = ViewStates.Gone;
                        }
                        for (int i = 0; i < holder.ivList.Count; i++)
                        {
                            if (i < num)
                            {
                                // Each slot keeps its own ImageHolder in its Tag, created on first
                                // use and reused by later binds.
                                ImageHolder imgholder = holder.ivList[i].Tag as ImageHolder; 
                                
                                if (imgholder == null)
                                {
                                    imgholder = new ImageHolder();
                                    holder.ivList[i].Tag = imgholder;
                                }
                                // A picture is reloaded only when the URL at that slot changes.
                                if (imgholder.nowUrl != tasklistpart.HelpSegmentImage[i])
                                {
                                    // nearbytask_photo_Click reads imglist and pindex from this
                                    // holder to open the browser at this slot.
                                    imgholder.imglist = tasklistpart.HelpSegmentImage;
                                    imgholder.pindex = i;
                                  
                                    holder.ivList[i].Click -= nearbytask_photo_Click; 
                                    holder.ivList[i].Click += nearbytask_photo_Click;
                                    XmImageLoader.XmInstance.DisplayPhoto(tasklistpart.HelpSegmentImage[i],holder.ivList[i],options2,taskimgwidth,taskimgwidth);
                                    imgholder.nowUrl = tasklistpart.HelpSegmentImage[i];
                                    holder.ivList[i].Tag = imgholder;
                                }
                                // Wired again outside the URL check so every visible slot ends
                                // with exactly one handler, whether or not its picture was
                                // reloaded.
                                holder.ivList[i].Click -= nearbytask_photo_Click;
                                holder.ivList[i].Click += nearbytask_photo_Click;

                                holder.ivList[i].Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                // Hidden slots lose their click handler.
                                holder.ivList[i].Click -= nearbytask_photo_Click;
                                holder.ivList[i].Visibility = ViewStates.Gone;
                            }
                        }
                    }
                    else
                    {
                        // With no photos, both grid rows are hidden and every slot's click handler
                        // is removed.
                        holder.layout_gv.Visibility = ViewStates.Gone;
                        holder.layout_gv2.Visibility = ViewStates.Gone;
                        foreach (var item in holder.ivList)
                        {
                            item.Click -= nearbytask_photo_Click;
                        }
                    }
                    if (string.IsNullOrEmpty(tasklistpart.HelpSegmentVoiceUrl)) {
						holder.layoutsound.Visibility = ViewStates.Gone;
                    } else {

						holder.layoutsound.Visibility = ViewStates.Visible;

                        // The label shows the duration as text; e.g. "75" becomes 1'15''.
                        holder.sound.Text = this.ShowAudioTime(tasklistpart.HelpSegmentVoice);

						// A new CurrentTagHoler is made on each bind and put on the voice panel;
						// layoutsound_Click reads its URL, icon, seek bar, step count and
						// activity.
						var tempHolder = new CurrentTagHoler ();
                        tempHolder.position = position;
                        tempHolder.voiceurl = tasklistpart.HelpSegmentVoiceUrl;
                        tempHolder.taskId = tasklistpart.TaskId;
                        tempHolder.iv = holder.ivsound;
                        tempHolder.seekbar = holder.seekbar;
                        tempHolder.context = context;
                        // Both the step count and the bar's Max are the duration times 20; e.g.
                        // "3.5" seconds gives 70.
                        tempHolder.seconds = ShowAudioTimeInt(tasklistpart.HelpSegmentVoice);
                        holder.seekbar.Max = ShowAudioTimeInt(tasklistpart.HelpSegmentVoice);
						// The icon and progress are restored from the player on each redraw:
						// Error, Stop or PlayCompleted show the play icon at 0, and any other
						// state shows the stop icon at the player's current position for this URL.
						var state = XmAudioPlayer.Instance.GetState (tasklistpart.HelpSegmentVoiceUrl);
						if (state == AudioState.Error || state== AudioState.Stop || state == AudioState.PlayCompleted){
							holder.ivsound.SetImageResource(Resource.Drawable.icon_playvoice);
							holder.seekbar.Progress = 0;
						}else {
							holder.ivsound.SetImageResource(Resource.Drawable.icon_stopvoice);
							holder.seekbar.Progress = XmAudioPlayer.Instance.GetPosition(tasklistpart.HelpSegmentVoiceUrl);
						}
						
						holder.layoutsound.Tag = tempHolder;
                    }
					// Remove-then-add keeps one layoutsound_Click subscription per panel; it is
					// wired even when the panel is hidden.
					holder.layoutsound.Click -= layoutsound_Click;
					holder.layoutsound.Click += layoutsound_Click; 


					if (!string.IsNullOrEmpty (tasklistpart.HelpSegmentText)) {
						holder.layouttext.Visibility = ViewStates.Visible;
					} else {
						holder.layouttext.Visibility = ViewStates.Gone;
					}
					//#发帖子头像
					SeeUserDetail seeUserDetail = new SeeUserDetail ();
					// Only the position is stored; headerimg_Click looks the task up in tasklist
					// at click time after checking the position is still in range.
					seeUserDetail.position = position;
					holder.headerimg.Tag = seeUserDetail;
					holder.headerimg.Click -= headerimg_Click;
					holder.headerimg.Click += headerimg_Click;
                }
                catch(Exception)
                {
					Log.Info ("错误处在这里", "==========");
                }
              
                
            }
            return view;
        }

        /// <summary>
        /// Opens the image browser over the whole photo list saved in the clicked slot's
        /// ImageHolder, starting at that slot's index.
        /// </summary>
        void nearbytask_photo_Click(object sender, EventArgs e)
        {
            ImageView iv = sender as ImageView;
            ImageHolder imgholder = (ImageHolder)iv.Tag;
            ImageBrowser(imgholder.pindex, imgholder.imglist); 

        }

        /// <summary>
        /// Toggles playback for the panel's URL: when it is Playing, the icon and bar are reset and
        /// the player is stopped; otherwise playback starts with a new MyAudioChanged bound to this
        /// row's icon, bar, step count and activity. Both paths call NotifyDataSetChanged so
        /// visible rows redraw their icons and bars from the player's state.
        /// </summary>
        void layoutsound_Click(object sender, EventArgs e)
        {
            LinearLayout iv = sender as LinearLayout;
            var tempholder =  (CurrentTagHoler)iv.Tag;
            var state = XmAudioPlayer.Instance.GetState (tempholder.voiceurl);
			if (state == AudioState.Playing){
				tempholder.iv.SetImageResource(Resource.Drawable.icon_playvoice);
				XmAudioPlayer.Instance.Stop(null);
				tempholder.seekbar.Progress = 0;
                NotifyDataSetChanged();
                return;
			}
			XmAudioPlayer.Instance.PlayVoice(tempholder.voiceurl, new MyAudioChanged(tempholder.iv,tempholder.seekbar,tempholder.seconds,tempholder.context), "",null);

            NotifyDataSetChanged(); 
        }

        void headerimg_Click(object sender, EventArgs e)
        {
			// The logged-in user's id comes from preferences, with 0 when none is stored.
			var userid = ComponentManager.PreferenceProviderInstance().GetInt64 ("LoginXmUserId", 0);
			ImageView headerimg = sender as ImageView;
			var obj = headerimg.Tag;
            if (obj != null && obj is SeeUserDetail)
            {
                SeeUserDetail seeuserdetail = (SeeUserDetail)obj;
                int position = seeuserdetail.position;
                // Guards against a position the list no longer has, since the SeeUserDetail was
                // stored at bind time.
                if (this.tasklist.Count <= position)
                {
                    return;
                }
                var bundle = new Bundle();
                bundle.PutString ("headimg", this.tasklist [position].HeadImg);
                bundle.PutString ("nickname", this.tasklist [position].NickName);
                bundle.PutInt ("age", this.tasklist [position].Age);
                bundle.PutString ("distance", this.tasklist [position].Distance);
                bundle.PutString ("lastfreshtime", this.tasklist [position].PubTime);
                // Any Sex other than Male is sent as the female string.
                if (this.tasklist [position].Sex == ESex.Male) {
                    bundle.PutString ("sex", "男");
                } else {
                    bundle.PutString ("sex", "女");
                }
				bundle.PutLong ("obvonoid", tasklist [position].ObvoNoId);
				// A header belonging to the logged-in user opens activity_profile; anyone else's
				// opens look_other_info, both with the same bundle.
				if (userid == tasklist [position].ObvoNoId) {
					Intent intent = new Intent (context, typeof(activity_profile));
					intent.PutExtras (bundle);
					context.StartActivity (intent);
				} else {
					Intent intent = new Intent (context, typeof(look_other_info));
					intent.PutExtras (bundle);
					context.StartActivity (intent);
				}
                
            }

        }


        /// <summary>
        /// Starts ViewLocationActivity with the Bundle that GetView stored on the clicked map
        /// label.
        /// </summary>
        void map_Click(object sender, EventArgs e)
        {
            TextView tv = sender as TextView;
            var b = (Bundle)tv.Tag;
            var intent = new Intent(context, typeof(ViewLocationActivity));
            intent.PutExtras(b);
            context.StartActivity(intent);
        }
        /// <summary>
        /// Passes the URL list as "image_urls" and the starting index as "image_index" to
        /// ImagePagerActivity.
        /// </summary>
        public void ImageBrowser(int position, List<string> urls2)
        {
            Intent intent = new Intent(context, typeof(ImagePagerActivity));
            intent.PutStringArrayListExtra("image_urls", urls2);
            intent.PutExtra("image_index", position);
            context.StartActivity(intent);
        }
        /// <summary>
        /// Turns a seconds string into a minutes-and-seconds label, rounding to whole seconds; e.g.
        /// "75" gives 75 and then 1'15'', and "42.6" gives 43 and then 43''.
        /// </summary>
        private string ShowAudioTime(string time)
        {
            double tedouble = StringExtension.ToDouble(time);
			var intsa = Convert.ToInt32 (tedouble);
			int doudou = intsa % 60;
            int aa = intsa / 60;
			string shijian = "";
			if (intsa >= 60)
            {
                shijian = aa + "'" + doudou + "''";
            }
            else
            {
				shijian = intsa + "''";
            }
            return shijian;
        }

        /// <summary>
        /// Gives the duration in twentieths of a second, rounded; it sets the seek bar's Max and
        /// the step count, since MyAudioChanged adds 1 to progress per Playing report.
        /// </summary>
        private int ShowAudioTimeInt(string time){

            double tedouble = StringExtension.ToDouble(time) * 20;
            var intsa = Convert.ToInt32 (tedouble);
			
			return intsa;
		}
    }

	/// <summary>
	/// Holds the row position for headerimg_Click in the header image's Tag.
	/// </summary>
	public class SeeUserDetail : Java.Lang.Object
    {
        public int position;
    }

	/// <summary>
	/// Extends Java.Lang.Object so it fits in View.Tag; it caches the row's child views, the six
	/// photo slots in ivList, and headimgurl, the last header URL loaded.
	/// </summary>
	public class NearByHolder : Java.Lang.Object
    {
        public ImageView headerimg;
        public TextView nickname;
        public TextView sexage;
        public TextView distance;
        public TextView starttime;
        public TextView peotype;
        public TextView type;
        public TextView state;
        public TextView money;
        public TextView textcontent;
        public TextView sound;
        public TextView map;
        public GridView gvimgs;
        public ImageView ivsound;
        public LinearLayout layoutsound;
        public LinearLayout layouttext;
        public LinearLayout layoutverfy;
        public LinearLayout layout_gv;
        public LinearLayout layout_gv2;
        public LinearLayout layoutsexage;
        public LinearLayout layoutmap;
        public ImageView moneyicon;
        public List<ImageView> ivList;
        public string headimgurl;
        public CustomSeekBar seekbar;
        public TextView line1;
        public TextView line2;
        public TextView skim;//浏览量
    }

	/// <summary>
	/// Carries what layoutsound_Click needs from a bound voice panel: URL, play icon, seek bar,
	/// step count and the activity.
	/// </summary>
	public class CurrentTagHoler : Java.Lang.Object
    {
        public int position;
        public string voiceurl;
        public ImageView iv;
        public SeekBar seekbar;
        public int seconds;
        public bool isMe;
        public string taskId;
        public long msgid;
        public Activity context;
    }
    /// <summary>
    /// Wraps any object so it can be stored as a View Tag.
    /// </summary>
    public class TagHolder : Java.Lang.Object
    {
        public object Item;
    }

	/// <summary>
	/// Per-slot photo state: nowUrl is the URL last loaded into the slot, imglist the full list it
	/// came from and pindex the slot's index in it.
	/// </summary>
	public class ImageHolder: Java.Lang.Object
    {
        public int pindex;

        public string nowUrl;

        public List<string> imglist;
    }

	/// <summary>
	/// Receives XmAudioPlayer state reports for one row's playback; only Error and Playing touch
	/// the UI, and both post their changes through the stored activity's RunOnUiThread.
	/// </summary>
	public class MyAudioChanged : IAudioStateChanged, IDisposable
    {

		private ImageView iv;
        private SeekBar seekbar;
        private int seconds;
        private Activity context;

        /// <summary>
        /// Leaves the seek bar and activity unset.
        /// </summary>
        public MyAudioChanged(ImageView iv)
        {
            this.iv = iv;
        }
		public MyAudioChanged(ImageView iv,SeekBar seekbar,int seconds,Activity context)
        {
            this.iv = iv;
            this.seekbar = seekbar;
            this.seconds = seconds;
            this.context = context;
        }
		public void ReportState(string p0, AudioState state, object sateValue)
		{
			// Error resets the icon to play and the bar to 0, each Playing report adds 1 to the
			// bar's progress, and all other states are ignored.
			switch (state)
			{
				case AudioState.Error:
					this.context.RunOnUiThread(() =>
					{

						iv.SetImageResource(Resource.Drawable.icon_playvoice);
						seekbar.Progress = 0;
					});
					break;
				case AudioState.Downloading:
					break;
				case AudioState.PlayCompleted:
					break;
				case AudioState.Paused:
					break;
				case AudioState.Playing:
					this.context.RunOnUiThread(() =>
					{
						if (seekbar != null)
							seekbar.Progress += 1;
					});
					break;
				case AudioState.Prepared:
					break;
				case AudioState.Preparing:
					break;
				case AudioState.Reseted:
					break;
				case AudioState.Start:
					break;
				case AudioState.Stop:
					break;
				default:
					break;
			}
		}
		private void XmRunOnUiThread(Action action)
        {
			if(this.context.IsDestroyed) return;
        }
		public void Dispose()
		{
			 
		}
    }
}
