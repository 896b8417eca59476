/*
 * Runs a withdrawal form. OnCreate binds views and handlers, then LoadBefore fetches the user's
 * withdrawal info on a background task, keeps the balance, remaining chances and gift balance in
 * fields, and fills the form on the UI thread before setting isInited. Each text change calls
 * CheckIsNull, which enables submit only when all three inputs are non-blank, loading has finished
 * and chances remain. Submitting runs CheckInput, which also stores account, name and money in
 * cents for the background submit call. On success a confirmation screen opens with request code
 * 888, and any result for that code closes this one.
 */
using System;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

using Android.Text;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;

using Obvono.Core;
using Obvono.Shared.Business;
using Obvono.AndroidDriver;

namespace com.solredex
{
	[Activity (Label = "activity_withdrawals",Theme="@style/Theme.MyHoloLight",ScreenOrientation= Android.Content.PM.ScreenOrientation.Portrait)]			
	public class activity_withdrawals : ActivityBaseRegClose
	{
		ImageButton back;
		EditText etname,etpayacount,etmoney;
		Button btnsubmit;
		TextView tvrule,tvgiftbalance;
		LinearLayout layoutgiftmoney;

		bool isInited = false;
		/// <summary>
		/// Withdrawable balance in cents, the same unit CheckInput produces by multiplying the
		/// typed amount by 100.
		/// </summary>
		int canUseMoney = 0;
		/// <summary>
		/// Remaining withdrawal chances from the service; zero keeps submit disabled and selects
		/// the limit message in LoadBefore.
		/// </summary>
		int canUseTime = 0;
		String name = "";
		String account = "";
		int money = 0;
		int giftMOney = 0;

		public activity_withdrawals ()
		{
		}

		public activity_withdrawals (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.activity_withdrawals);
			InitView ();
			RegEvent ();
			LoadBefore ();
		}

		void InitView()
		{
			back = this.FindViewById<ImageButton> (Resource.Id.back);
			etname = this.FindViewById<EditText> (Resource.Id.etname);
			etpayacount = this.FindViewById<EditText> (Resource.Id.etpayacount);
			etmoney = this.FindViewById<EditText> (Resource.Id.etmoney);
			btnsubmit = this.FindViewById<Button> (Resource.Id.btnsubmit);
			tvrule = this.FindViewById<TextView> (Resource.Id.tvrule);
			tvgiftbalance = this.FindViewById<TextView> (Resource.Id.tvgiftbalance);
			layoutgiftmoney = this.FindViewById<LinearLayout> (Resource.Id.layoutgiftmoney);
			TextView tvCaiDan = this.FindViewById<TextView> (Resource.Id.tvCaiDan);
			tvCaiDan.Click += tvCaiDan_Click;

		}


		void RegEvent()
		{
			this.back.Click += back_Click;
			this.etname.TextChanged += etname_TextChanged;
			this.etmoney.TextChanged += etmoney_TextChanged;
			this.etmoney.FocusChange += etmoney_FocusChange;
			this.etpayacount.TextChanged+= etpayacount_TextChanged;
			this.btnsubmit.Click += btnsubmit_Click;
		}

