/*
 * Shows one user's task list in a pull-to-refresh list and opens a detail screen for a tapped
 * task. OnCreate reads the user id and nickname from the launching intent, binds views and
 * handlers, then loads the data. Loading runs on a thread-pool task that blocks on the help-task
 * service, wraps the result in an adapter and hands that adapter to the list on the UI thread. A
 * null result or any exception instead shows a single placeholder item. When loading finishes
 * while the activity is hidden, the adapter notification waits until OnResume.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.solredex.controls;
using System.Threading.Tasks;

namespace com.solredex
{
    /// <summary>
    /// Locked to portrait. Single-top means that launching it while an instance is already on top
    /// reuses that instance instead of creating a new one.
    /// </summary>
    [Activity(Label = "activity_usertask", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class activity_usertask : ActivityBaseRegClose, IXListViewListener
    {
        private XListView lv;
        /// <summary>
        /// Holds only the placeholder list built by SetDefault.
        /// </summary>
        System.Collections.Generic.List<Obvono.Shared.LNearByTask> list;
        /// <summary>
        /// Replaced wholesale on every load, and built on a background thread.
        /// </summary>
        user_task_adapter da;
        private long obvonoid;
        private string nickname;
        private TextView tvname;
        private ImageButton ibback;

        public activity_usertask() { }

        /// <summary>
        /// Used by the Xamarin runtime when it wraps an existing Java object.
        /// </summary>
        public activity_usertask(IntPtr javaReference,

     Android.Runtime.JniHandleOwnership transfer)

     : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_uset_task);
            // Both extras are read before InitView, which copies nickname into the title view.
            var b = Intent.Extras;
            obvonoid = b.GetLong("obvonoid");
            nickname = b.GetString("nickname");
            InitView();
            // Handlers are attached after InitView because they need lv and ibback to be found
            // first.
            RegEvents();
            GetBaseData();
        }

        void InitView()
        {
            lv = this.FindViewById<XListView>(Resource.Id.lv_allmytask);
            tvname = this.FindViewById<TextView>(Resource.Id.tvname );
            ibback = this.FindViewById<ImageButton>(Resource.Id.ibatitlejihao);

            tvname.Text = nickname;
        }

        void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Android.Content.Intent intent1 = new Android.Content.Intent(this, typeof(task_detail));
            Android.OS.Bundle data = new Android.OS.Bundle();
            // Positions are offset by one, so a tap at list position 1 reads tasklist[0].
            data.PutString("nickname", da.tasklist[e.Position - 1].NickName);
            data.PutString("headimg", da.tasklist[e.Position - 1].HeadImg);
            data.PutInt("age", da.tasklist[e.Position - 1].Age);
            // Any sex value other than Male gets the second label.
            if (da.tasklist[e.Position - 1].Sex == Obvono.Enums.ESex.Male)
            {
                data.PutString("sex", "男");
            }
            else
            {
                data.PutString("sex", "女");
            }
            data.PutString("distance", da.tasklist[e.Position - 1].Distance);
            data.PutString("times", da.tasklist[e.Position - 1].PubTime.ToString());
            data.PutString("amount", da.tasklist[e.Position - 1].Amount.ToString());
            data.PutString("helptxt", da.tasklist[e.Position - 1].HelpSegmentText);
            data.PutString("voice", da.tasklist[e.Position - 1].HelpSegmentVoice);
            data.PutString("voiceurl", da.tasklist[e.Position - 1].HelpSegmentVoiceUrl);
            if (da.tasklist[e.Position - 1].HelperNum == Obvono.Enums.HelperNum.Single)
            {
                data.PutString("helpnum", "单人");
            }
            else
            {
                data.PutString("helpnum", "多人");
            }
            data.PutString("classyname", da.tasklist[e.Position - 1].ClassifyStr);
            data.PutString("tasktate", da.tasklist[e.Position - 1].TaskState);
            data.PutString("map", da.tasklist[e.Position - 1].TaskLocationStr);
            data.PutLong("userid", da.tasklist[e.Position - 1].ObvoNoId);
            // lat and lng are added only when a location exists, so the detail screen may receive
            // neither.
            if (da.tasklist[e.Position - 1].TaskLocation != null)
            {
                data.PutDouble("lat", da.tasklist[e.Position - 1].TaskLocation.Latitude);
                data.PutDouble("lng", da.tasklist[e.Position - 1].TaskLocation.Longitude);
            }
            data.PutString("taskid", da.tasklist[e.Position - 1].TaskId);
            int k = da.tasklist[e.Position - 1].HelpSegmentImage.Count;
            // Starts as null and appends each image followed by '#'. Images "a" and "b" give
            // "a#b#", and with no images the extra stays null.
            string resulr = null;
            for (int i = 0; i < da.tasklist[e.Position - 1].HelpSegmentImage.Count; i++)
            {
                resulr += da.tasklist[e.Position - 1].HelpSegmentImage[i] + "#";

            }
            data.PutString("imgstring", resulr);
            data.PutBoolean("certification", da.tasklist[e.Position - 1].Certificate);
            intent1.PutExtras(data);
            StartActivity(intent1);
        }

        void RegEvents()
        {
            lv.setXListViewListener(this);
            lv.SetHideTime();
            lv.ItemClick +=
                 new EventHandler<AdapterView.ItemClickEventArgs>(lv_ItemClick);
            ibback.Click += new EventHandler(ibback_Click);
        }

        void ibback_Click(object sender, EventArgs e)
        {
            this.XmFinish(false, null);
        }
        /// <summary>
        /// Set when data arrives while the activity is not visible. OnResume then notifies the
        /// adapter and clears the flag.
        /// </summary>
        protected bool needNotifyChanged = false;

        void GetBaseData()
        {
         
            // Runs off the UI thread because the service call is waited on synchronously with
            // GetResult.
            Task.Run(() =>
                {
                    try
                    {
                    var svr = Obvono.AndroidDriver.BusinessManager
                        .HelpTaskServiceInstance();
                    var result = svr.GetUserDynamicTask(obvonoid).GetAwaiter().GetResult();
                    if (result != null)
                    {
                        da = new user_task_adapter(this,
                               result, 0);
                        // The flag is set before the UI post, so OnResume still notifies even if
                        // the adapter was assigned while the activity was hidden.
                        if (!ActivityIsVisiable)
                            needNotifyChanged = true;
                        // Assigning the adapter and stopping the refresh indicator must both
                        // happen on the UI thread.
                        this.XmRunOnUiThread(() =>
                        {
                            lv.Adapter = da;
                            this.lv.stopRefresh();
                        });
                    }
                    else SetDefault("它没有发小忙动态");
                    }
                    catch (Exception)
                    {
                        // Any failure, including one in the service lookup, falls back to the
                        // placeholder text.
                        SetDefault("它没有发小忙动态");
                    }
                });
        }

        public void CompulsoryRefreshData()
        {
            // Stops any audio still playing before the list is rebuilt.
            if (XmAudioPlayer.Instance.IsWorking)
                XmAudioPlayer.Instance.Stop(null);
            GetBaseData();
        }

        void SetDefault(string x)
        {
            // Builds one item that carries only the given text. The adapter gets 2 as its third
            // argument here, where real results use 0.
            list = new System.Collections.Generic.List<Obvono.Shared.LNearByTask>();
            Obvono.Shared.LNearByTask item = new Obvono.Shared.LNearByTask();
            item.HelpSegmentText = x;
            list.Add(item);
            da = new user_task_adapter(this,
                list, 2);
            if (!ActivityIsVisiable)
                needNotifyChanged = true;
            this.XmRunOnUiThread(() =>
            {
                this.lv.stopRefresh();
                this.lv.Adapter = da;
            });
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Forces a full garbage collection after the base teardown.
            GC.Collect();
        }

        public void onRefresh()
        {
            // Called by XListView on pull-to-refresh. CompulsoryRefreshData starts a second
            // background task through GetBaseData.
            System.Threading.Tasks.Task.Run(() =>
            {
                CompulsoryRefreshData();
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (needNotifyChanged)
            {
                // da is the adapter assigned by the load that raised the flag.
                da.NotifyDataSetChanged();
                needNotifyChanged = false;
            }
        }
    }
}
