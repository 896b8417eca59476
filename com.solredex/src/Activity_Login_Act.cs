/*
 * Runs a portrait login screen that checks the user ID, password and, when the server asks for
 * one, a verification code, then logs in on a background task. Every text change stores the
 * trimmed input in a field and reruns ValidateLoginInfo, which enables or disables the login
 * button. Login and code requests each replace a CancellationTokenSource field and capture it
 * locally, so a cancelled or superseded request skips its UI update. A 60-second countdown timer
 * drives the get-code button text between requests. The last successful ID is saved to preferences
 * and read back into the phone field when the screen opens.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.OS;

using com.solredex.androidservice;

using Obvono.Core;
using Obvono.Shared;
using Obvono.Shared.Business;
using Obvono.AndroidDriver;
using Obvono.Shared.HttpRemote;
using com.solredex.controls;

namespace com.solredex
{
	[Activity (Label = "Activity_Login_Act",Theme="@style/Theme.MyHoloLight",ScreenOrientation=ScreenOrientation.Portrait)]			
	public class Activity_Login_Act : ActivityBase
	{
		ImageButton back_btn;
		EditText etphone;
		EditText etpwd;
		string userpwd,loginId,valiCode;
		TextView tverror,xieyi;
		TextView forgetpwd;
		Button btn_login;

		/// <summary>
		/// Hidden until a login attempt fails with LoginRequireCode.
		/// </summary>
		LinearLayout layoutcode;//验证码
		Button btngetcode;
		EditText etcode;
		EventCountDownTimer timecount;

		LinearLayout layoutetphone;
		LinearLayout layoutetpwd;
		LinearLayout layoutetcode;

		/// <summary>
		/// Once true, ValidateLoginInfo also requires a non-empty verification code before login is
		/// enabled.
		/// </summary>
		bool needValiCode;

		/// <summary>
		/// InitView must run before RegEvents and LoadData, because both use the view fields it
		/// fills. The timer counts 60000 ms in 1000 ms ticks.
		/// </summary>
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			needValiCode = false;
			SetContentView (Resource.Layout.login_layout);
			timecount	= new EventCountDownTimer(60000,1000);
			InitView ();
			RegEvents ();
			LoadData ();
		}
		void InitView()
		{
			back_btn = FindViewById<ImageButton> (Resource.Id.back_btn);
			etphone = FindViewById<EditText> (Resource.Id.etphone);
			etpwd = FindViewById<EditText> (Resource.Id.etpwd);
			tverror = FindViewById<TextView> (Resource.Id.tverror);
			xieyi = FindViewById<TextView> (Resource.Id.xieyi);
			forgetpwd = FindViewById<TextView> (Resource.Id.forgetpwd);
			btn_login = FindViewById<Button> (Resource.Id.btn_login);

			layoutcode	= FindViewById<LinearLayout> (Resource.Id.layoutcode);
			btngetcode	= FindViewById<Button> (Resource.Id.btngetcode);
			etcode	= FindViewById<EditText> (Resource.Id.etcode);

			layoutetphone	= FindViewById<LinearLayout> (Resource.Id.layoutetphone);
			layoutetpwd	= FindViewById<LinearLayout> (Resource.Id.layoutetpwd);
			layoutetcode	= FindViewById<LinearLayout> (Resource.Id.layoutetcode);
		}

		void RegEvents()
		{
			xieyi.Click	+= xieyi_Click;
			back_btn.Click += back_btn_Click;
			forgetpwd.Click +=  forgetpwd_Click;
			etphone.TextChanged += etphone_TextChanged;
			etpwd.TextChanged += etpwd_TextChanged;
			btn_login.Click += btn_login_Click;

			btngetcode.Click	+= btngetcode_Click;
			etcode.TextChanged	+= etcode_TextChanged;
			timecount.OnFinished	+= timecount_OnFinished;
			timecount.OnTicked	+= timecount_OnTicked;
			etphone.FocusChange	+= etphone_FocusChange;
			etpwd.FocusChange	+= etpwd_FocusChange;
			etcode.FocusChange	+= etcode_FocusChange;
		}

		/// <summary>
		/// The preference read runs off the UI thread. Setting etphone.Text on the UI thread also
		/// fires etphone_TextChanged, which copies the ID into loginId and revalidates.
		/// </summary>
		void LoadData()
		{
			// 加载最后一次登录的用户id
			Task.Run (() => {
				string memId = ComponentManager.PreferenceProviderInstance ()
					.GetString("LastMemLoginId");
				if(!string.IsNullOrEmpty(memId))
				{
					XmRunOnUiThread(()=>{
						etphone.Text	= memId;
					});
				}
		});
		}
		/// <summary>
		/// Closes this screen and returns a redirectCode extra instead of opening the agreement
		/// screen here.
		/// </summary>
		void xieyi_Click(object sender, EventArgs e)
		{
			Intent data = new Intent();
			data.PutExtra("redirectCode", REGIST1_REQUEST);
			XmFinish(false, data);
		}

		void etcode_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if(e.HasFocus)
				layoutetcode.SetBackgroundResource(Resource.Drawable.inputbackhigh);
			else
				layoutetcode.SetBackgroundResource(Resource.Drawable.inputback);
		}
		void etpwd_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if(e.HasFocus)
				layoutetpwd.SetBackgroundResource(Resource.Drawable.inputbackhigh);
			else
				layoutetpwd.SetBackgroundResource(Resource.Drawable.inputback);
		}
		void etphone_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if(e.HasFocus)
				layoutetphone.SetBackgroundResource(Resource.Drawable.inputbackhigh);
			else
				layoutetphone.SetBackgroundResource(Resource.Drawable.inputback);
		}
		void etcode_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			valiCode = etcode.Text.Trim ();
			ValidateLoginInfo ();
		}

		/// <summary>
		/// Set on every tick and cleared on finish, so etphone_TextChanged leaves the countdown
		/// text alone while the timer runs.
		/// </summary>
		bool isInCountDown;
		void timecount_OnTicked(object sender, long e)
		{
			isInCountDown = true;
			// The tick value is divided by 1000 for whole seconds, so 59000 shows as 59.
			btngetcode.Text = (e / 1000) + "秒";
		}
		void timecount_OnFinished(object sender, EventArgs e)
		{
			isInCountDown = false;
			// The button is made clickable again either way. An ID that fails the length check
			// also gets the yellow background.
			if(!ValidateHelper.ValidateXmIdLength(etphone.Text.Trim()))
			{
				btngetcode.Text = "再次获取";
				btngetcode.SetBackgroundResource(Resource.Drawable.inputbackyellow);
			}
			else
			{
				btngetcode.Text = "获取验证码";
			}
			btngetcode.Clickable	= true;
		}
		/// <summary>
		/// 获取验证码单击事件
		/// </summary>
		void btngetcode_Click(object sender, EventArgs e)
		{
			CloseInputMethod(etphone);
			tverror.Text = "";
			(sender as View).Clickable	= false;
			btngetcode.Text	= "获取中...";
			// Any earlier request is cancelled before a new source is stored, so only the latest
			// request can update the UI after a failure.
			if (getcodeToken == null)
			{
				getcodeToken = new CancellationTokenSource();
			}
			else
			{
				if(!getcodeToken.IsCancellationRequested)
				{
					getcodeToken.Cancel();
				}
				getcodeToken = new CancellationTokenSource();
			}

			// The lambda uses this local copy, so the cancellation check reads this request's
			// source even after the field is replaced.
			var tempToken = getcodeToken;

			Task.Run (()=>{
				// Uses loginId and userpwd as last stored by the text-changed handlers, not the
				// fields read fresh. The task blocks on the call.
				var rst	= WebServiceManager.Instance.UserManageServiceApi.GetLoginCode(loginId,userpwd,tempToken.Token).GetAwaiter().GetResult();
				if(rst.Successed)
				{
					XmRunOnUiThread(()=>{
						timecount.Start();
						btngetcode.SetBackgroundResource(Resource.Drawable.getcodebtnback);
						});
				}
				else
				{
				// A failed request that was cancelled, by a newer click, OnCancelLoading or
				// OnDestroy, exits without touching the views.
				if(tempToken !=null &&  tempToken.IsCancellationRequested)
				{
					return;
				}

					XmRunOnUiThread(()=>{
						(sender as View).Clickable	= true;
						btngetcode.Text	= "获取验证码";
						btngetcode.SetBackgroundResource(Resource.Drawable.inputbackyellow);
						tverror.Text	= rst.ErrorMessage;
						tverror.Visibility	= ViewStates.Visible;
						});
				}
			});
		}

		/// <summary>
		/// Detaches the handlers for the back, forgot-password, phone, password and login controls.
		/// </summary>
		void UnregEvents()
		{
			back_btn.Click	-= this.back_btn_Click;
			forgetpwd.Click	-= this.forgetpwd_Click;
			etphone.TextChanged -= this.etphone_TextChanged;
			etpwd.TextChanged -= this.etpwd_TextChanged;
			btn_login.Click -= this.btn_login_Click;
		}

		/// <summary>
		/// 客户端验证
		/// </summary>
		/// <returns><c>true</c>, if verification was cliented, <c>false</c> otherwise.</returns>
		bool ClientVerification()
		{
			// Both checks always run. If both fail, the password message is written last and
			// replaces the ID message.
			bool vrst = true;
			if (!ValidateHelper.ValidateXmIdLength (etphone.Text.Trim ())) {
				tverror.Text	= "用户ID只能是4-11位数字";
				vrst = false;
			}
			if (!ValidateHelper.ValidatePw(etpwd.Text.Trim()) || !ValidateHelper.ValidatePwdLength(etpwd.Text.Trim())) {
				tverror.Text	= "密码只能是6-12位数字和英文";
				vrst = false;
			}

			// The error label is shown even on success. The caller hides it afterwards when the
			// result is true.
			tverror.Visibility	= ViewStates.Visible;
			return vrst;
		}

		/// <summary>
		/// Each holds the source for the newest request of its kind. OnCancelLoading and OnDestroy
		/// cancel both.
		/// </summary>
		CancellationTokenSource loginToken;
		CancellationTokenSource getcodeToken;
		void btn_login_Click (object sender, EventArgs e)
		{
			CloseInputMethod(etphone);
			tverror.Text = "";
			// The field-based check gates the click first. ClientVerification then rechecks the
			// on-screen text with the length rules.
			Boolean blogin	= ValidateLoginInfo();
			if (!blogin) {
				return;
			}
			try {

				bool clientRst	= ClientVerification();

				if (clientRst) {
					this.tverror.Visibility = ViewStates.Invisible;
					ShowLoading ("登录中", true);
					// Same replace-and-capture scheme as btngetcode_Click, so an earlier login
					// still running is cancelled.
					if (loginToken == null)
					{
						loginToken = new CancellationTokenSource();
					}
					else
					{
						if(!loginToken.IsCancellationRequested)
						{
							loginToken.Cancel();
						}
						loginToken = new CancellationTokenSource();
					}

                    var tempToken	= loginToken;
					Task.Run (() => {
						UserService UserService = BusinessManager.UserServiceInstance ();
                        ProcessResult loginRet;
						// An exception from Login becomes an error result carrying the innermost
						// exception's message, so the code below always has a result to read.
						try {
							loginRet = UserService.Login (loginId, userpwd, valiCode,tempToken.Token).GetAwaiter().GetResult();
						} catch (Exception ex) {
							loginRet = ProcessResult.ErrorReuslt (ex.GetBaseException().Message);
						}
						if (loginRet.Successed) {
							// The ID is saved before the cancellation check, so a successful login
							// is remembered even if its UI update is skipped.
							ComponentManager.PreferenceProviderInstance ().SaveString ("LastMemLoginId", loginId);
						}

					if(tempToken.IsCancellationRequested)
					{
						return;
					}

						XmRunOnUiThread (() => {
							if (loginRet.Successed) {
								HideLoading ();
								// 登录成功，启动tcp服务
								Intent tcpService	= new Intent(this,typeof(XmTcpTxService));
								tcpService.PutExtra("cmd",(int)XmTcpTxService.TcpCommand.ReconnectServer);
								this.StartService(tcpService);

								XmFinish(true);
							} else {

								HideLoading ();

								// This error turns on needValiCode and shows the code input, so
								// later validation demands a code.
								if (loginRet.ErrorCode == Obvono.Shared.Core.ErrorCode.LoginRequireCode) {
									needValiCode	= true;
									layoutcode.Visibility	= ViewStates.Visible;
								}

								this.tverror.Text = loginRet.ErrorMessage;
								this.tverror.Visibility = ViewStates.Visible;
							}
						});
					});
				} else {
					HideLoading ();
				}
			} catch (Exception ex) {
				Console.WriteLine (ex.Message);
			}

		}
		
		void etphone_TextChanged (object sender, TextChangedEventArgs e)
		{
			loginId	= etphone.Text.Trim();
			tverror.Text = "";
			// While the countdown runs, the button keeps showing the remaining seconds.
			if(!isInCountDown)
			{
			btngetcode.Text = "获取验证码"; 
			}

			ValidateLoginInfo();
		}

		void etpwd_TextChanged (object sender, TextChangedEventArgs e)
		{
			tverror.Text = "";
			// Stored trimmed, so spaces at either end never reach validation or the login call.
			userpwd	= etpwd.Text.Trim();
			if(!string.IsNullOrEmpty(tverror.Text))
			{
				tverror.Text	= "";
			}
			ValidateLoginInfo();
		}

		void forgetpwd_Click (object sender, EventArgs e)
		{
			this.StartActivityForResult(typeof(activity_pwdrecovery1),50);
		}

		void back_btn_Click (object sender, EventArgs e)
		{
			this.Finish ();
		}
		/// <summary>
		/// Validates the login info.
		/// </summary>
		/// <returns><c>true</c> if this instance validate login info; otherwise, <c>false</c>.</returns>
		bool ValidateLoginInfo()
		{
			// Only checks the stored fields, so an ID or password that was never typed counts as
			// invalid. The error label is hidden first, and SetLoginState shows it again when the
			// result is false.
			var vrst = true;

			this.tverror.Visibility = ViewStates.Invisible;

			if (string.IsNullOrEmpty (loginId) || !ValidateHelper.ValidateXmNum (loginId)) {
				vrst	= false;
			}
			if (string.IsNullOrEmpty (userpwd) || !ValidateHelper.ValidatePw (userpwd)) {
				vrst	= false;
			}

			if (needValiCode && string.IsNullOrEmpty (valiCode)) {
				vrst	= false;
			}

			SetLoginState(vrst);

			return vrst;
		}
		void SetLoginState(bool validate)
		{
			// Both branches set the same background. Only Enabled and the label visibility differ.
			if (validate) {
				btn_login.Enabled	= true;
				btn_login.SetBackgroundResource(Resource.Drawable.loginbtnback);
			} else {
				tverror.Visibility	= ViewStates.Visible;
				btn_login.Enabled = false;
				btn_login.SetBackgroundResource(Resource.Drawable.loginbtnback);
			}
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			
			switch(requestCode)
			{
			// Request code 50 matches forgetpwd_Click. Writing the returned phone number fires
			// etphone_TextChanged, which updates loginId.
			case 50:
				if(resultCode == Result.Ok)
				{
					string phone	= data.GetStringExtra("phone");
					etphone.Text	= phone;
				}
				break;
			}
		}

		protected override void OnCancelLoading ()
		{
			base.OnCancelLoading ();
			// Cancelling here makes any running login or code task return before its UI update.
			if (loginToken != null && !loginToken.IsCancellationRequested)
			{
				loginToken.Cancel();
			}
			if (getcodeToken != null && !getcodeToken.IsCancellationRequested)
			{
				getcodeToken.Cancel();
			}
		}
		protected override void OnDestroy ()
		{
			UnregEvents ();
			base.OnDestroy ();
			if (timecount != null)
			{
				// Exceptions from cancelling the timer are swallowed so the tokens below are still
				// cancelled.
				try
				{
					timecount.Cancel();
				}
				catch{ }
			}
			if (loginToken != null && !loginToken.IsCancellationRequested)
			{
				loginToken.Cancel();
			}
			if (getcodeToken != null && !getcodeToken.IsCancellationRequested)
			{
				getcodeToken.Cancel();
			}
			GC.Collect ();
		}
	}
}
