/*
 * Runs an ID verification screen: the user photographs a card, enters a name and number, and
 * submits them after local checks. LoadState picks a display state from locally stored user info.
 * It then asks the service for the latest application, stores it in apply and re-applies the
 * matching state with the server's name, number and card photo. Submission uploads the photo first
 * and sends the form only if the upload succeeds. CheckIDCard accepts 15- or 18-character numbers
 * by digits, a fixed two-digit prefix list, a birth date and, for 18, a check character.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Obvono.Shared;
using Obvono.Shared.Business;
using Obvono.Enums;
using Obvono.AndroidDriver;
using Android.Util;
using Com.Nostra13.Universalimageloader.Core;
using com.solredex.controls;
using Obvono.PlatformComponent;
using System.Threading.Tasks;
using Xamarin.Media;
using Android.Text;
using Android.Graphics;
using System.IO;
using Android.Graphics.Drawables;
namespace com.solredex
{
    [Activity(Label = "verified_realname", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class verified_realname : ActivityBaseRegClose
    {
        ImageButton back;
        Button submitverify;
        ImageView takephoto;
        ImageButton btnclearname;
        ImageButton btnclearcardnum;
        EditText etname;
        EditText etcard;
        
        Button btnstate;
        TextView tvrulestate, tvname, tvcardnum, tvtakephoto1, tvtakephoto2;
        ImageView cardimg;
        ScrollView scrollPanel;
        TextView toprightline;

        /// <summary>
        /// 照片
        /// </summary>
        FileAttribute photo;
        /// <summary>
        /// Trimmed form values saved by CheckInput on the UI thread and read later by the submit
        /// task.
        /// </summary>
        string etName;
        string etCard;
        float scale;
        /// <summary>
        /// Pixel sizes computed by DisplayUtil.dip2px from 233 and 175 and the screen density,
        /// passed to the image loader with the server's card photo.
        /// </summary>
        int cardimgwidth;
        int cardimgheight;
        /// <summary>
        /// Created after LoadState; it is passed to the image loader whenever a card photo is
        /// shown.
        /// </summary>
        DisplayImageOptions cardoption;
        LinearLayout layoutsuccessed;
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.activity_verified_realname);
            // AdjustResize shrinks the window when the keyboard opens so the scroll panel can
            // still reach the inputs; StateHidden keeps the keyboard closed on entry.
            Window.SetSoftInputMode(SoftInput.AdjustResize | SoftInput.StateHidden);
            DisplayMetrics metrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(metrics);
            scale = metrics.Density;
            cardimgwidth = DisplayUtil.dip2px(233, scale);
            cardimgheight = DisplayUtil.dip2px(175, scale);
            InitView();
            RegEvent();
            LoadState();
            cardoption = XmImageLoader.XmInstance.CreateNearByTaskImage(Resource.Drawable.chatbg);
            
            
        }
        /// <summary>
        /// 刷新界面
        /// </summary>
        void LoadState()
        {
            // Local state is applied at once, without waiting for the network. A user with no
            // certificate, no pending application and no error message sees only the sample card
            // for their sex, and the server is not asked. Otherwise a pending application wins
            // over an error message, which wins over a finished certificate.
            LoginUser state = AppConfigConsts.GetMyInfo();
            //没认证过的
            if (!state.Certificate && !state.IsCertificating && string.IsNullOrEmpty(state.CertifiErrorMsg))
            {
                if (state.Sex == ESex.Male)
                {
                    cardimg.SetImageResource(Resource.Drawable.ui_verified_idcard);
                }
                else
                {
                    cardimg.SetImageResource(Resource.Drawable.ui_verified_idcard_girl);
                }
                return;
            }
            //申请中的
            if (state.IsCertificating)
            {
                SetAuditing();
            }
            else if (!state.IsCertificating && !string.IsNullOrEmpty(state.CertifiErrorMsg))
            {
                //审核不通过
                SetAuditNoPass();
            }
            else if (state.Certificate)
            {
                //审核成功
                SetAuditSuccssed();
            }
            // The server answer overrides the local state: in progress without an error means
            // auditing, not in progress with an error means rejected, and neither flag means
            // passed. In progress with an error matches no branch and leaves the screen as set
            // above.
            Task.Run(() =>
            {
                var service = BusinessManager.UserServiceInstance();
                CertificateApplyRet rst = service.GetMyCertificateInfo().GetAwaiter().GetResult();
                // Stored before the UI posts below, so the Set methods find the server data when
                // they run.
                apply = rst;
                if (rst != null)
                {
                    //审核中
                    if (rst.IsCertificating && string.IsNullOrEmpty(rst.CertifiError))
                    {
                        XmRunOnUiThread(() => { SetAuditing(); });
                    }
                    //审核不通过
                    else if (!rst.IsCertificating && !string.IsNullOrEmpty(rst.CertifiError))
                    {
                        XmRunOnUiThread(() => { SetAuditNoPass(); });
                    }
                    //审核通过
                    else if (!rst.IsCertificating && string.IsNullOrEmpty(rst.CertifiError))
                    {
                        XmRunOnUiThread(() => { SetAuditSuccssed(); });
                    }
                }
            });
        }
        /// <summary>
        /// 审核成功
        /// </summary>
        void SetAuditSuccssed()
        {
            // Swaps the form panel for the success layout and stops photo taps; the detail texts
            // are filled only when apply holds the server answer, so the call from local state
            // shows the layout without them.
            scrollPanel.Visibility = ViewStates.Gone;
            layoutsuccessed.Visibility = ViewStates.Visible;
            submitverify.Visibility = ViewStates.Gone;
            toprightline.Visibility = ViewStates.Gone;
            takephoto.Clickable = false;
            submitverify.Visibility = ViewStates.Gone;
            toprightline.Visibility = ViewStates.Gone;
            if(apply!=null)
            {
                vname.Text = apply.CertificateInfo.RealName;
                // Keeps the first 3 and the last 3 characters of an 18-character number and masks
                // the 12 in between. A 15-character number also shows its last 3 characters.
                vcardnum.Text = apply.CertificateInfo.CertNum.Substring(0, 3) + "************" + apply.CertificateInfo.CertNum.Substring(apply.CertificateInfo.CertNum.Length - 3, 3);
                vtype.Text = "认证类型：身份证";
                vtime.Text = "认证时间：" + apply.CertifiTime.ToString("yyyy年MM月dd日");
            }
            

        }
        /// <summary>
        /// 审核中
        /// </summary>
        void SetAuditing()
        {
            // Shows read-only text views in place of the edit fields and disables the photo tap;
            // masked values and the uploaded card photo appear only once apply is set.
            btnstate.Visibility = ViewStates.Visible;
            btnstate.Text = "审核中";
            tvrulestate.Text = "审核君正在审核中,请耐心等待...";
            tvtakephoto1.Text = "已上传";
            tvtakephoto2.Text = "";
            tvtakephoto2.Visibility = ViewStates.Gone;
            takephoto.SetImageResource(Resource.Drawable.ui_verified_idcard_auditing);
            etname.Visibility = ViewStates.Gone;
            etcard.Visibility = ViewStates.Gone;
            tvname.Visibility = ViewStates.Visible;
            tvcardnum.Visibility = ViewStates.Visible;
            toprightline.Visibility = ViewStates.Gone;
            submitverify.Visibility = ViewStates.Gone;
            takephoto.Clickable = false;
            if (apply != null)
            {
                string name = "";
                // Names of up to two characters keep the first and star the second; longer names
                // lose their last two characters to "**", so a four-character name keeps two.
                if(apply.CertificateInfo.RealName.Length<=2)
                {
                    name = apply.CertificateInfo.RealName.Remove(1, 1) + "*";
                }
                else
                {
                    name = apply.CertificateInfo.RealName.Remove(apply.CertificateInfo.RealName.Length - 2, 2) + "**";
                }
                tvname.Text = name;
                // Only the last 8 characters are starred: an 18-character number shows its first
                // 10, a 15-character one its first 7.
                string cardnum = apply.CertificateInfo.CertNum.Remove(apply.CertificateInfo.CertNum.Length - 8, 8) + "********";
                tvcardnum.Text = cardnum;
                XmImageLoader.XmInstance.DisplayZhengJian(apply.CertificateInfo.Front, cardimg, cardoption, cardimgwidth, cardimgheight);
            }
        }
        /// <summary>
        /// 审核不通过
        /// </summary>
        void SetAuditNoPass()
        {
            // Restores the editable form and the photo tap so the user can correct and resubmit;
            // with apply set, the fields are prefilled with the rejected values and the server's
            // error text replaces the rule text.
            btnstate.Visibility = ViewStates.Visible;
            btnstate.Text = "审核\n不通过";
            takephoto.SetImageResource(Resource.Drawable.ui_verified_idcard_rules);
            tvtakephoto1.Text = "重新";
            tvtakephoto2.Text = "上传";
            tvtakephoto2.Visibility = ViewStates.Visible;
            etcard.Visibility = ViewStates.Visible;
            etname.Visibility = ViewStates.Visible;
            tvcardnum.Visibility = ViewStates.Gone;
            tvname.Visibility = ViewStates.Gone;
            takephoto.Clickable = true;
            if (apply != null)
            {
                etname.Text = apply.CertificateInfo.RealName;
                etcard.Text = apply.CertificateInfo.CertNum;
                tvname.Text = apply.CertificateInfo.RealName;
                tvcardnum.Text = apply.CertificateInfo.CertNum;
                tvrulestate.Text = apply.CertifiError;
                XmImageLoader.XmInstance.DisplayZhengJian(apply.CertificateInfo.Front, cardimg, cardoption,cardimgwidth,cardimgheight);
            }
        }
        void InitView()
        {
            back = FindViewById<ImageButton>(Resource.Id.back);
            submitverify = FindViewById<Button>(Resource.Id.btn_submitverifiedidcard);
            takephoto = FindViewById<ImageView>(Resource.Id.iv_takephoto);
            btnclearname = FindViewById<ImageButton>(Resource.Id.btnclearname);
            btnclearcardnum = FindViewById<ImageButton>(Resource.Id.btnclearcardnum);
            etname = FindViewById<EditText>(Resource.Id.etname);
            etcard = FindViewById<EditText>(Resource.Id.etcard);
            scrollPanel = FindViewById<ScrollView>(Resource.Id.panel);
            cardimg = FindViewById<ImageView>(Resource.Id.iv_idcardphoto);
            btnstate = FindViewById<Button>(Resource.Id.btnauditstate);
            tvrulestate = FindViewById<TextView>(Resource.Id.tv_auditstate);
            tvname = FindViewById<TextView>(Resource.Id.tv_name);
            tvcardnum = FindViewById<TextView>(Resource.Id.tv_cardnum);
            tvtakephoto1 = FindViewById<TextView>(Resource.Id.tv_tapthhotodesc1);
            tvtakephoto2 = FindViewById<TextView>(Resource.Id.tv_tapthhotodesc2);
            toprightline = FindViewById<TextView>(Resource.Id.tv_submitverified_topright);
            layoutsuccessed = FindViewById<LinearLayout>(Resource.Id.layout_auditsuccessed);

            vname = FindViewById<TextView>(Resource.Id.tv_name_success);
            vtype = FindViewById<TextView>(Resource.Id.tv_type);
            vcardnum = FindViewById<TextView>(Resource.Id.tv_cardnum_success);
            vtime = FindViewById<TextView>(Resource.Id.tv_currenttime);
        }
        void RegEvent()
        {
            back.Click += back_Click;
            takephoto.Click += takephoto_Click;

            etname.TextChanged += etname_TextChanged;
            etname.Click += etname_Click;

            etcard.TextChanged += etcard_TextChanged;
            etcard.Click += etcard_Click;

            btnclearname.Click += btnclearname_Click;
            btnclearcardnum.Click += btnclearcardnum_Click;
            submitverify.Click += submitverify_Click;
        }
        /// <summary>
        /// 提交认证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void submitverify_Click(object sender, EventArgs e)
        {
            // Validation runs on the UI thread because it reads the edit fields, and it also saves
            // etName and etCard for the background task.
            CloseInputMethod(etname);
            string error = CheckInput();
            if (!string.IsNullOrEmpty(error))
            {
                Toast.MakeText(this, error, ToastLength.Short).Show();
                return;
            }
            Task.Run(() =>
            {
                XmRunOnUiThread(() => { ShowLoading("上传照片...", false); });
                var m = ComponentManager.MediaResProvider();
                // The form is sent only after this upload succeeds, and it refers to the photo by
                // its RemoteRelativeUrl.
                var rst = m.PutFile(photo).GetAwaiter().GetResult();
                if (!rst.Sucessed)
                {
                    // On upload failure the loading view is hidden and the form stays, so the user
                    // can submit again.
                    XmRunOnUiThread(() => { HideLoading(); Toast.MakeText(this, "上传失败，请稍候重试", ToastLength.Short).Show(); });
                    return;
                }
                XmRunOnUiThread(() => { ShowLoading("提交中...", true); });
                var service = BusinessManager.UserServiceInstance();
                var r = service.SaveIdCardInfo(etName, etCard, photo.RemoteRelativeUrl).GetAwaiter().GetResult();
                // On success the screen closes; a server error keeps it open and shows the
                // returned message.
                if (r.Successed)
                {
                    XmRunOnUiThread(() => { HideLoading(); Toast.MakeText(this, "提交成功，请等待审核", ToastLength.Short).Show(); this.XmFinish(true); });
                    return;
                }
                XmRunOnUiThread(() => { HideLoading(); Toast.MakeText(this, r.ErrorMessage, ToastLength.Short).Show(); });
                return;
            });

        }
        void back_Click(object sender, EventArgs e)
        {
            this.XmFinish(false);
        }
        void etname_Click(object sender, EventArgs e)
        {
            ScrolEnd();
        }
        void etcard_Click(object sender, EventArgs e)
        {
            ScrolEnd();
        }
        void ScrolEnd()
        {
            // Runs in the background because it sleeps. It waits ChargeMoney_REQUEST milliseconds,
            // giving the keyboard that long to open. It scrolls to the bottom only if the input
            // method reports an active view, and the scroll is posted to the UI thread.
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(ChargeMoney_REQUEST);
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                bool isOpen = imm.IsActive;
                if (isOpen)
                {
                    XmRunOnUiThread(() =>
                    {
                        scrollPanel.FullScroll(FocusSearchDirection.Down);

                    });
                }
            });
        }
        void btnclearcardnum_Click(object sender, EventArgs e)
        {
            // Setting the text also fires etcard_TextChanged, which hides the button as well.
            etcard.Text = "";
            btnclearcardnum.Visibility = ViewStates.Invisible;
        }
        void btnclearname_Click(object sender, EventArgs e)
        {
            etname.Text = "";
            btnclearname.Visibility = ViewStates.Invisible;
        }
        void etcard_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // The clear button shows only when the text has non-whitespace characters; spaces
            // alone count as empty.
            if (!string.IsNullOrEmpty(etcard.Text.Trim()))
            { btnclearcardnum.Visibility = ViewStates.Visible; }
            else
            {
                btnclearcardnum.Visibility = ViewStates.Invisible;
            }
        }
        void etname_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Same rule as etcard_TextChanged, for the name field.
            if (!string.IsNullOrEmpty(etname.Text.Trim()))
            {
                btnclearname.Visibility = ViewStates.Visible;
            }
            else
            {
                btnclearname.Visibility = ViewStates.Invisible;
            }
        }
        void takephoto_Click(object sender, EventArgs e)
        {
            var picker = new Xamarin.Media.MediaPicker(this);
            // Without a camera the tap does nothing.
            if (picker.IsCameraAvailable)
            {
                // The file is named after the current time in milliseconds, so each shot gets its
                // own name in a fixed directory.
                var mediaStorageOptions = new Xamarin.Media.StoreCameraMediaOptions
                {
                    DefaultCamera = Xamarin.Media.CameraDevice.Front,
                    Directory = "Obvono",
                    Name = Java.Lang.JavaSystem.CurrentTimeMillis() + ".jpg"

                };
                var intent = picker.GetTakePhotoUI(mediaStorageOptions);
                // Request code 31 is matched in OnActivityResult to process the shot.
                StartActivityForResult(intent, 31);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                if (requestCode == 31)
                {
                    // Runs off the UI thread because it waits for the media file and converts the
                    // image.
                    Task.Run(() =>
                    {
                        var info = data.GetMediaFileExtraAsync(this).GetAwaiter().GetResult();
                        string path = info.Path;
                        FileAttribute p1 = ComponentManager.MediaResProvider().CreateZhengJianPic();
                        // The shot is converted to a JPEG at the new FileAttribute's
                        // LocalCachePath, with 1280 passed to ImageConvertToJpg. photo is replaced
                        // only when conversion succeeds, so a failed conversion keeps any earlier
                        // photo.
                        bool operateRst = XmImageLoader.XmInstance.ImageConvertToJpg(path, p1.LocalCachePath, 1280, false);
                        if (operateRst)
                        {
                            photo = p1;
                            XmRunOnUiThread(() =>
                            {
                                XmImageLoader.XmInstance.DisplayPhotoUp(photo.LocalCachePath, cardimg, cardoption);
                                // Removing the handler before adding it keeps exactly one
                                // OpenZoomImg subscription, however many photos are taken.
                                cardimg.Click -= OpenZoomImg;
                                cardimg.Click += OpenZoomImg;
                            });
                        }
                    });
                }
            }
        }
        void OpenZoomImg(object sender, EventArgs e)
        {
            if (photo != null)
            {
                // Opens the image pager with a one-item list holding the local photo path,
                // starting at index 0.
                Intent intent = new Intent(this, typeof(ImagePagerActivity));
                System.Collections.Generic.List<string> urls = new System.Collections.Generic.List<string>();
                urls.Add(photo.LocalCachePath);
                intent.PutStringArrayListExtra("image_urls", urls);
                intent.PutExtra("image_index", 0);
                this.StartActivity(intent);
            }
        }
        string CheckInput()
        {
            // Checks run in a fixed order and the first failure's message is returned; null means
            // every check passed.
            if (photo == null)
            {
                return "请拍照";
            }
            etName = etname.Text.Trim();
            // After trimming, a name must have 2 to 14 characters; one character or fifteen are
            // rejected.
            if (string.IsNullOrEmpty(etName) || etName.Length <= 1 || etName.Length >= 15)
            {
                return "请填写正确的姓名";
            }
            etCard = etcard.Text.Trim();
            if (string.IsNullOrEmpty(etCard))
            {
                return "请填写正确的身份证号码";
            }
            if (!CheckIDCard(etCard))
            {
                return "请填写正确的身份证号码";
            }
            return null;
        }
        /// <summary>
        /// 检查身份证
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool CheckIDCard(string id)
        {
            // Only lengths 15 and 18 go on to their own checks after trimming; a 16-character
            // number fails here.
            id = id.Trim();
            if (id.Length != 15 && id.Length != 18)
                return false;
            if (id.Length == 18)
                return CheckIDCard18(id);
            else if (id.Length == 15)
                return CheckIDCard15(id);
            return true;
        }

        private static bool CheckIDCard15(string id)
        {
            long n = 0;
            // All 15 characters must parse as a long of at least 10^14, so a leading zero or any
            // non-digit fails.
            if (long.TryParse(id, out n) == false || n < Math.Pow(10, 14))
                return false;//数字验证
            // The first two characters must occur in this x-separated list of two-digit codes;
            // because every code is separated by an x, only a listed pair itself can match.
            if ("11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91".IndexOf(id.Remove(2), StringComparison.Ordinal) == -1)
                return false;//省份验证
            // Characters 7 to 12 become YY-MM-DD: for 900115, the Insert at 4 and then at 2 give
            // 90-01-15; a value DateTime.TryParse rejects fails the check.
            string birth = id.Substring(6, 6).Insert(4, "-").Insert(2, "-");
            DateTime time = new DateTime();
            if (DateTime.TryParse(birth, out time) == false)
                return false;//生日验证
            return true;
        }

        private static bool CheckIDCard18(string id)
        {
            long n = 0;
            // The first 17 characters must form a number of at least 10^16, and the whole id with
            // x or X read as 0 must also parse, so the last character can only be a digit or x.
            if (long.TryParse(id.Remove(17), out n) == false
                || n < Math.Pow(10, 16) || long.TryParse(id.Replace('x', '0').Replace('X', '0'), out n) == false)
                return false;//数字验证
            if ("11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91".IndexOf(id.Remove(2), StringComparison.Ordinal) == -1)
                return false;//省份验证
            // Characters 7 to 14 become YYYY-MM-DD, for example 19900115 gives 1990-01-15; a month
            // of 13 fails to parse.
            string birth = id.Substring(6, 8).Insert(6, "-").Insert(4, "-");
            DateTime time = new DateTime();
            if (DateTime.TryParse(birth, out time) == false)
                return false;//生日验证
            string[] arrVarifyCode = "1,0,x,9,8,7,6,5,4,3,2".Split(',');
            string[] Wi = "7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2".Split(',');
            char[] Ai = id.Remove(17).ToCharArray();
            int sum = 0;
            // Each of the first 17 digits is multiplied by its weight in Wi and added up; the
            // remainder of the sum divided by 11 picks the expected last character from
            // arrVarifyCode.
            for (int i = 0; i < 17; i++)
            {
                sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            int y = -1;
            // Example: a sum of 189 leaves 189 - 11*17 = 2, so the last character must be x; a
            // remainder of 0 requires 1. The id's last character is lowercased first, so X also
            // passes.
            Math.DivRem(sum, 11, out y);
            if (arrVarifyCode[y] != id.Substring(17, 1).ToLower())
                return false;//校验码验证
            return true;//符合GB11643-1999标准
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            GC.Collect();
        }

     /// <summary>
     /// Latest application fetched by LoadState; it stays null until the server answers or when the
     /// answer is null, and then the Set methods skip the server fields.
     /// </summary>
     CertificateApplyRet apply;
     /// <summary>
     /// Text views of the success layout, looked up in InitView and filled only by
     /// SetAuditSuccssed.
     /// </summary>
     TextView vname, vcardnum, vtype, vtime;
    }
}
