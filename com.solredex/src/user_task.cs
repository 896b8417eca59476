/*
 * Renders a list of nearby-task rows for a list view. Wrong picks the row layout for the whole
 * adapter: 0 gives the full task layout, and any other value gives a notice layout that shows only
 * the task text. Full rows cache their child views in a UserTaskHolder stored in the row's Tag,
 * then rebind every field on each call, because recycled rows still hold the previous task.
 * Per-row data travels through view Tags (an ImageHolder on each image, a CurrentTagHoler on the
 * voice area), which lets one shared handler method serve every row. Tapping an image opens
 * ImagePagerActivity at that image. Tapping the voice area toggles playback on the shared
 * XmAudioPlayer and then redraws the list so every icon follows the player state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;

using Obvono.Core;
using Obvono.Shared;
using Obvono.AndroidDriver;
using Obvono.Enums;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core.Display;
using com.solredex.controls;

namespace com.solredex
{
    /// <summary>
    /// Each row shows tasklist[position]; Wrong decides which of the two layouts is used.
    /// </summary>
    [Activity(Label = "user_task_adapter")]
    public class user_task_adapter : BaseAdapter<LNearByTask>
    {
        Activity context;
        /// <summary>
        /// The constructor stores the caller's list reference, so Count and GetView read that list
        /// directly and see later changes to it.
        /// </summary>
        public List<LNearByTask> tasklist;
        /// <summary>
        /// 0 selects the user_task layout for every row; any other value selects user_task_top.
        /// </summary>
        public int Wrong;
        /// <summary>
        /// Built once in the constructor with Resource.Drawable.help and shared by every
        /// DisplayPhoto call.
        /// </summary>
        DisplayImageOptions options2;//图片加载配置类

        /// <summary>
        /// Width and height requested for each thumbnail: 90 dp converted to pixels by
        /// DisplayUtil.dip2px with the screen density.
        /// </summary>
        int taskimgwidth;

        float scale;//屏幕密度

        public user_task_adapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {

        }

        /// <summary>
        /// Reads the display density once, so the thumbnail size stays fixed for the adapter's
        /// lifetime even if the display changes later. num becomes Wrong and selects the row layout
        /// for every position.
        /// </summary>
        public user_task_adapter(Activity context, List<LNearByTask> tasklist, int num)
        {
            this.context = context;
            this.tasklist = tasklist;
            this.Wrong = num;
            DisplayMetrics metrics = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(metrics);
            scale = metrics.Density;

            taskimgwidth = DisplayUtil.dip2px(90, scale);

            options2 = XmImageLoader.XmInstance.CreateNearByTaskImage(Resource.Drawable.help);
        }

        public override int Count
        {
            get { return tasklist.Count; }
        }

        public override LNearByTask this[int index]
        {
            get { return tasklist[index]; }

        }


        /// <summary>
        /// The row id is just the position, so ids are not stable when the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// In the full layout, a recycled view that carries a holder is reused; otherwise the
        /// layout is inflated and its views are cached in a new holder. Every text, visibility,
        /// color, icon and Tag is then set again, because the recycled views still show the
        /// previous task. Click handlers are shared methods, so this row's data is attached through
        /// Tags for them to read when the view is tapped.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LNearByTask tasklists = tasklist[position];

            View view = convertView;

            if (Wrong == 0)
            {
                UserTaskHolder holder = null;
                // The Tag is checked as well, because a view inflated by the notice branch carries
                // no holder; such a view is inflated afresh rather than cast.
                if (convertView == null || view.Tag == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.user_task, parent, false);
                    holder = new UserTaskHolder();
                    holder.clock = view.FindViewById<ImageView>(Resource.Id.imageView1);
                    holder.distance = view.FindViewById<TextView>(Resource.Id.textView1);//距离  
                    holder.money = view.FindViewById<TextView>(Resource.Id.textView5);//金额
                    holder.textcontent = view.FindViewById<TextView>(Resource.Id.textView2);//文字介绍信息
                    holder.sound = view.FindViewById<TextView>(Resource.Id.textView3);//语音信息
                    holder.tvmap = view.FindViewById<TextView>(Resource.Id.tvmapinfo);//位置信息
                    holder.peotype = view.FindViewById<TextView>(Resource.Id.tv_peostyle);//单多人类型
                    holder.state = view.FindViewById<TextView>(Resource.Id.tv_taskstate);//是否接取滴任务状态（已领取，待审核，审核失败
                    holder.type = view.FindViewById<TextView>(Resource.Id.fenlei);
                    holder.ivsound = view.FindViewById<ImageView>(Resource.Id.imageView11);
                    holder.layoutsound = view.FindViewById<LinearLayout>(Resource.Id.layoutsound);//语音布局
                    holder.layouttext = view.FindViewById<LinearLayout>(Resource.Id.distance);//文字布局
                    holder.layoutimg1 = view.FindViewById<LinearLayout>(Resource.Id.layout_img_3);//图片布局
                    holder.layoutimg2 = view.FindViewById<LinearLayout>(Resource.Id.layout_img_4);//图片布局
                    holder.iv1 = view.FindViewById<ImageView>(Resource.Id.image1);//图片1
                    holder.iv2 = view.FindViewById<ImageView>(Resource.Id.image2);//图片2
                    holder.iv3 = view.FindViewById<ImageView>(Resource.Id.image3);//图片3
                    holder.iv4 = view.FindViewById<ImageView>(Resource.Id.image4);//图片4
                    holder.iv5 = view.FindViewById<ImageView>(Resource.Id.image5);//图片5
                    holder.iv6 = view.FindViewById<ImageView>(Resource.Id.image6);//图片6
                    holder.starttime = view.FindViewById<TextView>(Resource.Id.tv_ranking);//发布任务时间
                    holder.layoutmap = view.FindViewById<LinearLayout>(Resource.Id.linerlayoutmapinfo);
                    holder.moneyicon = view.FindViewById<ImageView>(Resource.Id.usertaskmoneyicon);

                    holder.seekbar = view.FindViewById<CustomSeekBar>(Resource.Id.seekbar);//语音seekbar
                    holder.skim = view.FindViewById<TextView>(Resource.Id.tv_skim);
                    view.Tag = holder;
                }
                else
                {
                    holder = (UserTaskHolder)view.Tag;
                }
                holder.skim.Text = tasklists.Hits.ToString();
                holder.distance.Text = tasklists.Distance;
                holder.money.Text = tasklists.Amount.ToMoneyStr();
                holder.textcontent.Text = tasklists.HelpSegmentText;
                holder.starttime.Text = tasklists.PubTime;

                // Maps the two HelperNum values to the single- and multi-person labels.
                if (tasklists.HelperNum == HelperNum.Single)
                {
                    holder.peotype.Text = "单人";
                }
                else if (tasklists.HelperNum == HelperNum.Multi)
                {
                    holder.peotype.Text = "多人";
                }
                // A null or empty voice URL hides the voice area. Otherwise the duration text
                // comes from HelpSegmentVoice, and the icon shows the active drawable while the
                // shared player reports Playing or Start for this URL. Because layoutsound_Click
                // calls NotifyDataSetChanged, this check redraws the icons after each toggle.
                if (tasklists.HelpSegmentVoiceUrl == "" || string.IsNullOrEmpty(tasklists.HelpSegmentVoiceUrl))
                {
                    holder.layoutsound.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.layoutsound.Visibility = ViewStates.Visible;
                    holder.sound.Text = ShowAudioTime(tasklists.HelpSegmentVoice);

                    com.solredex.controls.AudioState tempstate = XmAudioPlayer.Instance.GetState(tasklists.HelpSegmentVoiceUrl);
                    if (tempstate == com.solredex.controls.AudioState.Playing || tempstate == com.solredex.controls.AudioState.Start)
                    {
                        holder.ivsound.SetImageResource(Resource.Drawable.voice_default_pink_icon);
                    }
                    else
                    {
                        holder.ivsound.SetImageResource(Resource.Drawable.taskapplyvoice);
                    }
                }

                if (string.IsNullOrEmpty(tasklists.TaskLocationStr))
                {
                    holder.tvmap.Visibility = ViewStates.Gone;
                    holder.layoutmap.Visibility = ViewStates.Gone;
                }
                else
                {
                    // With three or more parts, the third part is the label shown; otherwise the
                    // whole string is shown as it is.
                    string[] temp = tasklists.TaskLocationStr.Split('@');//103.1@30.1@四川成都

                    if (temp.Length >= 3)
                    {
                        holder.tvmap.Text = temp[2];
                    }
                    else
                    {
                        holder.tvmap.Text = tasklists.TaskLocationStr;
                    }
                    holder.tvmap.Visibility = ViewStates.Visible;
                    holder.layoutmap.Visibility = ViewStates.Visible;
                }
                holder.state.Text = tasklists.TaskState;
                // "等待中" and "进行中" use the same money color and icons and differ only in state
                // background. Every other state string uses blue_bg, the moneyorange color,
                // moneyorange1_3x and clock_over.
                if (tasklists.TaskState == "等待中")
                {
                    holder.state.SetBackgroundResource(Resource.Drawable.pink_bg);
                    holder.money.SetTextColor(context.Resources.GetColor(Resource.Color.usertaskmoney));
                    holder.moneyicon.SetImageResource(Resource.Drawable.money);
                    holder.clock.SetImageResource(Resource.Drawable.clock);
                }
                else if (tasklists.TaskState == "进行中")
                {
                    holder.state.SetBackgroundResource(Resource.Drawable.orange_bg);
                    holder.money.SetTextColor(context.Resources.GetColor(Resource.Color.usertaskmoney));
                    holder.moneyicon.SetImageResource(Resource.Drawable.money);
                    holder.clock.SetImageResource(Resource.Drawable.clock);
                }
                else
                {
                    holder.state.SetBackgroundResource(Resource.Drawable.blue_bg);
                    holder.money.SetTextColor(context.Resources.GetColor(Resource.Color.moneyorange));
                    holder.moneyicon.SetImageResource(Resource.Drawable.moneyorange1_3x);
                    holder.clock.SetImageResource(Resource.Drawable.clock_over);
                }
                holder.type.Text = tasklists.ClassifyStr;

                // Images are reloaded only when the list object differs from the one last bound to
                // this holder. The comparison is by reference, so rebinding the same list object
                // skips the loader. Counts 1 to 3 use only the first image row (iv1 to iv3) and
                // hide the second. Counts 4 to 6 show both rows, with iv5 and iv6 hidden when
                // unused. Any other count, including 0, hides both rows. For example, 5 images
                // fill iv1 to iv5 and hide iv6.
                if (holder.helpsegmentimage != tasklists.HelpSegmentImage)
                {
                    holder.helpsegmentimage = tasklists.HelpSegmentImage;
                    int imagenum = tasklists.HelpSegmentImage.Count;
                    if (imagenum == 1)
                    {
                        holder.layoutimg1.Visibility = ViewStates.Visible;
                        holder.layoutimg2.Visibility = ViewStates.Gone;

                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[0], holder.iv1, options2, taskimgwidth, taskimgwidth);

                        holder.iv1.Visibility = ViewStates.Visible;
                        holder.iv2.Visibility = ViewStates.Gone;
                        holder.iv3.Visibility = ViewStates.Gone;
                    }
                    else if (imagenum == 2)
                    {
                        holder.layoutimg1.Visibility = ViewStates.Visible;
                        holder.layoutimg2.Visibility = ViewStates.Gone;

                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[0], holder.iv1, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[1], holder.iv2, options2, taskimgwidth, taskimgwidth);

                        holder.iv1.Visibility = ViewStates.Visible;
                        holder.iv2.Visibility = ViewStates.Visible;
                        holder.iv3.Visibility = ViewStates.Gone;
                    }
                    else if (imagenum == 3)
                    {
                        holder.layoutimg1.Visibility = ViewStates.Visible;
                        holder.layoutimg2.Visibility = ViewStates.Gone;

                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[0], holder.iv1, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[1], holder.iv2, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[2], holder.iv3, options2, taskimgwidth, taskimgwidth);

                        holder.iv1.Visibility = ViewStates.Visible;
                        holder.iv2.Visibility = ViewStates.Visible;
                        holder.iv3.Visibility = ViewStates.Visible;
                    }
                    else if (imagenum == 4)
                    {
                        holder.layoutimg1.Visibility = ViewStates.Visible;
                        holder.layoutimg2.Visibility = ViewStates.Visible;

                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[0], holder.iv1, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[1], holder.iv2, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[2], holder.iv3, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[3], holder.iv4, options2, taskimgwidth, taskimgwidth);

                        holder.iv5.Visibility = ViewStates.Gone;
                        holder.iv6.Visibility = ViewStates.Gone;
                        holder.iv1.Visibility = ViewStates.Visible;
                        holder.iv2.Visibility = ViewStates.Visible;
                        holder.iv3.Visibility = ViewStates.Visible;
                        holder.iv4.Visibility = ViewStates.Visible;
                    }
                    else if (imagenum == 5)
                    {
                        holder.layoutimg1.Visibility = ViewStates.Visible;
                        holder.layoutimg2.Visibility = ViewStates.Visible;

                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[0], holder.iv1, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[1], holder.iv2, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[2], holder.iv3, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[3], holder.iv4, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[4], holder.iv5, options2, taskimgwidth, taskimgwidth);


                        holder.iv5.Visibility = ViewStates.Visible;
                        holder.iv6.Visibility = ViewStates.Gone;
                        holder.iv1.Visibility = ViewStates.Visible;
                        holder.iv2.Visibility = ViewStates.Visible;
                        holder.iv3.Visibility = ViewStates.Visible;
                        holder.iv4.Visibility = ViewStates.Visible;
                    }
                    else if (imagenum == 6)
                    {
                        holder.layoutimg1.Visibility = ViewStates.Visible;
                        holder.layoutimg2.Visibility = ViewStates.Visible;

                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[0], holder.iv1, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[1], holder.iv2, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[2], holder.iv3, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[3], holder.iv4, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[4], holder.iv5, options2, taskimgwidth, taskimgwidth);
                        XmImageLoader.XmInstance.DisplayPhoto(tasklists.HelpSegmentImage[5], holder.iv6, options2, taskimgwidth, taskimgwidth);

                        holder.iv5.Visibility = ViewStates.Visible;
                        holder.iv6.Visibility = ViewStates.Visible;
                        holder.iv1.Visibility = ViewStates.Visible;
                        holder.iv2.Visibility = ViewStates.Visible;
                        holder.iv3.Visibility = ViewStates.Visible;
                        holder.iv4.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        holder.layoutimg1.Visibility = ViewStates.Gone;
                        holder.layoutimg2.Visibility = ViewStates.Gone;
                    }
                }

                // The seekbar's maximum is the voice length in whole seconds, rounded the same way
                // as the duration label.
                holder.seekbar.Max = ShowAudioTimeInt(tasklists.HelpSegmentVoice);

                // A new holder for each bind, so the shared image handlers open this task's list
                // even on a recycled row.
                ImageHolder watchmapholder = new ImageHolder();
                watchmapholder.imglist = tasklists.HelpSegmentImage;

                // Removing each handler before adding it keeps exactly one subscription per image
                // view, however many times the view is recycled.
                holder.iv1.Click -= iv1_Click;
                holder.iv1.Click += iv1_Click;
                holder.iv2.Click -= iv2_Click;
                holder.iv2.Click += iv2_Click;
                holder.iv3.Click -= iv3_Click;
                holder.iv3.Click += iv3_Click;
                holder.iv4.Click -= iv4_Click;
                holder.iv4.Click += iv4_Click;
                holder.iv5.Click -= iv5_Click;
                holder.iv5.Click += iv5_Click;
                holder.iv6.Click -= iv6_Click;
                holder.iv6.Click += iv6_Click;

                // All six image views share one holder; each handler picks its own index.
                holder.iv1.Tag = watchmapholder;
                holder.iv2.Tag = watchmapholder;
                holder.iv3.Tag = watchmapholder;
                holder.iv4.Tag = watchmapholder;
                holder.iv5.Tag = watchmapholder;
                holder.iv6.Tag = watchmapholder;

                // Bundles what layoutsound_Click needs for this row: URL, task id, duration in
                // seconds, context, seekbar and icon.
                CurrentTagHoler helper = new CurrentTagHoler();
                helper.voiceurl = tasklists.HelpSegmentVoiceUrl;
                helper.taskId = tasklists.TaskId;
                helper.seconds = ShowAudioTimeInt(tasklists.HelpSegmentVoice);
                helper.context = context;
                helper.seekbar = holder.seekbar;
                helper.iv = holder.ivsound;

                holder.layoutsound.Tag = helper;
                // Same remove-then-add pattern as the image views, so each recycled voice area has
                // one handler.
                holder.layoutsound.Click -= layoutsound_Click;
                holder.layoutsound.Click += layoutsound_Click;
            }
            else
            {   //系统提示专用view-
                if (convertView == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.user_task_top, parent, false);
                }
                // Notice rows keep no holder, so their views are looked up on every call.
                TextView tv = view.FindViewById<TextView>(Resource.Id.textview1);
                tv.Visibility = ViewStates.Visible;
                tv.Text = tasklists.HelpSegmentText;

                LinearLayout layouttop2 = view.FindViewById<LinearLayout>(Resource.Id.his_task_layout);
                // Only the text part of the notice layout is used; the his_task_layout section is
                // always hidden.
                layouttop2.Visibility = ViewStates.Gone;
            }
            return view;
        }

        /// <summary>
        /// 显示播放音频时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        string ShowAudioTime(string time)
        {
            double s = time.ToDouble();
            int x = Convert.ToInt32(s);
            int m = x % 60;
            int i = x / 60;

            if (x >= 60)
            {
                return i + "'" + m + "''";
            }
            else
            {
                return x + "''";
            }
        }
        int ShowAudioTimeInt(string time)
        {
            // Same conversion and rounding as ShowAudioTime, returned as a number for the
            // seekbar's maximum and for CurrentTagHoler.seconds.
            double s = time.ToDouble();
            int x = Convert.ToInt32(s);
            return x;
        }

        #region 图片事件
        /// <summary>
        /// Toggles playback for the tapped row. If the player reports Playing for this row's URL,
        /// it stops the player and resets this row's seekbar. Any other state, Start included,
        /// starts this URL with a MyAudioChanged built from the row's icon, seekbar, duration and
        /// context. NotifyDataSetChanged then rebinds every row, so GetView updates each voice icon
        /// from the player state.
        /// </summary>
        void layoutsound_Click(object sender, EventArgs e)
        {
            LinearLayout ll = sender as LinearLayout;
            CurrentTagHoler helper = (CurrentTagHoler)ll.Tag;

            com.solredex.controls.AudioState tempstate = XmAudioPlayer.Instance.GetState(helper.voiceurl);
            if (tempstate == com.solredex.controls.AudioState.Playing)
            {
                XmAudioPlayer.Instance.Stop(null);
                helper.seekbar.Progress = 0;
            }
            else
            {
                XmAudioPlayer.Instance.PlayVoice(helper.voiceurl, new MyAudioChanged(helper.iv, helper.seekbar, helper.seconds, helper.context), "", null);
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Each ivN handler opens the browser at zero-based index N-1 of the tapped row's image
        /// list; iv6 maps to 5.
        /// </summary>
        void iv6_Click(object sender, EventArgs e)
        {
            ImageView iv = sender as ImageView;
            ImageHolder imageholder = (ImageHolder)iv.Tag;

            ImageBrowser(5, imageholder.imglist);
        }

        void iv5_Click(object sender, EventArgs e)
        {
            ImageView iv = sender as ImageView;
            ImageHolder imageholder = (ImageHolder)iv.Tag;

            ImageBrowser(4, imageholder.imglist);
        }

        void iv4_Click(object sender, EventArgs e)
        {
            ImageView iv = sender as ImageView;
            ImageHolder imageholder = (ImageHolder)iv.Tag;

            ImageBrowser(3, imageholder.imglist);
        }

        void iv3_Click(object sender, EventArgs e)
        {
            ImageView iv = sender as ImageView;
            ImageHolder imageholder = (ImageHolder)iv.Tag;

            ImageBrowser(2, imageholder.imglist);
        }

        void iv2_Click(object sender, EventArgs e)
        {
            ImageView iv = sender as ImageView;
            ImageHolder imageholder = (ImageHolder)iv.Tag;

            ImageBrowser(1, imageholder.imglist);
        }

        void iv1_Click(object sender, EventArgs e)
        {
            ImageView iv = sender as ImageView;
            ImageHolder imageholder = (ImageHolder)iv.Tag;

            ImageBrowser(0, imageholder.imglist);
        }

        /// <summary>
        /// 图片浏览
        /// </summary>
        /// <param name="position">当前需要显示图片的位置</param>
        /// <param name="urls2"></param>
        public void ImageBrowser(int position, List<string> urls2)
        {
            // Passes the whole list under "image_urls" and the starting index under "image_index",
            // and starts the activity from the adapter's context, not from the row view.
            Intent intent = new Intent(context, typeof(ImagePagerActivity));
            intent.PutStringArrayListExtra("image_urls", urls2);
            intent.PutExtra("image_index", position);
            context.StartActivity(intent);
        }
        #endregion
    }


    #region holder
    /// <summary>
    /// Caches one full row's child views in the row's Tag. It derives from Java.Lang.Object because
    /// View.Tag only holds Java objects.
    /// </summary>
    public class UserTaskHolder : Java.Lang.Object
    {
        public ImageView clock;
        public TextView distance;
        public TextView starttime;
        public TextView peotype;//单多人
        public TextView type;//类型（地图导航等）
        public TextView state;//状态
        public TextView money;

        public TextView textcontent;
        public TextView sound;
        public TextView tvmap;
        public ImageView ivsound;
        public LinearLayout layoutsound;
        public LinearLayout layouttext;//文字布局


        public ImageView iv1;
        public ImageView iv2;
        public ImageView iv3;
        public ImageView iv4;
        public ImageView iv5;
        public ImageView iv6;
        public LinearLayout layoutimg1;
        public LinearLayout layoutimg2;

        public LinearLayout layoutmap;
        public ImageView moneyicon;

        /// <summary>
        /// The image list last bound to these views; GetView compares it by reference to decide
        /// whether to reload the thumbnails.
        /// </summary>
        public List<string> helpsegmentimage;

        /// <summary>
        /// Its maximum is set on every bind, and the player callback from layoutsound_Click updates
        /// it during playback.
        /// </summary>
        public CustomSeekBar seekbar;//语音进度条

        public TextView skim;//浏览量
    }
    #endregion
}
