/*
 * Lets the user edit their profile: nickname, signature, birth date, home and living province and
 * city, cover image and an eight-slot photo wall, all starting from values passed in the launching
 * intent's extras. GetModifyData builds two models from those extras. oldUserInfo stays as the
 * baseline, and changeUserInfo takes every edit made by the text watchers, the date picker and
 * OnActivityResult. Newly picked images are converted to local JPEG files and tracked as
 * FileAttribute entries, so the working wall can hold local cache paths until submit. On confirm,
 * GetChangeDatas turns the differences into a key/value map; the pending cover and wall files are
 * uploaded in order on a worker thread, and only then is the map sent to the user service.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Obvono.Shared.ComponentInterface;
using Android.Graphics;
using Android.Util;
using Android.Database;
using Java.IO;
using Android.Provider;
using com.solredex.controls;
using System.Threading.Tasks;
using Obvono.AndroidDriver;
using Xamarin.Media;
using Obvono.Shared;
using Obvono.PlatformComponent;
using Obvono.Shared.Business;
using Obvono.Core;
namespace com.solredex
{
    [Activity(Label = "activity_modifyuserinfo", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.MyHoloLight")]
    public class activity_modifyuserinfo : ActivityBaseRegClose, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Request codes for StartActivityForResult; OnActivityResult switches on them to tell
        /// cover picks, wall picks and the two province/city pickers apart.
        /// </summary>
        private const int ChoosePic = 10001;
        private const int ChooseWallPic = 10002;
        private const int ChangeXianJu = 10003;
        private const int ChangeJiaXiang = 10004;
        private ImageButton ibback;
        private Button btnok;
        /// <summary>
        /// The eight wall slots are held in three parallel lists (photoList, photodeletelist,
        /// photolayoutlist), so index i in each refers to the same slot and to ImageWall[i].
        /// </summary>
        private List<ImageView> photoList;
        private List<ImageView> photodeletelist;
        private List<RelativeLayout> photolayoutlist;
        private ImageView addwall;
        private ImageView addwall2;
        private EditText etsinguare;
        private LinearLayout layoutborndate;
        private TextView tvborndate;
        private LinearLayout layoutliveaddress;
        private TextView livecity;
        private TextView liveprovince;
        private LinearLayout layouthome;
        private TextView homcity;
        private TextView homprovince;
        private EditText etnickname;
        /// <summary>
        /// Display density, used to turn dp sizes into pixels for the image options and thumbnail
        /// sizes.
        /// </summary>
        private float scale;
        private int headimgwidth;
        private ImageView ivbg;

        private Com.Nostra13.Universalimageloader.Core.DisplayImageOptions headoption;
        private Com.Nostra13.Universalimageloader.Core.DisplayImageOptions coveroption;
        /// <summary>
        /// Pixel size that wall thumbnails are loaded at in ShowImageWall, derived from 80dp.
        /// </summary>
        private int wallwidth;
        private Com.Nostra13.Universalimageloader.Core.DisplayImageOptions walloption;
        /// <summary>
        /// Baseline built from the intent extras; GetChangeDatas compares changeUserInfo against
        /// it, and it is replaced only after a successful submit.
        /// </summary>
        private ModifyUserInfo oldUserInfo;
        /// <summary>
        /// Working copy that every edit writes to; its ImageWall may mix entries from the extras
        /// with local cache paths of newly picked images.
        /// </summary>
        private ModifyUserInfo changeUserInfo;
        private TextView tvmodifycover;
        /// <summary>
        /// Pending cover: set when a picked cover is being converted, uploaded by btnok_Click
        /// before the change map is sent, and reset to null if conversion fails.
        /// </summary>
        private FileAttribute taskImgAttri;
        /// <summary>
        /// Pending wall images not yet uploaded. Each is matched to its ImageWall entry by
        /// LocalCachePath, which lets ReBuildImageWall swap in the remote URL and lets
        /// ShowImageWall choose the local loader.
        /// </summary>
        private List<FileAttribute> wallImgAttriList;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_modifyuserinfo);
            var metric = new Android.Util.DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(metric);
            scale = metric.Density;
            headimgwidth = DisplayUtil.dip2px(85, scale);
            this.wallwidth = DisplayUtil.dip2px(80, scale);
            int disw = DisplayUtil.dip2px(4, scale);
            // The header option is given half of the 85dp header width in pixels and the wall
            // option a 4dp pixel value, both converted with the density read above.
            headoption = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.timg, headimgwidth/ 2);
            coveroption = XmImageLoader.XmInstance.CreateNearByTaskImage(Resource.Drawable.timg);
            walloption = XmImageLoader.XmInstance.CreateImageWall(Resource.Drawable.timg, disw);
      
            
            // Order matters: views must be found before handlers attach to them, and GetModifyData
            // must create both models before BindDataToUI or any handler reads them.
            InitView();
            RegEvent();
            GetModifyData();
            BindDataToUI();
            
        }

        private void InitView()
        {
            ibback = FindViewById<ImageButton>(Resource.Id.ibback);
            btnok = FindViewById<Button>(Resource.Id.btnok);

            photoList = new List<ImageView>();
            photoList.Add(FindViewById<ImageView>(Resource.Id.iv1));
            photoList.Add(FindViewById<ImageView>(Resource.Id.iv2));
            photoList.Add(FindViewById<ImageView>(Resource.Id.iv3));
            photoList.Add(FindViewById<ImageView>(Resource.Id.iv4));
            photoList.Add(FindViewById<ImageView>(Resource.Id.iv5));
            photoList.Add(FindViewById<ImageView>(Resource.Id.iv6));
            photoList.Add(FindViewById<ImageView>(Resource.Id.iv7));
            photoList.Add(FindViewById<ImageView>(Resource.Id.iv8));
            addwall = FindViewById<ImageView>(Resource.Id.ivaddwall);
            etsinguare = FindViewById<EditText>(Resource.Id.edsingsture);
            layoutborndate = FindViewById<LinearLayout>(Resource.Id.layoutborndate);
            tvborndate = FindViewById<TextView>(Resource.Id.tvborndate);
            layoutliveaddress = FindViewById<LinearLayout>(Resource.Id.layoutliveaddress);
            livecity = FindViewById<TextView>(Resource.Id.livecity);
            liveprovince = FindViewById<TextView>(Resource.Id.liveprovince);
            layouthome = FindViewById<LinearLayout>(Resource.Id.layouthome);
            homcity = FindViewById<TextView>(Resource.Id.homcity);
            ivbg = FindViewById<ImageView>(Resource.Id.ivbg);
            homprovince = FindViewById<TextView>(Resource.Id.homprovince);
            etnickname = FindViewById<EditText>(Resource.Id.edusername);
            addwall2 = FindViewById<ImageView>(Resource.Id.ivaddwall2);
            tvmodifycover = FindViewById<TextView>(Resource.Id.tvmodifycover);
            wallImgAttriList = new List<FileAttribute>();
            // Delete badges and slot containers are added in the same 1..8 order as photoList,
            // which keeps the three lists index-aligned.
            photodeletelist = new List<ImageView>();
            photodeletelist.Add(FindViewById<ImageView>(Resource.Id.ivdelete1));
            photodeletelist.Add(FindViewById<ImageView>(Resource.Id.ivdelete2));
            photodeletelist.Add(FindViewById<ImageView>(Resource.Id.ivdelete3));
            photodeletelist.Add(FindViewById<ImageView>(Resource.Id.ivdelete4));
            photodeletelist.Add(FindViewById<ImageView>(Resource.Id.ivdelete5));
            photodeletelist.Add(FindViewById<ImageView>(Resource.Id.ivdelete6));
            photodeletelist.Add(FindViewById<ImageView>(Resource.Id.ivdelete7));
            photodeletelist.Add(FindViewById<ImageView>(Resource.Id.ivdelete8));
            photolayoutlist = new List<RelativeLayout>();
            photolayoutlist.Add(FindViewById<RelativeLayout>(Resource.Id.layout1));
            photolayoutlist.Add(FindViewById<RelativeLayout>(Resource.Id.layout2));
            photolayoutlist.Add(FindViewById<RelativeLayout>(Resource.Id.layout3));
            photolayoutlist.Add(FindViewById<RelativeLayout>(Resource.Id.layout4));
            photolayoutlist.Add(FindViewById<RelativeLayout>(Resource.Id.layout5));
            photolayoutlist.Add(FindViewById<RelativeLayout>(Resource.Id.layout6));
            photolayoutlist.Add(FindViewById<RelativeLayout>(Resource.Id.layout7));
            photolayoutlist.Add(FindViewById<RelativeLayout>(Resource.Id.layout8));

        }

        private void RegEvent()
        {
            etsinguare.TextChanged += etsinguare_TextChanged;
            etnickname.TextChanged += etnickname_TextChanged;
            layoutborndate.Click += layoutborndate_Click;
            // The back arrow goes through ClosePage, so unsaved changes get the same confirmation
            // as the hardware back key.
            ibback.Click += (a, b) => { ClosePage(); };
            btnok.Click += btnok_Click;
            foreach (var photo in photoList)
            {
                this.RegisterForContextMenu(photo);
            }
            tvmodifycover.Click += tvmodifycover_Click;
            addwall.Click += addwall_Click;
            addwall2.Click += addwall2_Click;
            // A long press on any slot shows the delete badges; a plain click (registered below)
            // opens the full-screen viewer.
            foreach (var photo in photoList)
            {
                photo.LongClick += walld_LongClick;
            }
            // Each badge maps back to its slot through its position in photodeletelist.
            foreach (var photo in photodeletelist)
            {
                photo.Click += walldelete_Click;
            }
            layouthome.Click += layouthome_Click;
            layoutliveaddress.Click += layoutliveaddress_Click;
            foreach (var photo in photoList)
            {
                photo.Click += wallitem_Click;
            }
        }

        /// <summary>
        /// Opens the viewer at the tapped slot, passing the working wall so newly picked local
        /// images appear too; tapping the third image gives index 2.
        /// </summary>
        private void wallitem_Click(object sender, EventArgs e)
        {
            var imagew = sender as ImageView;
            int index = photoList.IndexOf(imagew);
            ImageBrowser(index, this.changeUserInfo.ImageWall);
        }

        /// <summary>
        /// Hands the URL list and starting position to ImagePagerActivity through the image_urls
        /// and image_index extras.
        /// </summary>
        public void ImageBrowser(int position, List<String> urls2)
        {
            Intent intent = new Intent(this, typeof(ImagePagerActivity));
            intent.PutStringArrayListExtra("image_urls", urls2);
            intent.PutExtra("image_index", position);
            StartActivity(intent);
        }

        /// <summary>
        /// Opens the province/city picker prefilled with the current living location; the choice
        /// comes back in OnActivityResult under ChangeXianJu.
        /// </summary>
        void layoutliveaddress_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(activity_select_province));
            intent.PutExtra("province", changeUserInfo.LiveProvince);
            intent.PutExtra("city", changeUserInfo.LiveCity);
            StartActivityForResult(intent, ChangeXianJu);
        }

        /// <summary>
        /// Same picker for the home location, told apart only by the ChangeJiaXiang request code.
        /// </summary>
        void layouthome_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(activity_select_province));
            intent.PutExtra("province", changeUserInfo.HomeProvince);
            intent.PutExtra("city", changeUserInfo.HomeCity);
            StartActivityForResult(intent, ChangeJiaXiang);
        }

        /// <summary>
        /// Removes the image in the tapped badge's slot from the working wall, so the fourth badge
        /// removes ImageWall[3]. If that entry was a new pick, its pending FileAttribute is dropped
        /// as well, so the file is not uploaded and ReBuildImageWall no longer maps it.
        /// </summary>
        private void walldelete_Click(object sender, EventArgs e)
        {
            var iv = sender as ImageView;
            int index = photodeletelist.IndexOf(iv);
            var it = this.changeUserInfo.ImageWall[index];
            this.changeUserInfo.ImageWall.Remove(it);
            var rm = wallImgAttriList.FirstOrDefault(o => o.LocalCachePath == it);
            if (rm != null)
            {
                wallImgAttriList.Remove(rm);
            }
            // The redraw shifts later images up one slot; ShowImageWall reloads each slot whose
            // cached Tag no longer matches its new entry.
            XmRunOnUiThread(() =>
                {
                   
                    ShowImageWall(changeUserInfo.ImageWall);
                });
        }

        /// <summary>
        /// Shows one badge per existing image, so with three images only badges 0 to 2 become
        /// visible and empty slots get none.
        /// </summary>
        private void walld_LongClick(object sender, View.LongClickEventArgs e)
        {
            NotifyInCome(false, true);
            var imgcout = changeUserInfo.ImageWall.Count;
            for (int i = 0; i < imgcout; i++)
            {
                photodeletelist[i].Visibility = ViewStates.Visible;
            }
        }

        private void addwall2_Click(object sender, EventArgs e)
        {
            ChooseWallPics();
        }

        private void addwall_Click(object sender, EventArgs e)
        {
            ChooseWallPics();
        }

        /// <summary>
        /// Used by both add buttons. It stops with a toast once eight pending picks are queued in
        /// wallImgAttriList; otherwise it launches the photo picker, whose result arrives under
        /// ChooseWallPic.
        /// </summary>
        private void ChooseWallPics()
        {
            if (wallImgAttriList.Count == 8)
            {
                Toast.MakeText(this, "小助手友情提示：只能选8张作为形象展示哦==", ToastLength.Short).Show();
                return;
            }
            Obvono.AndroidDriver.ComponentManager.MediaResProvider();
            MediaPicker picker = new MediaPicker(this);
            var photoIntent = picker.GetPickPhotoUI();
            StartActivityForResult(photoIntent, ChooseWallPic);
        }

        /// <summary>
        /// Launches the photo picker for a new cover; the result is handled under ChoosePic.
        /// </summary>
        private void tvmodifycover_Click(object sender, EventArgs e)
        {
            MediaPicker picker = new MediaPicker(this);
            var photoIntent = picker.GetPickPhotoUI();
            StartActivityForResult(photoIntent, ChoosePic);
        }


        /// <summary>
        /// Fills oldUserInfo from the intent extras, then copies each field into a new
        /// changeUserInfo. Both models are filled only when extras exist; otherwise oldUserInfo
        /// stays empty, changeUserInfo is not created, and a log line is written.
        /// </summary>
        private void GetModifyData()
        {
            oldUserInfo = new ModifyUserInfo();
            var b = this.Intent.Extras;
            if (b!=null)
            {
                oldUserInfo.BackGround = b.GetString("coverbg"); ;
                oldUserInfo.HeadImg = b.GetString("headimg");
                oldUserInfo.NickName = b.GetString("nickname");
                // Any value other than the male label, including a missing one, maps to the Famale
                // member.
                if (b.GetString("sex") == "男")
                    oldUserInfo.Sex = Obvono.Enums.ESex.Male;
                else
                    oldUserInfo.Sex = Obvono.Enums.ESex.Famale;
                oldUserInfo.Age = b.GetInt("age");
                oldUserInfo.Verified = b.GetBoolean("verified");
                oldUserInfo.Distance = b.GetString("distance");
                oldUserInfo.LastFreshTime = b.GetString("lastfreshtime");
                oldUserInfo.Signature = b.GetString("signature");
                // The birth date arrives as a string and is parsed by Convert.ToDateTime with the
                // current culture; a missing value gives DateTime.MinValue.
                oldUserInfo.BirthDay = Convert.ToDateTime(b.GetString("borndate"));
                oldUserInfo.LiveProvince = b.GetString("liveprovince");
                oldUserInfo.LiveCity = b.GetString("livecity");
                oldUserInfo.HomeProvince = b.GetString("homeprovince");
                oldUserInfo.HomeCity = b.GetString("homecity");
                var imglistJson =b.GetString("imglist");
                // A missing or empty imglist extra yields an empty wall instead of null, so later
                // Count checks and indexing stay valid.
                if (string.IsNullOrEmpty(imglistJson))
                {
                    this.oldUserInfo.ImageWall = new List<string>();
                }
                else
                {
                this.oldUserInfo.ImageWall= imglistJson.ToObject<List<string>>(true);
                }
                changeUserInfo = new ModifyUserInfo();
                changeUserInfo.Age = oldUserInfo.Age;
                changeUserInfo.BackGround = oldUserInfo.BackGround;
                changeUserInfo.BirthDay = oldUserInfo.BirthDay;
                changeUserInfo.Distance = oldUserInfo.Distance;
                changeUserInfo.HeadImg = oldUserInfo.HeadImg;
                changeUserInfo.HomeCity =oldUserInfo.HomeCity;
                changeUserInfo.HomeProvince = oldUserInfo.HomeProvince;
                // The wall is copied into a new list so adds and removes on changeUserInfo leave
                // the baseline untouched. If the two models shared one list, GetChangeDatas could
                // never see a wall edit.
                if (oldUserInfo.ImageWall != null)
                {
                    List<string> wallnew = new List<string>();
                    wallnew.AddRange(oldUserInfo.ImageWall);
                    changeUserInfo.ImageWall =wallnew;
                }
                else
                {
                    changeUserInfo.ImageWall =new List<string>();
                }
                changeUserInfo.LastFreshTime = oldUserInfo.LastFreshTime;
                changeUserInfo.LiveCity = oldUserInfo.LiveCity;
                changeUserInfo.LiveProvince = oldUserInfo.LiveProvince;
                changeUserInfo.NickName = oldUserInfo.NickName;
                changeUserInfo.Sex = oldUserInfo.Sex;
                changeUserInfo.Signature = oldUserInfo.Signature;
                changeUserInfo.Verified = oldUserInfo.Verified;
                changeUserInfo.ObvoNoId = oldUserInfo.ObvoNoId;

            }
            else {
                Android.Util.Log.Info("没有数据", "============================================");
            }

        }


        /// <summary>
        /// Puts the baseline values into the views. The cover view is hidden when there is no
        /// background URL, and empty location fields get placeholder labels.
        /// </summary>
        private void BindDataToUI()
        {
            if (!string.IsNullOrEmpty(oldUserInfo.BackGround))
            {
                XmImageLoader.XmInstance.DisplayPhoto(oldUserInfo.BackGround, this.ivbg, coveroption);
                ivbg.Visibility = ViewStates.Visible;
            }
            else
            {
                ivbg.Visibility = ViewStates.Gone;
            }
            etnickname.Text = oldUserInfo.NickName;
            etsinguare.Text = oldUserInfo.Signature;
            // Shown as yyyy-M-d (for example 1992-3-7), the format layoutborndate_Click splits on
            // '-' to seed the date picker.
            tvborndate.Text = this.oldUserInfo.BirthDay.ToLocalTime().ToString("yyyy-M-d");
            if (!string.IsNullOrEmpty(oldUserInfo.LiveCity))
            {
                this.livecity.Text = oldUserInfo.LiveCity;
            }
            else
            {
                // The placeholder labels are display text only and are never written back to
                // changeUserInfo.
                this.livecity.Text = "城市";
            }
            if (!string.IsNullOrEmpty(oldUserInfo.LiveProvince))
            {
                this.liveprovince.Text = oldUserInfo.LiveProvince;
            }
            else
            {
                this.liveprovince.Text = "省份";
            }
            if (!string.IsNullOrEmpty(oldUserInfo.HomeCity))
            {
                this.homcity.Text = oldUserInfo.HomeCity;
            }
            else
            {
                this.homcity.Text = "城市";
            }
            if (!string.IsNullOrEmpty(oldUserInfo.HomeProvince))
            {
                this.homprovince.Text = oldUserInfo.HomeProvince;
            }
            else
            {
                this.homprovince.Text = "省份";
            }
            // With a wall list, ShowImageWall handles the slots and both add buttons; the else
            // branch hides every slot and the second add button.
            if (oldUserInfo.ImageWall != null)
            {
                ShowImageWall(oldUserInfo.ImageWall);
            }
            else
            {
                foreach (var photov in photoList)
                {
                    photov.Visibility = ViewStates.Gone;
                }
                foreach (var photov in photolayoutlist)
                {
                    photov.Visibility = ViewStates.Gone;
                }
                addwall2.Visibility = ViewStates.Gone;
            }

        }

        /// <summary>
        /// Lays out the wall for imglist: which add button shows, which slots are visible, and the
        /// image in each visible slot. Fewer than four images shows the first add button, four to
        /// seven shows the second, and eight or more shows neither. For example, five images show
        /// slots 0 to 4 with the second add button and hide slots 5 to 7.
        /// </summary>
        private void ShowImageWall(List<string> imglist)
        {
            int count = imglist.Count;
            addwall.Visibility = ViewStates.Visible;
            if (count >= 4 && count < 8)
            {
                addwall2.Visibility = ViewStates.Visible;
                addwall.Visibility = ViewStates.Gone;
            }
            else if (count < 4)
            {
                addwall2.Visibility = ViewStates.Gone;
                addwall.Visibility = ViewStates.Visible;
            }
            else
            {
                addwall.Visibility = ViewStates.Gone;
                addwall2.Visibility = ViewStates.Gone;
            }


            for (int i = 0; i < this.photoList.Count; i++)
            {
                if (i < count)
                {
                    photoList[i].Visibility = ViewStates.Visible;
                    photolayoutlist[i].Visibility = ViewStates.Visible;
                    // The slot container's Tag caches the path last loaded into that slot, so a
                    // redraw reloads only the slots whose entry changed, such as the slots after a
                    // deleted image.
                    if (photolayoutlist[i].Tag == null)
                    {
                        var img = imglist[i];
                        // Entries belonging to pending picks are local files and go through
                        // DisplayPhotoUp; all others go through DisplayPhoto, bounded to wallwidth
                        // square.
                        if (wallImgAttriList.Any(o => o != null && o.LocalCachePath == img))
                        {
                            XmImageLoader.XmInstance.DisplayPhotoUp(img, photoList[i], walloption); ;
                        }
                        else
                        {
                            XmImageLoader.XmInstance.DisplayPhoto(img, photoList[i], walloption, wallwidth, wallwidth);
                        }
                        photolayoutlist[i].Tag = img;
                    }
                    else
                    {
                        string tagimg = (string)photolayoutlist[i].Tag;
                        if (tagimg != imglist[i])
                        {
                            var img = imglist[i];
                            if (wallImgAttriList.Any(o => o.LocalCachePath == img))
                            {
                                XmImageLoader.XmInstance.DisplayPhotoUp(imglist[i], photoList[i], walloption);
                            }
                            else
                            {
                                XmImageLoader.XmInstance.DisplayPhoto(imglist[i], photoList[i], walloption, wallwidth, wallwidth);
                            }
                            photolayoutlist[i].Tag = imglist[i];
                        }
                    }
                }
                else
                {
                    // Hidden slots keep their Tag, so if the slot reappears with the same path it
                    // is shown without being reloaded.
                    photoList[i].Visibility = ViewStates.Gone;
                    photolayoutlist[i].Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Finishes at once when nothing differs from the baseline. Otherwise it shows a confirm
        /// dialog, and only the yes button finishes, passing false; no just closes the dialog and
        /// keeps editing.
        /// </summary>
        private void ClosePage()
        {
            var change = GetChangeDatas();
            if (change != null)
            {
                var msg = new SystemAlertDialogManager(this);
                msg.ShowRecordingDialog("确定要放弃已做的更改吗?","确定","取消");
                msg.YesClicked+=(a,b)=>{
                    msg.CloseDialog();
                    XmFinish(false, null);                        
                };
                msg.NoClicked+=(a,b)=>{
                    msg.CloseDialog();
                };
            }
            else
            {
                XmFinish(false, null);
            }
        }

        /// <summary>
        /// Limits the nickname to 15 characters. Longer text is cut back, and assigning Text raises
        /// TextChanged again, so the trimmed value is stored on that second pass; 17 characters
        /// become the first 15.
        /// </summary>
        private void etnickname_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (this.etnickname.Text.Length <= 15)
            {
                this.changeUserInfo.NickName = etnickname.Text;
                return;
            }
            this.etnickname.Text = this.etnickname.Text.Remove(15, this.etnickname.Text.Length - 15);
        }

        /// <summary>
        /// Same limit scheme for the signature at 30 characters: 34 characters are trimmed to 30,
        /// and the re-raised event stores them.
        /// </summary>
        private void etsinguare_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (this.etsinguare.Text.Length <= 30)
            {
                this.changeUserInfo.Signature = etsinguare.Text;
                return;
            }
            this.etsinguare.Text = this.etsinguare.Text.Remove(30, this.etsinguare.Text.Length - 30);
        }

        /// <summary>
        /// Builds a map of the fields that differ between baseline and working copy, keyed by field
        /// name, or returns null when none differ. ClosePage and btnok_Click both treat that null
        /// as "no changes".
        /// </summary>
        private Dictionary<string, string> GetChangeDatas()
        {
            Dictionary<string, string> changeInfo = new Dictionary<string, string>();
            if (oldUserInfo.BackGround != changeUserInfo.BackGround)
            {
                changeInfo.Add("BackGround", changeUserInfo.BackGround);
            }
            if (oldUserInfo.HeadImg != changeUserInfo.HeadImg)
            {
                changeInfo.Add("HeadImg", changeUserInfo.HeadImg);
            }
            if (oldUserInfo.HomeCity != changeUserInfo.HomeCity)
            {
                changeInfo.Add("HomeCity", changeUserInfo.HomeCity);
            }
            if (oldUserInfo.HomeProvince != changeUserInfo.HomeProvince)
            {
                changeInfo.Add("HomeProvince", changeUserInfo.HomeProvince);
            }
            if (oldUserInfo.LiveCity != changeUserInfo.LiveCity)
            {
                changeInfo.Add("LiveCity", changeUserInfo.LiveCity);
            }
            if (oldUserInfo.LiveProvince != changeUserInfo.LiveProvince)
            {
                changeInfo.Add("LiveProvince", changeUserInfo.LiveProvince);
            }
            if (oldUserInfo.NickName != changeUserInfo.NickName)
            {
                changeInfo.Add("NickName", changeUserInfo.NickName);
            }
            if (oldUserInfo.Signature != changeUserInfo.Signature)
            {
                changeInfo.Add("Signature", changeUserInfo.Signature);
            }
            // Only the date part is compared, so a time-of-day difference from parsing does not
            // count as a change; the new value is sent through DateTime.ToString in the current
            // culture.
            if (oldUserInfo.BirthDay.Date != changeUserInfo.BirthDay.Date)
            {
                changeInfo.Add("BirthDay", changeUserInfo.BirthDay.ToString());
            }
            // A different count always reports the wall. With equal counts, each position is
            // compared against the rebuilt list: baseline [a, b] and working [a, /cache/x.jpg]
            // rebuild to [a, remote-x], which differ at index 1, so the rebuilt wall is sent as
            // JSON.
            if (oldUserInfo.ImageWall.Count != changeUserInfo.ImageWall.Count)
            {
                changeInfo.Add("ImageWall", this.ReBuildImageWall().ToJson());
            }
            else
            {
                // Equal counts of zero mean both walls are empty, so nothing is added.
                if (changeUserInfo.ImageWall.Count > 0)
                {
                    var newImageWall = this.ReBuildImageWall();
                    for (int i = 0; i < changeUserInfo.ImageWall.Count; i++)
                    {
                        if (oldUserInfo.ImageWall[i] != newImageWall[i])
                        {
                            changeInfo.Add("ImageWall", newImageWall.ToJson());
                            break;
                        }
                    }
                }
            }
            if (changeInfo.Count == 0)
            {
                return null;
            }
            return changeInfo;
        }

        /// <summary>
        /// Produces the wall as it will look after upload. Entries matching a pending pick's
        /// LocalCachePath are replaced by its RemoteRelativeUrl, other entries are kept as they
        /// are, and the order is unchanged.
        /// </summary>
        private List<string> ReBuildImageWall()
        {
            List<string> wall = new List<string>();
            foreach (var item in changeUserInfo.ImageWall)
            {
                var fileP = this.wallImgAttriList.FirstOrDefault(o => o != null && o.LocalCachePath == item);
                if (fileP!=null)
                {
                    wall.Add(fileP.RemoteRelativeUrl);
                }else{
                    wall.Add(item);
                }
            }
            return wall;
        }

        /// <summary>
        /// Closes the keyboard and does nothing further when there are no changes. Otherwise, on a
        /// worker thread, it uploads the pending cover, then each pending wall image, then sends
        /// the change map. A failed upload hides the loading view, shows its error and returns
        /// before the map is sent.
        /// </summary>
        private void btnok_Click(object sender, EventArgs e)
        {
            this.CloseInputMethod(this.etnickname);
            // The map is built before any upload, and it already names the remote URLs; that is
            // why every upload must succeed before the map is submitted.
            var changeInfo = this.GetChangeDatas();
            if (changeInfo == null)
            {
                return;
            }
            Task.Run(() =>
                {
                    if (this.taskImgAttri!=null)
                    {
                        this.XmRunOnUiThread(() => { this.ShowLoading("上传封面..."); });
                        // Blocking waits are used because this code runs on a pool thread started
                        // by Task.Run; all view work goes through XmRunOnUiThread.
                        var upBgRst = ComponentManager.MediaResProvider().PutFile(this.taskImgAttri).GetAwaiter().GetResult();
                        if (!upBgRst.Sucessed)
                        {
                            this.XmRunOnUiThread(() =>
                                {
                                    this.HideLoading();
                                    Toast.MakeText(this, upBgRst.ErrorMessage, ToastLength.Short).Show();
                                });
                            return;
                        }
                    }
                    if (wallImgAttriList.Count > 0)
                    {
                        int totalCount = wallImgAttriList.Count;
                        int nowCount =1;
                        foreach (var item in wallImgAttriList)
                        {
                        // Each wall upload replaces the loading text with a progress message built
                        // from nowCount and totalCount.
                        this.XmRunOnUiThread(() => { this.HideLoading(); this.ShowLoading(string.Format("上传照片...{0}/{1}", nowCount, totalCount)); });
                            var upBgRst = ComponentManager.MediaResProvider().PutFile(item).GetAwaiter().GetResult();
                            if (!upBgRst.Sucessed)
                            {
                                this.XmRunOnUiThread(() =>
                                    {
                                        this.HideLoading();
                                        Toast.MakeText(this, upBgRst.ErrorMessage, ToastLength.Short).Show();
                                    });
                                return;
                            }
                            nowCount++;
                        }
                    }
                    this.XmRunOnUiThread(() =>
                        {
                            this.HideLoading();
                            this.ShowLoading("提交更改...");
                        });
                    var userservice = BusinessManager.UserServiceInstance();
                    {
                        var rst = userservice.ModifyUserInfo(changeInfo).GetAwaiter().GetResult();
                        // On success the working copy becomes the baseline, and a JSON round trip
                        // makes a separate working copy so the two no longer share lists. The page
                        // then finishes, passing true.
                        if (rst)
                        {
                            this.oldUserInfo = this.changeUserInfo;
                            this.changeUserInfo = ObjectExtenssion.ToJson(this.oldUserInfo).ToObject<ModifyUserInfo>(true);
                            this.XmRunOnUiThread(() =>
                                {
                                    this.HideLoading();
                                    Toast.MakeText(this, "资料更新成功", ToastLength.Short).Show();
                                    XmFinish(true, null);
                                });
                        }
                        else
                        {
                            this.XmRunOnUiThread(() =>
                                {
                                    this.HideLoading();
                                    Toast.MakeText(this, "提交失败", ToastLength.Short).Show();
                                });
                        }
                    }
                });
        }

        /// <summary>
        /// Seeds a DatePickerDialog from the displayed date. The text is split on '-', and the
        /// month is lowered by one because the dialog counts months from zero: 1992-3-7 opens at
        /// year 1992, month index 2, day 7.
        /// </summary>
        private void layoutborndate_Click(object sender, EventArgs e)
        {
            string inidate = tvborndate.Text.ToString();
            char sp = '-';
            var indate = inidate.Split(sp);
            // The date label stays disabled while the dialog is open and is re-enabled by the
            // cancel handler or by OnDateSet.
            this.tvborndate.Enabled = false;
            DatePickerDialog dia;
            if (inidate != "")
            {
                dia = new DatePickerDialog(this, this, Convert.ToInt32(indate[0]), Convert.ToInt32(indate[1]) - 1, Convert.ToInt32(indate[2]));
            }
            else
            {
                dia = new DatePickerDialog(this, this, 1990, 1, 1);
            }
            dia.CancelEvent +=(a,b)=>{
                this.tvborndate.Enabled = true;
            };
            var llv = dia.DatePicker;
            // Dates later than the current moment cannot be picked.
            llv.MaxDate = new Java.Util.Date().Time;
            dia.Show();
        }

        /// <summary>
        /// Adds one to the zero-based month to build the DateTime, so index 2 becomes March. The
        /// result is shown in the same yyyy-M-d format so the next dialog can parse it.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            this.tvborndate.Enabled =true;
            this.changeUserInfo.BirthDay = new DateTime(year, monthOfYear + 1, dayOfMonth);
            this.tvborndate.Text = this.changeUserInfo.BirthDay.ToString("yyyy-M-d");
        }

        /// <summary>
        /// The back key is consumed and routed through ClosePage for the unsaved-change prompt;
        /// other keys go to the base class.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Android.Views.Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                ClosePage();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Dispatches each returning activity by request code; a result other than Ok is ignored in
        /// all four cases.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            switch (requestCode)
            {
                case ChoosePic:
                    if (resultCode == Result.Ok)
                    {
                        // Conversion runs off the UI thread. The picked file is written as a JPEG
                        // to a new cache path from CreatePic, and that path's directory is created
                        // first if it is missing.
                        Task.Run(() =>
                            {
                                string maddresspath = data.GetMediaFileExtraAsync(this).GetAwaiter().GetResult().Path;
                                IMediaResProvider mediaProvider = ComponentManager.MediaResProvider();
                                taskImgAttri = mediaProvider.CreatePic();
                                string dictName = System.IO.Path.GetDirectoryName(this.taskImgAttri.LocalCachePath);
                                if (!System.IO.Directory.Exists(dictName))
                                {
                                    System.IO.Directory.CreateDirectory(dictName);
                                }
                                if (XmImageLoader.XmInstance.ImageConvertToJpg(maddresspath, taskImgAttri.LocalCachePath, 960, false))
                                {
                                    // BackGround receives the remote URL before any upload, so
                                    // GetChangeDatas reports the cover as changed and btnok_Click
                                    // then uploads taskImgAttri.
                                    changeUserInfo.BackGround = taskImgAttri.RemoteRelativeUrl;
                                    XmRunOnUiThread(() =>
                                       {
                                           XmImageLoader.XmInstance.DisplayPhotoUp(taskImgAttri.LocalCachePath, ivbg, coveroption);
                                           ivbg.Visibility = ViewStates.Visible;
                                       });
                                }
                                else
                                {
                                    // When conversion fails, BackGround keeps its earlier value
                                    // and the pending cover is cleared, so btnok_Click skips the
                                    // cover upload.
                                    taskImgAttri = null;
                                }
                            });
                    }
                    break;
                case ChooseWallPic:
                    if (resultCode == Result.Ok)
                    {
                        Task.Run(() =>
                          {
                              string maddresspath = data.GetMediaFileExtraAsync(this).GetAwaiter().GetResult().Path;
                              IMediaResProvider mediaProvider = ComponentManager.MediaResProvider();
                              var imgatt = mediaProvider.CreatePic();
                              string dictName = System.IO.Path.GetDirectoryName(imgatt.LocalCachePath);
                              if (!System.IO.Directory.Exists(dictName))
                              {
                                  System.IO.Directory.CreateDirectory(dictName);
                              }
                              if (XmImageLoader.XmInstance.ImageConvertToJpg(maddresspath, imgatt.LocalCachePath, 960, false))
                              {
                                  // The pending pick and its local path are added together, which
                                  // keeps ImageWall and wallImgAttriList linked through
                                  // LocalCachePath.
                                  this.wallImgAttriList.Add(imgatt);
                                  this.changeUserInfo.ImageWall.Add(imgatt.LocalCachePath);
                                  XmRunOnUiThread(() =>
                                     {
                                         // If delete badges are showing, adding an image hides all
                                         // of them before the wall is redrawn.
                                         if (photoList.Count > 0 && photodeletelist[0].Visibility == ViewStates.Visible)
                                         {
                                             foreach (var item in photodeletelist)
                                             {
                                                 item.Visibility = ViewStates.Invisible;
                                             }
                                         }
                                         ShowImageWall(changeUserInfo.ImageWall);
                                     });
                              }
                          });
                    }
                    break;
                case ChangeXianJu:
                    if (resultCode == Result.Ok)
                    {
                        // The picker returns province and city extras; they go into the working
                        // copy and the labels together, so later diffs see the new location.
                        var province = data.GetStringExtra("province");
                        var city = data.GetStringExtra("city");
                        changeUserInfo.LiveProvince = province;
                        changeUserInfo.LiveCity = city;
                        liveprovince.Text = changeUserInfo.LiveProvince;
                        livecity.Text = changeUserInfo.LiveCity;
                    }
                    break;
                case ChangeJiaXiang:
                    if (resultCode == Result.Ok)
                    {
                        // Home location result, handled the same way as the living location above.
                        var province = data.GetStringExtra("province");
                        var city = data.GetStringExtra("city");
                        changeUserInfo.HomeProvince = province;
                        changeUserInfo.HomeCity = city;
                        homprovince.Text = changeUserInfo.HomeProvince;
                        homcity.Text = changeUserInfo.HomeCity;
                    }
                    break;
            }

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Requests a garbage collection after the base cleanup has run.
            GC.Collect();
        }



    }
}
