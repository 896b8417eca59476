/*
 * A personal-center tab that shows the signed-in user's head image, nickname, signature and
 * certification state, and opens the profile, real-name, credit, wallet and settings screens.
 * OnCreateView snapshots the user into _myInfo and binds every view. Later BindSelfData calls, on
 * resume and on returns from requests 70 and 71, read the stored user again. They refresh only the
 * views whose values changed and copy the new values into _myInfo.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using com.solredex.controls;
using Com.Nostra13.Universalimageloader.Core;
using Obvono.Shared;
using Obvono.Shared.Business;

namespace com.solredex
{
    public class personalcenter_fragment : Android.Support.V4.App.Fragment
    {
        View view;
        LinearLayout layouttop;
        ImageView ivhead;
        LinearLayout layoutrealname, layoutstars, layoutset, layoutpocket;

        TextView tvnickname, tvQianming, tvbalance, tvcertify;

        /// <summary>
        /// The screen density, and the head image size derived from it, both set in OnCreateView.
        /// </summary>
        float scale;
        int headimgwidth;

        DisplayImageOptions option;
        LoginUser _myInfo;

        /// <summary>
        /// Set in OnDestroy; once true, XmRunOnUiThread stops posting actions.
        /// </summary>
        bool _isDestroyed;


        public personalcenter_fragment()
        {
        }

        /// <summary>
        /// The JNI-handle constructor lets the runtime wrap an existing Java fragment instance.
        /// </summary>
        public personalcenter_fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.fragment_personalcenter, container, false);
            DisplayMetrics dm = new DisplayMetrics();
            Activity.WindowManager.DefaultDisplay.GetMetrics(dm);
            scale = dm.Density;           
            // headimgwidth comes from 104 and the density through DisplayUtil.dip2px and is used
            // for both sides of the head image; the loader option receives half of it.
            headimgwidth = DisplayUtil.dip2px(104, scale);
            option = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.photo, headimgwidth / 2);


            InitView();
            RegEvents();
            // The snapshot that later calls compare against; it is updated in place whenever a
            // field changes.
            _myInfo = AppConfigConsts.GetMyInfo();
            this.BindSelfData(true);
            return view;
        }
        void InitView()
        {
            layouttop = view.FindViewById<LinearLayout>(Resource.Id.layouttop);
            ivhead = view.FindViewById<ImageView>(Resource.Id.ivhead);
            layoutrealname = view.FindViewById<LinearLayout>(Resource.Id.layoutrealname);
            layoutstars = view.FindViewById<LinearLayout>(Resource.Id.layoutstars);
            layoutset = view.FindViewById<LinearLayout>(Resource.Id.layoutset);
            layoutpocket = view.FindViewById<LinearLayout>(Resource.Id.layoutpocket);
            tvnickname = view.FindViewById<TextView>(Resource.Id.tvnickname);
            tvcertify = view.FindViewById<TextView>(Resource.Id.tvcertify);
            tvQianming = view.FindViewById<TextView>(Resource.Id.tvQianming);
        }

        void RegEvents()
        {
            layouttop.Click += layouttop_Click;
            layoutset.Click += layoutset_Click;
            layoutpocket.Click += layoutpocket_Click;
            layoutstars.Click += layoutstars_Click;
            layoutrealname.Click += layoutrealname_Click;
        }

        private void layoutrealname_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Activity, typeof(verified_realname));
            // Request 71 triggers a refresh in OnActivityResult.
            StartActivityForResult(intent, 71);
        }

        private void layoutstars_Click(object sender, EventArgs e)
        {
            this.Activity.StartActivity(typeof(personalcredit));
        }

        private void layoutpocket_Click(object sender, EventArgs e)
        {
            this.Activity.StartActivity(typeof(mywallet));
        }

        private void layoutset_Click(object sender, EventArgs e)
        {
            this.Activity.StartActivity(typeof(activity_set));
        }

        private void layouttop_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Activity, typeof(activity_profile));
            // Request 70 triggers a refresh in OnActivityResult.
            StartActivityForResult(intent, 70);
        }

        /// <summary>
        /// Both request codes refresh from the stored user whatever resultCode is.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                case 70:
                    //修改头像，昵称，签名返回
                    this.BindSelfData();
                    break;
                case 71:
                    //申请实名返回
                    this.BindSelfData();
                    break;
            }
        }


        /// <summary>
        /// With bindAll, curUser is _myInfo itself, so the comparisons are skipped and every view
        /// is set. Otherwise the fresh user is compared field by field; for example, a changed
        /// NickName alone updates only tvnickname.
        /// </summary>
        void BindSelfData(bool bindAll = false)
        {
            LoginUser curUser = null;
            if (bindAll)
            {
                curUser = _myInfo;
            }
            else
            {
                curUser = AppConfigConsts.GetMyInfo();
            }
            if (bindAll || curUser.HeadImg != _myInfo.HeadImg)
            {
                _myInfo.HeadImg = curUser.HeadImg;
                XmImageLoader.XmInstance.DisplayHeader(_myInfo.HeadImg, ivhead, option, headimgwidth, headimgwidth);
            }
            if (bindAll || curUser.NickName != _myInfo.NickName)
            {
                _myInfo.NickName = curUser.NickName;
                this.tvnickname.Text = curUser.NickName;
            }
            // The three certification fields are compared together because each affects the label.
            // Priority is certified, then under review, then failed (a non-empty error message),
            // and otherwise not certified.
            if (bindAll || curUser.Certificate != _myInfo.Certificate || curUser.IsCertificating != _myInfo.IsCertificating||curUser.CertifiErrorMsg!=_myInfo.CertifiErrorMsg)
            {
                _myInfo.Certificate = curUser.Certificate;
                _myInfo.IsCertificating = curUser.IsCertificating;
                _myInfo.CertifiErrorMsg = curUser.CertifiErrorMsg;
                if (_myInfo.Certificate)
                {
                    this.tvcertify.Text = "已认证";
                    this.tvcertify.SetTextColor(Resources.GetColor(Resource.Color.yellow));
                }
                else if (_myInfo.IsCertificating)
                {
                    this.tvcertify.Text = "审核中";
                    this.tvcertify.SetTextColor(Resources.GetColor(Resource.Color.DarkGray));
                    
                }
                else
                {
                    if (!string.IsNullOrEmpty(_myInfo.CertifiErrorMsg))
                    {
                        this.tvcertify.Text = "审核失败，请重新提交";
                    }
                    else
                    {
                        this.tvcertify.Text = "未认证";
                    }
                    this.tvcertify.SetTextColor(Resources.GetColor(Resource.Color.DarkGray));
                }

            }
            if (bindAll || curUser.Signature != _myInfo.Signature)
            {
                _myInfo.Signature = curUser.Signature;
                this.tvQianming.Text = _myInfo.Signature;
            }
            
        }
        /// <summary>
        /// Refreshes before base.OnResume; the first resume follows OnCreateView, so it compares
        /// against the fresh snapshot.
        /// </summary>
        public override void OnResume()
        {
            BindSelfData();
            base.OnResume();
        }

        /// <summary>
        /// Skips posting once the fragment is destroyed, which avoids touching Activity after
        /// teardown.
        /// </summary>
        private void XmRunOnUiThread(Action action)
        {
            if (!_isDestroyed)
                Activity.RunOnUiThread(action);
        }

        public override void OnDestroy()
        {
            _isDestroyed = true;
            base.OnDestroy();
        }
    }
}
