/*
 * Builds the main screen and routes launch intents to it. OnCreate first handles an exit request,
 * then builds four fragments that share one Arguments bundle and pages them in a ViewPager whose
 * selection and the tab buttons are kept in step through SelectTab. Every launch intent, whether
 * it arrives at OnCreate or at OnNewIntent for the reused single-task instance, is checked for
 * "exit" before being opened as a notification. The screen listens on LocalMsgCenter for type
 * 10001 only, and OnDestroy removes that registration.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using com.solredex.androidservice;
using Obvono.AndroidDriver;
using Obvono.Shared.Messages;

namespace com.solredex
{
    /// <summary>
    /// Main screen after login with four tabs: discover (find_fragment), contacts
    /// (attention_fragment), messages (msg_fragment) and me (personalcenter_fragment), plus the
    /// entry to publish a task. It also opens what a notification points at (action
    /// com.solredex.androidmain.startmain, extras MsgType / MsgData), closes the app when started
    /// with the extra "exit", and goes back to the welcome screen on a logout (message 10001).
    /// </summary>
    [Activity(Label = "MainActivity", Theme = "@style/Theme.MyHoloLight", LaunchMode = LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { "com.solredex.androidmain.startmain" }, Categories = new[] { Intent.CategoryDefault })]
    public class MainActivity : FragmentActivity, IMsgReceiver
    {
        // Index of msg_fragment in views and of btn_msg in tabs; both lists must keep the same
        // order for this to hold.
        const int MsgTab = 2;

        ViewPager mainpager;
        List<View> tabs;
        List<Android.Support.V4.App.Fragment> views;
        Guid regId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ComponentManager.InitMainActivityContext(this);
            // On exit this returns before the layout and registration, so mainpager stays null and
            // regId stays Guid.Empty.
            if (ExitApp(Intent))
            {
                return;
            }
            SetContentView(Resource.Layout.main);

            // The tabs share one Arguments bundle; each keeps its state under its own key.
            var args = new Bundle();
            views = new List<Android.Support.V4.App.Fragment> { new find_fragment(), new attention_fragment(), new msg_fragment(), new personalcenter_fragment() };
            foreach (var fragment in views)
            {
                fragment.Arguments = args;
            }
            mainpager = FindViewById<ViewPager>(Resource.Id.mainpager);
            // With 4 pages the limit is 3, so every tab stays alive and is not rebuilt when the
            // user switches tabs.
            mainpager.OffscreenPageLimit = views.Count - 1;
            mainpager.Adapter = new MainPagerAdapter(this, SupportFragmentManager);
            // A tab click only sets CurrentItem; the tab highlight follows through this event, for
            // swipes and clicks alike.
            mainpager.PageSelected += (s, e) => SelectTab(e.Position);

            tabs = new List<View> { FindViewById<View>(Resource.Id.btn_find), FindViewById<View>(Resource.Id.btn_attention), FindViewById<View>(Resource.Id.btn_msg), FindViewById<View>(Resource.Id.btn_percenter) };
            for (int i = 0; i < tabs.Count; i++)
            {
                // The for variable is shared by all the lambdas, so without this copy every
                // handler would read 4 and set a page that does not exist.
                int index = i;
                tabs[i].Click += (s, e) => mainpager.CurrentItem = index;
            }
            FindViewById<View>(Resource.Id.btn_helpme).Click += (s, e) =>
            {
                StartActivityForResult(new Intent(this, typeof(activity_helpme_new)), ActivityBase.HelpMe_REQUEST);
            };
            // Marks the first tab as selected at start, since PageSelected does not fire for the
            // page shown initially.
            SelectTab(0);

            regId = LocalMsgCenter.Instance.RegistMsgReceiver(this, 10001);
            // Must run after mainpager is set, because OpenNotified changes its CurrentItem.
            OpenNotified(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // With LaunchMode.SingleTask a later launch comes here instead of creating a new
            // screen, so it gets the same exit and notification handling.
            if (!ExitApp(intent))
            {
                OpenNotified(intent);
            }
        }

        void SelectTab(int position)
        {
            for (int i = 0; i < tabs.Count; i++)
            {
                tabs[i].Selected = i == position;
            }
        }

        /// <summary>
        /// "exit" (sent by activity_set) closes the push connection and this screen, which is the
        /// last one left.
        /// </summary>
        bool ExitApp(Intent intent)
        {
            if (!intent.GetBooleanExtra("exit", false))
            {
                return false;
            }
            var service = new Intent(this, typeof(XmTcpTxService));
            service.PutExtra("cmd", (int)XmStartCmd.CloseConnection);
            StartService(service);
            Finish();
            return true;
        }

        /// <summary>
        /// A notification carries the message type and, for task messages, the task id: the task
        /// opens as from the messages list, or its detail when it is not one of mine; other
        /// notices open the system messages.
        /// </summary>
        void OpenNotified(Intent intent)
        {
            if (intent.Action != "com.solredex.androidmain.startmain")
            {
                return;
            }
            mainpager.CurrentItem = MsgTab;
            string taskId = intent.GetStringExtra("MsgData");
            if (string.IsNullOrEmpty(taskId))
            {
                msg_fragment.ShowSysMsg(this);
                return;
            }
            // With no stored login this is 0, and the record lookup runs against the database for
            // user 0.
            var xmUserId = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0);
            var record = ComponentManager.ObvonoDbInstance(xmUserId).GetMyTaskRecord(taskId);
            // Only tasks found among my task records open in the messages view; any other task id
            // opens task_detail.
            if (record != null)
            {
                msg_fragment.ShowMsg(this, record);
                return;
            }
            var detail = new Intent(this, typeof(task_detail));
            var extras = new Bundle();
            extras.PutString("taskid", taskId);
            detail.PutExtras(extras);
            StartActivity(detail);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == ActivityBase.HelpMe_REQUEST && resultCode == Result.Ok)
            {
                mainpager.CurrentItem = MsgTab;
            }
        }

        public async Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
        {
            if (msgIntent.Msg.MessageType == 10001)
            {
                // SendMsg awaits receivers on the sender's thread, so the toast and the navigation
                // are handed to the UI thread.
                RunOnUiThread(() =>
                {
                    // Only an AlertMessage carries Content; any other message of type 10001 still
                    // leads back to the welcome screen, just without a toast.
                    var alert = msgIntent.Msg as AlertMessage;
                    if (alert != null && !string.IsNullOrEmpty(alert.Content))
                    {
                        Toast.MakeText(this, alert.Content, ToastLength.Short).Show();
                    }
                    StartActivity(typeof(Activity_Base_Act));
                    Finish();
                });
            }
            // SendMsg ignores the returned dictionary.
            return null;
        }

        public int Priority
        {
            // SendMsg delivers in ascending Priority, so receivers with a value below 8 get the
            // logout before this screen closes.
            get { return 8; }
        }

        protected override void OnDestroy()
        {
            // Empty only when OnCreate returned early through ExitApp and never registered.
            if (regId != Guid.Empty)
            {
                LocalMsgCenter.Instance.RemoveReceiver(regId);
            }
            base.OnDestroy();
        }

        // Reads main.views on each call, so the pager uses the same fragment instances that
        // OnCreate gave the shared bundle.
        class MainPagerAdapter : FragmentPagerAdapter
        {
            MainActivity main;

            public MainPagerAdapter(MainActivity main, Android.Support.V4.App.FragmentManager fm) : base(fm)
            {
                this.main = main;
            }

            public override int Count
            {
                get { return main.views.Count; }
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                return main.views[position];
            }
        }
    }
}
