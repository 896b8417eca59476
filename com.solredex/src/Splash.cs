/*
 * Launcher activity that decides where the app starts. It checks the install through the device
 * info provider and stores the head image width. It then starts a background fetch of server
 * referee data that may announce a newer version. A user with no saved login is routed to the
 * guide page or the start screen. Otherwise a full-screen image is shown while an auto-login runs,
 * and the main screen or the start screen follows. Each route finishes this activity.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Obvono.Core;
using Obvono.AndroidDriver;
using Obvono.Shared;
using Obvono.Shared.LocalDb;
using Obvono.Shared.Business;
using Obvono.Shared.Messages;
using Obvono.Messages;
using Obvono.Shared.HttpRemote;

namespace com.solredex
{
	[Activity (Label = "evvalia", MainLauncher = true, Theme="@style/Theme.Splash", NoHistory = true, ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]			
	public class Splash : Activity
	{
		public Splash ()
		{
		}

		public Splash (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			Init ();
		}
		async void Init ()
		{
			ComponentManager.InitMainActivityContext (this);
			// Any exception from the check is swallowed, and startup continues as if the check
			// passed.
			try {
				bool isRightSoft = ComponentManager.DeviceInfoProviderInstance().IsRightSoft();
				if (!isRightSoft) {
					Toast.MakeText (this, "您的应用程序可能已被病毒感染，请从应用市场或官网下载最新版！", ToastLength.Long).Show ();
					Finish ();
					return;
				} 
			}catch{
			}
			DisplayMetrics dm = new DisplayMetrics(); 
			this.WindowManager.DefaultDisplay.GetMetrics(dm); 
			float imgdensity = dm.Density;

			// Stores the value DisplayUtil.dip2px gives for 104 at this screen's density, for use
			// elsewhere.
			AppConfigConsts.GenelHeadImgWith = DisplayUtil.dip2px (104, imgdensity);

			// Runs on a thread pool thread and is not awaited, so the routing below continues
			// while it polls; every failure inside it is swallowed.
			Task.Run (() => {			
				try{
					var p = WebServiceManager.Instance.RefereeServiceApi.GetReferee("", ComponentManager.DeviceInfoProviderInstance().GetVersionCode()).GetAwaiter().GetResult();
					if(p.Successed&&p.Data!=null){
						ServiceReferees referee = p.Data;
						ComponentManager.PreferenceProviderInstance().SaveString("RefereeKey",referee.ToJson());
						if(referee.LastVersion> ComponentManager.DeviceInfoProviderInstance().GetVersionCode()){
							var receiver= LocalMsgCenter.Instance.MsgTypeReceiverCount(MsgTypeEnum.NewVersionMsg);
							int wait = 0;
							bool hasReceiver = true;
							// Polls once a second for a NewVersionMsg receiver; wait reaches 11
							// after eleven sleeps, so the message is abandoned after about eleven
							// seconds without a receiver.
							while(receiver==0){
								System.Threading.Thread.Sleep(1000);
								receiver = LocalMsgCenter.Instance.MsgTypeReceiverCount(MsgTypeEnum.NewVersionMsg);
								wait++;
								if(wait>10){
									hasReceiver = false;
									break; 
								}
							}
							if(hasReceiver){
								LocalMessage newmsg = new LocalMessage(MsgTypeEnum.NewVersionMsg, "");
								newmsg.Data = referee.Compatible;
								LocalMsgCenter.Instance.SendMsg(newmsg,null,null);
							}
						}
					}


				}catch{}
			});
			string logininfo = ComponentManager.PreferenceProviderInstance().GetString("LastLoginInfo");
			// With no saved login, the HasOpendAppKey flag picks the route: set means the start
			// screen, and unset means the guide page, which sets the flag first.
			if (string.IsNullOrWhiteSpace (logininfo)) {
				bool opened = ComponentManager.PreferenceProviderInstance ().GetBool ("HasOpendAppKey");
				if (opened) { 
					this.StartBegin ();
				} else {
					this.StartNavi ();
				}
			} else {
				ImageView openview = new ImageView (this);
				LinearLayout baseLayout = new LinearLayout (this);
				openview.SetImageResource(Resource.Drawable.login_form);
				openview.SetScaleType(ImageView.ScaleType.CenterCrop);

				baseLayout.AddView (openview);
				LinearLayout.LayoutParams llbaselayout = new LinearLayout.LayoutParams (-1, -1);

				llbaselayout.Gravity = GravityFlags.CenterVertical;
				baseLayout.Orientation = Orientation.Vertical;
				baseLayout.SetGravity (GravityFlags.Center);
				baseLayout.LayoutParameters = llbaselayout;
				LinearLayout.LayoutParams mparams = new LinearLayout.LayoutParams (-1, -1); 

				openview.LayoutParameters=mparams;

				Window.AddContentView (baseLayout, llbaselayout);

				// AutoLogin is started on the thread pool and its task is awaited, so the UI
				// thread stays free while the image is shown.
				var info = await Task.Run(new Func<Task<ProcessResult>> (() => {
					var manager = BusinessManager.UserServiceInstance();
					var task = manager.AutoLogin ();
					return task;
				}));
				// ErrorCode 2 still counts as logged in, and its error message is shown as a
				// toast.
				if (info.Successed||info.ErrorCode==2) {
					if(info.ErrorCode == 2){
						Toast.MakeText(this,info.ErrorMessage,ToastLength.Long).Show();
					}
					this.StartMain();
				} else {
					// For codes -21 and -23 the stored login is cleared with LoginOut before
					// falling back to the start screen.
					if(info.ErrorCode==-21||info.ErrorCode==-23){
						UserService server = BusinessManager.UserServiceInstance();
						server.LoginOut("",false);
						Toast.MakeText (this, "账号在其它设备登录，登录失效!", ToastLength.Short).Show ();
					}
					this.StartBegin ();
				}
			}
		}
		void StartMain(){
			Intent solredexservice = new Intent (this, typeof(com.solredex.androidservice.XmTcpTxService));
			// Starts the service with command extra 3 before opening MainActivity; the zero
			// transitions switch screens without animation.
			solredexservice.PutExtra ("cmd", 3);
			this.StartService (solredexservice);

			base.StartActivity(typeof(MainActivity));
			this.OverridePendingTransition (0, 0); 
			this.Finish ();
		}
		void StartBegin(){
			base.StartActivity(typeof(Activity_Base_Act));
			this.OverridePendingTransition (Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut); 
			this.Finish ();
		}
		void StartNavi(){
			ComponentManager.PreferenceProviderInstance ().SaveBool ("HasOpendAppKey", true);
			// Posts the guide page launch and Finish to the UI thread queue.
			this.RunOnUiThread (()=>{
				base.StartActivity(typeof(activity_guidepage));
				this.Finish ();
			});

		}
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}
	}
}