		/// <summary>
		/// When the amount field loses focus, the typed decimal is rewritten as a cent value
		/// through ToMoneyStr. Convert.ToInt32 rounds half to even, so 0.005 gives 0.5 cents,
		/// becomes 0 and clears the field.
		/// </summary>
		void etmoney_FocusChange(object sender,View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus && !String.IsNullOrEmpty (this.etmoney.Text)) {
				int money = Convert.ToInt32(this.etmoney.Text.ToDecimal() * 100);
				if (money != 0) {
					this.etmoney.Text = money.ToMoneyStr ();
				} else {
					this.etmoney.Text = "";
				}
			}
		}

		void LoadBefore()
		{
			Task.Run(()=>{
				UserService service = BusinessManager.UserServiceInstance();
				Obvono.Shared.UserWithdrawInfo rst = service.GetUserWithdrawInfo().GetAwaiter().GetResult();
				// With a null result there is nothing to show, so the activity closes on the UI
				// thread via XmFinish(false).
				if(rst == null){
					XmRunOnUiThread(()=>{
						XmFinish (false);
					});
					return;
				}
				this.name = rst.AccountName;
				this.account = rst.Account;
				this.canUseMoney = rst.Balance;
				this.canUseTime = rst.AvailableChance;
				this.giftMOney = rst.PresentBalance;
				XmRunOnUiThread(()=>{
					// CanModify decides whether the name and account fields stay editable; the
					// prefilled values are set either way.
					if(rst.CanModify){
						this.etname.Enabled = true;
						this.etpayacount.Enabled = true;
					}
					else{
						this.etname.Enabled = false;
						this.etpayacount.Enabled = false;
					}
					this.etname.Text = this.name;
					this.etpayacount.Text = this.account;
					this.etmoney.Hint = "可提现余额"+canUseMoney.ToMoneyStr()+"元";
					this.tvgiftbalance.Text = giftMOney.ToMoneyStr()+"元";
					if(giftMOney == 0)
						this.layoutgiftmoney.Visibility = ViewStates.Gone;
					else
						this.layoutgiftmoney.Visibility = ViewStates.Visible;

					// With no chances left the limit message is shown; otherwise the count is
					// inserted into the rule text.
					if (canUseTime == 0) {
						this.tvrule.Text = String.Format ("本周可提现次数已达上限,下周再会哦", canUseTime);
					} else {
						this.tvrule.Text = String.Format ("本周还可提现{0}次,预计2小时内到账", canUseTime);
					}

				});
				isInited = true;

			});


		}

		private void etpayacount_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			CheckIsNull ();
		}
	
		private void etmoney_TextChanged(object sender,Android.Text.TextChangedEventArgs e)
		{
			CheckIsNull ();
		}

		void etname_TextChanged(object sedner,Android.Text.TextChangedEventArgs e)
		{
			CheckIsNull ();
		}

		void CheckIsNull()
		{
			// Inputs are trimmed, so whitespace-only text counts as empty.
			if (!String.IsNullOrEmpty (this.etpayacount.Text.Trim()) && 
				!String.IsNullOrEmpty (this.etname.Text.Trim()) &&
				!String.IsNullOrEmpty (this.etmoney.Text.Trim()) && isInited &&
				canUseTime > 0) {
				this.btnsubmit.SetBackgroundResource (Resource.Drawable.withdrawals_button);
				this.btnsubmit.Clickable = true;
			} else {
				this.btnsubmit.SetBackgroundResource (Resource.Drawable.withdrawals_button_2);
				this.btnsubmit.Clickable = false;
			}
		}

		void tvCaiDan_Click(object sender,EventArgs e)
		{
			ISpanned span = Html.FromHtml ("只需<font color=\"#FF8C00\">两人</font>简单配合一下<br>就能把<font color=\"#FF8C00\">不可提现</font>余额，变成<font color=\"#FF8C00\">可提现</font>啦!<br>\r\n小助手也只能帮到这里了^_^");
			Toast.MakeText (this, span, ToastLength.Long).Show ();
		}

		void btnsubmit_Click(object sender,EventArgs e)
		{
			// Input is validated first; a non-null string from CheckInput is an error message,
			// shown as HTML in a short toast.
			this.CloseInputMethod (etname);
			String str = CheckInput ();
			if (!String.IsNullOrEmpty (str)) {
				Toast.MakeText(this,Html.FromHtml(str),ToastLength.Short).Show();    
				return;
			}
			ShowLoading ("提交中...",true);
			Task.Run(()=>{
				UserService service = BusinessManager.UserServiceInstance();
				ProcessResult subRst = null;
				// Any exception from the service is treated like a null result, which leads to the
				// generic failure toast below.
				try{
					subRst = service.SubmitUserWithdraw(account, name, money).GetAwaiter().GetResult();
				}
				catch(Exception){
					subRst = null;
				}
				if(subRst != null && subRst.Successed){
					XmRunOnUiThread(()=>{
						this.HideLoading();
						Intent intent = new Intent(this,typeof(activity_withdrawals_ok)); 
						intent.PutExtra("show",1);
						intent.PutExtra("account",account);
						intent.PutExtra("amount",money);
						// The confirmation screen gets an estimated arrival time two hours after
						// the current UTC time.
						intent.PutExtra("reachtime",DateTimeHelper.TimeStr(DateTime.UtcNow.AddHours(2)));
						StartActivityForResult(intent,888);
					});
					return;
				}

				XmRunOnUiThread(()=>{
					this.HideLoading();
					// The service's own error message is preferred; the generic one covers a
					// thrown call or an empty message.
					if(subRst == null || String.IsNullOrEmpty(subRst.ErrorMessage))
						Toast.MakeText(this,"提交失败",ToastLength.Short).Show ();
					else
						Toast.MakeText(this,subRst.ErrorMessage,ToastLength.Short).Show ();
				});

			});

		}

		void back_Click(object sender,EventArgs e)
		{
			this.XmFinish (false);
		}

		String CheckInput()
		{
			account = etpayacount.Text.ToLower().Trim();
			// The email pattern has no anchors, so any substring shaped like an address matches.
			// The phone pattern needs exactly 11 digits starting with 1.
			var reg = new Regex(@"[_a-z0-9]+(\.[_a-z0-9-]+)*@[a-z0-9-]+([a-z0-9-_]+)*(\.[a-z]{2,4}){1,2}");
			bool emailResult = reg.IsMatch(account);

			var regPhone = new Regex(@"^1\d{10}$"); //验证手机
			bool phoneResult = regPhone.IsMatch (account);
			if (!emailResult && !phoneResult) {
				return "请输入正确的支付宝账号";
			}

			name = etname.Text.ToLower().Trim();
			// The name is lowercased too; it is rejected if empty or longer than 15 characters
			// after trimming.
			if (String.IsNullOrEmpty(name) || name.Length > 15)
				return "请输入正确的姓名";
			// The typed amount becomes cents: 12.34 gives 1234. The balance check runs before the
			// 200-cent minimum, so 1.50 (150) reaches the minimum message only when the balance
			// covers it.
			money = Convert.ToInt32(etmoney.Text.ToDecimal() * 100);
			if (money == 0) {
				return "请输入正确的提现金额";
			}
			if (money > canUseMoney) {

				return "余额不足";
			}
			else if(money <200)
			{
				return "金额小于2元，程序员GG不让转";
			}
			return null;

		}

		/// <summary>
		/// Any result for request 888, whatever resultCode holds, closes this screen via
		/// XmFinish(true).
		/// </summary>
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

			if (requestCode == 888) {
				this.XmFinish (true);
			}
		}
	}
}
