/*
 * About screen that shows the installed version name, opens the store listing for rating, opens a
 * feature page in the in-app browser, and checks for updates. The update check sends the referee
 * request on a background task and saves the returned record as JSON in preferences. It then
 * compares the record's LastVersion with the installed version code. Depending on Compatible, it
 * either offers an optional update dialog or forces the store open and closes the screen. UI work
 * is posted back to the UI thread.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using com.solredex.androidservice;

using Obvono.Core;
using Obvono.Shared;
using Obvono.Shared.HttpRemote;
using Obvono.AndroidDriver;

namespace com.solredex
{
    [Activity(Label = "activity_about", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class activity_about : ActivityBaseRegClose
    {
        //定义控件
        private ImageButton back;
        private LinearLayout layoutfun;
        private LinearLayout layoutgraded;
        private LinearLayout layoutweixin;
        private LinearLayout layoutversion;
        private TextView tvVersion;

        /// <summary>
        /// Order matters: the layout must be set before InitView looks up controls, and RegEvents
        /// and InitData use the fields that InitView fills.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_about);
            InitView();
            RegEvents();
            InitData();
        }

        /// <summary>
        /// 初始化界面控件
        /// </summary>
        private void InitView()
        {
            this.back = FindViewById<ImageButton>(Resource.Id.imgbtn_about_back);//返回上一界面
            this.layoutfun = FindViewById<LinearLayout>(Resource.Id.about_fun);//功能介绍
            this.layoutgraded = FindViewById<LinearLayout>(Resource.Id.about_graded);//评分
            this.layoutweixin = FindViewById<LinearLayout>(Resource.Id.about_weixin);//微信
            this.layoutversion = FindViewById<LinearLayout>(Resource.Id.about_version);//版本
            this.tvVersion = FindViewById<TextView>(Resource.Id.tv_about_version);
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        private void RegEvents()
        {
            this.back.Click += back_Click;
            this.layoutfun.Click += layoutfun_Click;
            this.layoutweixin.Click += layoutweixin_Click;
            this.layoutversion.Click += layoutversion_Click;
            this.layoutgraded.Click += layoutgraded_Click;
        }

        /// <summary>
        /// 初始化界面数据
        /// </summary>
        private void InitData()
        {
            this.tvVersion.Text = "小芒 " + ComponentManager.DeviceInfoProviderInstance().GetVersionName();
        }

        /// <summary>
        /// Opens the store listing, and any failure to start it, such as no app handling market
        /// links, is swallowed, so the click simply does nothing.
        /// </summary>
        void layoutgraded_Click(object sender, EventArgs e)
        {
            try
            {
                var uri = Android.Net.Uri.Parse ("market://details?id=com.solredex.androidmain");
                var intent = new Intent (Intent.ActionView, uri);
                intent.SetFlags (ActivityFlags.NewTask);
                this.StartActivity (intent);
            }
            catch (Exception)
            {
            }
        }

        private void layoutversion_Click(object sender, EventArgs e)
        {
            // The loading indicator appears before the background work starts and is hidden on the
            // UI thread once the request returns or throws.
            this.ShowLoading("正在获取新版本信息...", true);

            // Network work runs off the UI thread, and each UI change inside it goes through
            // XmRunOnUiThread or RunOnUiThread.
            Task.Run(async () =>
            {
              try
              {
                var result = await WebServiceManager.Instance.RefereeServiceApi.GetReferee("", ComponentManager.DeviceInfoProviderInstance().GetVersionCode());

                // The spinner is hidden as soon as a reply arrives, so an unsuccessful reply or
                // one without data leaves the screen with no further message.
                this.XmRunOnUiThread(() =>
                {
                    this.HideLoading();
                });

                if (result.Successed && result.Data != null)
                {
                    var r = result.Data;

                    // The whole returned record is stored as JSON under RefereeKey, even when no
                    // update is needed.
                    ComponentManager.PreferenceProviderInstance().SaveString("RefereeKey", r.ToJson(), 0);

                    // Strictly greater: with LastVersion 42 and installed code 41 an update is
                    // offered, while equal codes fall through to the already-latest toast.
                    if (r.LastVersion > ComponentManager.DeviceInfoProviderInstance().GetVersionCode())
                    {
                        //判断此次检测是否需要强制更新
                        if (r.Compatible)
                        {
                            // ??= builds each action once per activity instance and reuses it on
                            // later clicks, and because the dialog manager is created inside the
                            // action, every run shows a fresh dialog.
                            _showUpdateDialogAction ??= () =>
                            {
                                var msg = new SystemAlertDialogManager(this);
                                msg.ShowRecordingDialog("发现新版本\r\n要现在更新小芒吗?", "马上下载", "稍候更新");
                                msg.YesClicked += (a, b) =>
                                {
                                    msg.CloseDialog();
                                    try
                                    {
                                        var uri = Android.Net.Uri.Parse("market://details?id=com.solredex.androidmain");
                                        var intent = new Intent(Intent.ActionView, uri);
                                        intent.SetFlags(ActivityFlags.NewTask);
                                        this.StartActivity(intent);

                                    }
                                    catch (Exception)
                                    {
                                        // Reached when starting the market intent throws, for
                                        // example when no app handles market links, and falls back
                                        // to opening the update web page.
                                        var uri = Android.Net.Uri.Parse("http://update.appsite.example");
                                        var intent = new Intent(Intent.ActionView, uri);
                                        this.StartActivity(intent);
                                    }
                                
                                };
                                msg.NoClicked += (a, b) =>
                                {
                                    msg.CloseDialog();
                                };
                            };

                            RunOnUiThread(_showUpdateDialogAction);
                        }
                        else
                        {

                            // Non-compatible result: no choice is offered, and the user is told to
                            // update, sent to the store or the web fallback, and this screen is
                            // closed.
                            _showUpdateDialogActionForce ??= () =>
                            {
                                Toast.MakeText(this, "请更新到小芒最新版本", ToastLength.Long).Show();
                                try
                                {
                                    var uri = Android.Net.Uri.Parse("market://details?id=com.solredex.androidmain");
                                    var intent = new Intent(Intent.ActionView, uri);
                                    intent.SetFlags(ActivityFlags.NewTask);
                                    this.StartActivity(intent);

                                }
                                catch (Exception)
                                {
                                    var uri = Android.Net.Uri.Parse("http://update.appsite.example");
                                    var intent = new Intent(Intent.ActionView, uri);
                                    this.StartActivity(intent);
                                }
                                // Finish runs after either intent has been started.
                                this.Finish();
                            };

                            RunOnUiThread(_showUpdateDialogActionForce);
                        }
                    }
                    else
                    {
                        // Reached only when the reply succeeded with data and LastVersion is not
                        // above the installed code.
                        _updateToast ??= () =>
                        {
                            this.HideLoading();
                            Toast.MakeText(this, "当前已是最新版本", ToastLength.Long).Show();
                        };
                        this.XmRunOnUiThread(_updateToast);
                    }
                }
              }
              catch (Exception)
              {
                // Catches exceptions thrown on the background task, such as a failed request, but
                // not exceptions inside actions already posted to the UI thread.
                this.XmRunOnUiThread(() =>
                {
                    this.HideLoading();
                    Toast.MakeText(this, "获取新版本信息失败", ToastLength.Long).Show();
                });
              }
            });
        }
        /// <summary>
        /// Cached UI-thread actions, built lazily by the update check and kept for the activity's
        /// lifetime.
        /// </summary>
        private Action _updateToast, _showUpdateDialogAction, _showUpdateDialogActionForce;
        private void layoutweixin_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the feature introduction page in activity_browser, passing the title and url
        /// extras that its LoadPage reads.
        /// </summary>
        private void layoutfun_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(activity_browser));
            intent.PutExtra("title", "功能介绍");
            intent.PutExtra("url", "http://www.appsite.example/AppPage/FunIntroduce");
            this.StartActivity(intent);
        }

        void back_Click(object sender, EventArgs e)
        {
            this.Finish();
        }
    }
}
