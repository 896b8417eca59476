/*
 * Collects the second sign-up step (nickname, password, sex, birthday and an optional cropped head
 * picture), then registers and logs in on a background task. OnCreate copies the verification
 * code, phone number and invite code from the launching intent into one Registration object. The
 * text-change handlers, date picker, sex toggles and GPS callback keep updating that object.
 * Picking a picture runs two activity results in turn: request 30 returns from the gallery and
 * starts a crop, and request 40 returns from the crop. Only a successful crop moves tempImgAttri
 * into headImgAttri. The start button stays disabled until CheckState sees a nickname, a date
 * other than MinValue and a password, and Valitedate must pass before any network call is made.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using Obvono.Shared;
using Obvono.Shared.Business;
using com.solredex.controls;
using Xamarin.Media;
using Android.Views.InputMethods;
using Obvono.TransModel;
using Obvono.Enums;
using System.Threading;
using Obvono.Core;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Text;
using System.IO;
using Android.Graphics;
using Android.Media;
using Android.Provider;
using Obvono.AndroidDriver;
using Obvono.PlatformComponent;
using com.solredex.androidservice;

namespace com.solredex
{
    /// <summary>
    /// Locked to portrait; the activity is its own date-set listener, so the birthday picker's
    /// result arrives in OnDateSet.
    /// </summary>
    [global::Android.App.ActivityAttribute(Label = "Activity_Register_Second_Act", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MyHoloLight")]
    public class Activity_Register_Second_Act : ActivityBase, DatePickerDialog.IOnDateSetListener, IDialogInterfaceOnClickListener
    {
        private ImageButton btn_back;
        private EditText birth;
        private EditText etpwd, et_nickName;
        private LinearLayout layout_male;
        private LinearLayout layout_female;
        private ImageView iv_male;
        private ImageView iv_female;
        private ImageView iv_headimg;
        private Button btn_start;
        /// <summary>
        /// A single Registration filled in piece by piece by OnCreate, CheckState, OnDateSet, the
        /// GPS callback and btn_start_Click, then passed as a whole to Regist.
        /// </summary>
        private Registration registration = new Registration();

        /// <summary>
        /// Crop target created when the gallery returns (request 30); kept until the crop returns
        /// and cleared when either step is cancelled.
        /// </summary>
        FileAttribute tempImgAttri;
        /// <summary>
        /// Set only after a successful crop; when non-null its file is uploaded and its
        /// RemoteRelativeUrl becomes HeadImg.
        /// </summary>
        FileAttribute headImgAttri;

        DisplayImageOptions optionHeader = null;
        private IGpsProvider gpsProvider;

        LinearLayout layoutheadimg;
        ImageView photo;
        TextView tvupphoto;
        LinearLayout layoutnickname;
        LinearLayout layoutpwd;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // AdjustResize shrinks the layout above the keyboard; StateHidden keeps the keyboard
            // closed when the screen opens.
            this.Window.SetSoftInputMode(SoftInput.AdjustResize | SoftInput.StateHidden);
            this.SetContentView(Resource.Layout.Activity_Register_Second);
            gpsProvider = ComponentManager.CreateGpsProvier();
            optionHeader = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.photo, 150);
            // Missing extras become empty strings, so these three fields start out non-null.
            registration.ValidateCode = this.Intent.GetStringExtra("etcode") ?? string.Empty;
            registration.PhoneNumber = this.Intent.GetStringExtra("etphone") ?? string.Empty;
            registration.InviteCode = this.Intent.GetStringExtra("icode") ?? string.Empty;
            InitView();
            RegEvents();
            // Female is selected by default, so one of the two layouts is Selected when
            // btn_start_Click reads them.
            SetSex(false);
            // Writing birth.Text below fires birth_TextChanged, because RegEvents already ran.
            // CheckState then reparses this date from the text and leaves the button disabled
            // while the nickname and password are empty.
            registration.BirthDay = new DateTime(1990, 1, 1);
            this.birth.Text = registration.BirthDay.ToString("yyyy-M-d");
            // The location request runs off the UI thread; its result comes through
            // GetLocationCompleted, which RegEvents subscribed before this point.
            Task.Run(() =>
            {
                this.gpsProvider.GetLocation(true, true);
            });
        }

        private void InitView()
        {
            this.etpwd = FindViewById<EditText>(Resource.Id.etpwd);
            this.et_nickName = FindViewById<EditText>(Resource.Id.et_nickName);
            this.layout_male = FindViewById<LinearLayout>(Resource.Id.layout_male);
            this.layout_female = FindViewById<LinearLayout>(Resource.Id.layout_female);
            this.iv_male = FindViewById<ImageView>(Resource.Id.iv_male);
            this.iv_female = FindViewById<ImageView>(Resource.Id.iv_female);
            this.btn_back = FindViewById<ImageButton>(Resource.Id.btn_back);
            this.birth = FindViewById<EditText>(Resource.Id.birth);
            this.iv_headimg = FindViewById<ImageView>(Resource.Id.iv_headimg);
            this.btn_start = FindViewById<Button>(Resource.Id.btn_start);
            layoutheadimg = FindViewById<LinearLayout>(Resource.Id.layoutheadimg);
            photo = FindViewById<ImageView>(Resource.Id.photo);
            tvupphoto = FindViewById<TextView>(Resource.Id.tvupphoto);
            layoutnickname = FindViewById<LinearLayout>(Resource.Id.layoutnickname);
            layoutpwd = FindViewById<LinearLayout>(Resource.Id.layoutpwd);
        }

        /// <summary>
        /// Lets the missing-photo prompt block submission once: the first attempt without a picture
        /// gets the prompt, and later attempts pass that check.
        /// </summary>
        private Boolean isWaringPic = false;

        /// <summary>
        /// Each source is replaced by a new one for every registration attempt; OnDestroy cancels
        /// whichever is current.
        /// </summary>
        CancellationTokenSource registerTokenSource, loginTokenSource;
        private void RegEvents()
        {
            this.btn_back.Click += (s, e) =>
            {
                this.Finish();
                // A zero enter animation and a slide-out-right exit; the hardware Back key in
                // OnKeyDown closes without this transition.
                this.OverridePendingTransition(0, Resource.Animation.slide_out_right);
            };
            this.birth.Click += birth_Click;
            // The sex toggles only change the Selected state and images; Sex itself is written at
            // submit time.
            this.layout_male.Click += (s, e) => this.SetSex(true);
            this.layout_female.Click += (s, e) => this.SetSex(false);
            this.iv_headimg.Click += iv_headimg_Click;
            this.et_nickName.TextChanged += et_nickName_TextChanged;
            this.btn_start.Click += btn_start_Click;
            this.birth.TextChanged += birth_TextChanged;
            this.etpwd.TextChanged += etpwd_TextChanged;
            this.gpsProvider.GetLocationCompleted += gpsProvider_GetLocationCompleted;
            this.layoutheadimg.Click += layoutheadimg_Click;
            this.et_nickName.FocusChange += et_nickName_FocusChange;
            this.etpwd.FocusChange += etpwd_FocusChange;
        }


        /// <summary>
        /// Swaps the icons and backgrounds of both layouts and their Selected flags;
        /// btn_start_Click reads these flags rather than a separate field.
        /// </summary>
        private void SetSex(Boolean isMale)
        {
            if (isMale)
            {
                iv_male.SetImageResource(Resource.Drawable.checked_male);
                iv_female.SetImageResource(Resource.Drawable.unchecked_famale);
                layout_male.SetBackgroundResource(Resource.Drawable.male);
                layout_female.SetBackgroundResource(Resource.Drawable.unchecked_famale_left);
                this.layout_male.Selected = true;
                this.layout_female.Selected = false;
            }
            else
            {
                this.iv_female.SetImageResource(Resource.Drawable.checked_famale);
                this.iv_male.SetImageResource(Resource.Drawable.unchecked_male);
                this.layout_male.SetBackgroundResource(Resource.Drawable.unchecked_male_left);
                this.layout_female.SetBackgroundResource(Resource.Drawable.famale);
                this.layout_female.Selected = true;
                this.layout_male.Selected = false;
            }
        }

        /// <summary>
        /// Highlights the password row's container while its field has focus and restores the plain
        /// background when focus leaves.
        /// </summary>
        private void etpwd_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                layoutpwd.SetBackgroundResource(Resource.Drawable.layoutfocused);
            }
            else {
                layoutpwd.SetBackgroundResource(Resource.Drawable.layoutbg);
            }
        }

        /// <summary>
        /// Same highlight behaviour for the nickname row.
        /// </summary>
        private void et_nickName_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                layoutnickname.SetBackgroundResource(Resource.Drawable.layoutfocused);
            }
            else
            {
                layoutnickname.SetBackgroundResource(Resource.Drawable.layoutbg);
            }
        }

        /// <summary>
        /// Both the head image and its surrounding layout open the gallery picker with request code
        /// 30, which OnActivityResult handles.
        /// </summary>
        private void iv_headimg_Click(object sender, EventArgs e)
        {
            var picker = new MediaPicker(this);
            var intent = picker.GetPickPhotoUI();
            StartActivityForResult(intent, 30);
        }
        private void layoutheadimg_Click(object sender, EventArgs e)
        {
            var picker = new MediaPicker(this);
            var intent = picker.GetPickPhotoUI();
            StartActivityForResult(intent, 30);
        }

        /// <summary>
        /// Location, province and city are written only on success; after a failure they keep their
        /// previous values.
        /// </summary>
        private void gpsProvider_GetLocationCompleted(object sender, LocationEventArgs e)
        {
            if (e.LocationedSucess)
            {
                registration.Location = e.LocationWs84;
                registration.Province = e.Province;
                registration.City = e.City;
            }
        }
        /// <summary>
        /// Every relevant field routes to CheckState, so the button state follows each edit.
        /// </summary>
        void etpwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckState();
        }
        private void birth_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckState();
        }


        private void et_nickName_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckState();
        }

        /// <summary>
        /// Re-reads all three fields on every edit and treats a parsed DateTime.MinValue as no
        /// date. For example, with the nickname "ab", the date "1990-1-1" and an empty password,
        /// the button stays grey and disabled.
        /// </summary>
        private void CheckState()
        {
            this.registration.NickName = this.et_nickName.Text.Trim();
                this.registration.BirthDay = this.birth.Text.Trim().ToDateTime();
                this.registration.PassWord = this.etpwd.Text.Trim();
            if (!string.IsNullOrEmpty(this.registration.NickName) && this.registration.BirthDay != DateTime.MinValue && !string.IsNullOrEmpty(this.registration.PassWord))
            {
                this.btn_start.Enabled = true;
                this.btn_start.SetBackgroundResource(Resource.Drawable.radius_boxyellow);
            }
            else
            {
                this.btn_start.Enabled = false;
                this.btn_start.SetBackgroundResource(Resource.Drawable.radius_boxgray);
            }
        }

        void btn_start_Click(object sender, EventArgs e)
        {
            // Hides the keyboard before any toast or loading indicator appears.
            CloseInputMethod(etpwd);
            registration.NickName = this.et_nickName.Text.Trim();
            registration.PassWord = this.etpwd.Text.Trim();
            // If neither layout were Selected, Sex would keep its earlier value; SetSex in
            // OnCreate selects one at the start.
            if (layout_male.Selected)
            {
                this.registration.Sex = ESex.Male;
            }
            else if (layout_female.Selected)
            {
                this.registration.Sex = ESex.Famale;
            }

          
            // HeadImg takes the attribute's remote relative URL now; the upload itself happens
            // inside the task, before Regist.
            if (headImgAttri != null)
                registration.HeadImg = headImgAttri.RemoteRelativeUrl;

            // A null or empty message means every check passed.
            var msg = Valitedate();
            if (string.IsNullOrEmpty(msg))
            {
                ShowLoading("注册中...", true);
                Task.Run(() =>
                {
                  try
                  {
                    // A repeated tap cancels the previous source, if it is not already cancelled,
                    // and starts a fresh one.
                    if (registerTokenSource == null)
                    {
                        registerTokenSource = new CancellationTokenSource();
                    }
                    else
                    {
                        if (!registerTokenSource.IsCancellationRequested)
                            registerTokenSource.Cancel();
                        registerTokenSource = new CancellationTokenSource();
                    }
                    var userService = BusinessManager.UserServiceInstance();
                    if (headImgAttri != null)
                    {
                        // Blocks this worker thread until the picture upload finishes; if the
                        // upload faults, .Result throws and the catch below shows the message.
                        var fileRst = ComponentManager.MediaResProvider().PutFile(this.headImgAttri).Result;
                    }

                    // Waits synchronously through .Result; this is acceptable only because the
                    // code runs inside Task.Run and not on the UI thread.
                    var rst = userService.Regist(registration).Result;
                    if (rst.Successed)
                    {
                        if (loginTokenSource == null)
                        {
                            loginTokenSource = new CancellationTokenSource();
                        }
                        else
                        {
                            if (!loginTokenSource.IsCancellationRequested)
                                loginTokenSource.Cancel();
                            loginTokenSource = new CancellationTokenSource();
                        }
                        // Logs in with the phone number and password just registered, passing the
                        // current login token.
                        var loginRst = userService.Login(this.registration.PhoneNumber, this.registration.PassWord, "", loginTokenSource.Token).Result;
                        XmRunOnUiThread(() =>
                        {
                            if (loginRst.Successed)
                            {
                                // Returns Ok to the launching activity, closes this screen and
                                // starts XmTcpTxService with the extra cmd=3.
                                this.SetResult(Result.Ok);
                                Finish();
                                
                                Intent intent = new Intent(this, typeof(XmTcpTxService));
                                intent.PutExtra("cmd", 3);
                                StartService(intent);

                            }
                            else
                            {
                                // The loading indicator is hidden on login failure. Only the
                                // toast is suppressed once cancellation is requested.
                                this.HideLoading();
                                if (!loginTokenSource.IsCancellationRequested)
                                    Toast.MakeText(this, loginRst.ErrorMessage, ToastLength.Short).Show();
                            }
                        });
                    }
                    else
                    {
                        // If cancellation was requested, for example by OnDestroy, the failure
                        // returns without a toast and without hiding the loader.
                        if (registerTokenSource.IsCancellationRequested)
                            return;
                        XmRunOnUiThread(() =>
                        {
                            this.HideLoading();
                            Toast.MakeText(this, rst.ErrorMessage, ToastLength.Short).Show();
                        });
                    }
                  }
                  catch (Exception ex)
                  {
                    XmRunOnUiThread(() =>
                    {
                        this.HideLoading();
                        // GetBaseException unwraps the AggregateException thrown by .Result, so
                        // the toast shows the inner error's message.
                        Toast.MakeText(this, ex.GetBaseException().Message, ToastLength.Short).Show();
                    });
                  }
                });
            }
            else
            {
                Toast.MakeText(this, msg, ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure's message is returned: password,
        /// nickname, age, then the one-time photo prompt. Age is the number of days since BirthDay
        /// divided by 365. A birth exactly 36500 days ago gives 100.0 and passes; 36501 days gives
        /// about 100.003 and fails.
        /// </summary>
        private String Valitedate()
        {
            // The password must pass ValidatePw and be 6 to 12 characters inclusive, so 5 or 13
            // characters fail.
            if (!ValidateHelper.ValidatePw((this.registration.PassWord))
                || this.registration.PassWord.Length < 6 || this.registration.PassWord.Length > 12)
            {
                return "密码只能是6-12位英文和数字";
            }
            if (!ValidateHelper.ValidateNickName(this.registration.NickName))
            {
                return "昵称需要有2个以上中|英文字符";
            }
            var years = (DateTime.UtcNow - registration.BirthDay).TotalDays / 365;
            if (years > 100)
            {
                return "老人家，您也会玩小芒吗？";
            }
            if (years < 0)
            {
                return "你还没出生，怎么玩小芒呢？";
            }
            // Returns the photo prompt once and sets isWaringPic, so a second tap without a
            // picture passes validation.
            if (headImgAttri == null && !isWaringPic)
            {
                isWaringPic = true;
                return "放张靓照作头像吧，我们期待ING！";
            }
            return null;
        }

        /// <summary>
        /// 选择日期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void birth_Click(object sender, EventArgs e)
        {

            // Seeds the picker from the current text in year-month-day order. The text this
            // activity writes uses yyyy-M-d, so "1990-1-1" splits into 1990, 1 and 1 and opens the
            // picker at month index 0, day 1.
            string startDate = birth.Text.ToString();
            char[] arr = { '-' };
            string[] sd;

            // Disabled while the dialog is open; OnDateSet or the cancel handler enables it again.
            this.birth.Enabled = false;
            DatePickerDialog dateStart;
            if (startDate != "")
            {
                sd = startDate.Split(arr);
                dateStart = new DatePickerDialog(this, (DatePickerDialog.IOnDateSetListener)this, Convert.ToInt32(sd[0]), Convert.ToInt32(sd[1]) - 1, Convert.ToInt32(sd[2]));
            }
            else
            {
                dateStart = new DatePickerDialog(this, (DatePickerDialog.IOnDateSetListener)this, 1990, 0, 1);
            }
            dateStart.CancelEvent += (a, b) =>
            {
                this.birth.Enabled = true;
            };
            // MaxDate is the current time in milliseconds, so no future birthday can be chosen.
            dateStart.DatePicker.MaxDate = (new Java.Util.Date()).Time;
            dateStart.Show();
        }

        /// <summary>
        /// The picker's months run from 0, so 1 is added here. Writing Text triggers CheckState,
        /// which parses the same value again.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            this.birth.Enabled = true;
            this.registration.BirthDay = new DateTime(year, monthOfYear + 1, dayOfMonth);
            this.birth.Text = this.registration.BirthDay.ToString("yyyy-M-d");
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
        }

        /// <summary>
        /// requestCode 30 means the gallery has returned: the picked file is size-checked and sent
        /// to cropping. requestCode 40 means the crop has returned: a successful crop commits the
        /// pending target as the head image.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == 30)//相册选择图片返回
            {
                
                // A cancelled pick drops any pending crop target.
                if( (int)resultCode != (int)Result.Ok)
                {
                    tempImgAttri = null;
                   return;
                }
                Action run = () =>
                {
                    // Resolves the picked media to a file path by blocking on the async call,
                    // which is why this runs inside Task.Run.
                    var realFile = data.GetMediaFileExtraAsync(this).Result.Path;
                    // InJustDecodeBounds reads only the picture's dimensions, without allocating
                    // its pixels.
                    BitmapFactory.Options Options = new BitmapFactory.Options { InJustDecodeBounds = true };
                    BitmapFactory.DecodeFile(realFile, Options);

                    int photoW = Options.OutWidth;
                    int photoH = Options.OutHeight;
                    // Both sides must be at least 250 px, so a 300x200 picture gets the toast and
                    // no crop starts.
                    if (photoW < 250 || photoH < 250)
                    {
                        this.XmRunOnUiThread(() => Toast.MakeText(this, "图片尺寸太小啦", ToastLength.Short).Show());
                        return;
                    }

                    // A new cache location receives the cropped output; its directory is created
                    // when absent so the crop activity has somewhere to write.
                    tempImgAttri = ComponentManager.MediaResProvider().CreateHeadPic();
                    var parentDir = System.IO.Path.GetDirectoryName(tempImgAttri.LocalCachePath);
                    if (!System.IO.Directory.Exists(parentDir))
                    {
                        System.IO.Directory.CreateDirectory(parentDir);
                    }


                    // Crops the picked file into a 500x500 square at the cache path.
                    CutPhotoBig(Android.Net.Uri.FromFile(new Java.IO.File(realFile)), Android.Net.Uri.FromFile(new Java.IO.File(tempImgAttri.LocalCachePath)), 500);
                };
                await Task.Run(run);
            }
            else if (requestCode == 40)
            {
                if ((int)resultCode == (int)Result.Ok)
                {
                    // The crop wrote to tempImgAttri's LocalCachePath, so that attribute becomes
                    // the head image and is shown.
                    headImgAttri = tempImgAttri;
                    this.ShowHeader();
                }
                else {
                    tempImgAttri = null;
                }
            }
            
        }
        //方法放大图进行切片
        public void CutPhotoBig(Android.Net.Uri sourceUri, Android.Net.Uri outUri, int width)
        {
            // Builds the crop intent with a 1:1 aspect and width x width output, scaled up when
            // smaller. The JPEG is written to outUri instead of being returned in the intent, and
            // the activity starts on the UI thread with request 40 because the caller runs on a
            // worker.
            Intent intent = new Intent("com.android.camera.action.CROP");
            intent.SetDataAndType(sourceUri, "image/*");
            intent.PutExtra("crop", "true");
            intent.PutExtra("aspectX", 1);
            intent.PutExtra("aspectY", 1);
            intent.PutExtra("outputX", width);
            intent.PutExtra("outputY", width);
            intent.PutExtra("scale", true);
            intent.PutExtra("scaleUpIfNeeded", true);
            intent.PutExtra("return-data", false);
            intent.PutExtra("output", (IParcelable)outUri);
            intent.PutExtra("outputFormat", Bitmap.CompressFormat.Jpeg.ToString());
            intent.PutExtra("noFaceDetection", true);
            XmRunOnUiThread(() => this.StartActivityForResult(intent, 40));
        }
        /// <summary>
        /// Replaces the placeholder photo and its prompt text with the cropped picture loaded from
        /// its local cache path.
        /// </summary>
        void ShowHeader()
        {
            if (headImgAttri != null)
            {
                this.photo.Visibility = ViewStates.Gone;
                tvupphoto.Visibility = ViewStates.Gone;
                this.iv_headimg.Visibility = ViewStates.Visible;
                XmImageLoader.XmInstance.DisplayPhotoUp((headImgAttri).LocalCachePath, this.iv_headimg, optionHeader);
            }
        }
        /// <summary>
        /// Queries the media store for the data column of the URI and returns the first row's
        /// value, or null when the query gives no cursor.
        /// </summary>
        private string GetPathToImage(Android.Net.Uri uri)
        {
            string path = null;
            string[] proj = { MediaStore.Images.Media.InterfaceConsts.Data };
            using (var cursor = base.ManagedQuery(uri, proj, null, null, null))
            {
                if (cursor != null)
                {
                    var columnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
                    cursor.MoveToFirst();
                    path = cursor.GetString(columnIndex);
                }
            }
            return path;
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                this.Finish();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Cancelling both sources makes the background flow skip its register-failure path and the
        /// login-failure toast. The GPS provider is then disposed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (registerTokenSource != null && !registerTokenSource.IsCancellationRequested)
            {
                registerTokenSource.Cancel();
            }

            if (loginTokenSource != null && !loginTokenSource.IsCancellationRequested)
            {
                loginTokenSource.Cancel();
            }
            if (gpsProvider != null)
                gpsProvider.Dispose();
            GC.Collect();
        }
    }


}
