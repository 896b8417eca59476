/*
 * Shows another member's profile: OnCreate turns dp sizes into pixels, builds the image-loader
 * options, finds the views and attaches click handlers, then GetBaseData reads the "obvonoid"
 * extra, binds a cached or intent-built LPeoDetail, and LoadDetailFromRemote rebinds the page with
 * server data. RebindData is the one path that copies fields from a new LPeoDetail into the
 * peodetail field and updates the matching views, and the follow and unfollow handlers send their
 * service results back through it. Service calls run inside Task.Run and block on
 * GetAwaiter().GetResult(), and every view change made from that work is posted back through
 * XmRunOnUiThread. A PopupWindow built on first use offers follow or unfollow, blacklist, report
 * and cancel, and OnDestroy dismisses and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Content.PM;
using Android.Text;
using Obvono.Shared;
using Obvono.AndroidDriver;
using Obvono.Shared.Business;
using Obvono.Core;
using Obvono.Enums;
using com.solredex.androidservice;
using Com.Nostra13.Universalimageloader.Core;
using System.Threading.Tasks;
using com.solredex.controls;
using Android.Graphics.Drawables;

namespace com.solredex
{
    /// <summary>
    /// 此类是用于查看他人的页面。
    /// </summary>
    [Activity(Label = "look_other_info", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class look_other_info : ActivityBaseRegClose
    {
        /// <summary>
        /// 返回按钮
        /// </summary>
        ImageButton ib_back;
        /// <summary>
        /// 顶部用户名
        /// </summary>
        TextView tvname;
        ImageButton more;//更多
        ImageView ivhead;//头像
        TextView tvnickname;//呢称                                          
        ImageView ivsex;//性别图标
        TextView tvage;//年龄
        LinearLayout verifiedname;//实名认证
        TextView tvdistance;//距离
        TextView tvtime;//时间
        LinearLayout layoutpayattention;//+关注
        TextView tvpayattention;//字体加关注
        ImageView ivpayattention;//图片关注
        TextView tvfansnum;//粉丝数量
        ScrollView scrollView;//滑动区域
        ImageView wall1;//墙1
        ImageView wall2;//墙2
        ImageView wall3;//墙3
        ImageView wall4;//墙4
        ImageView wall5;//墙5
        ImageView wall6;//墙6
        ImageView wall7;//墙7
        ImageView wall8;//墙8
        /// <summary>
        /// 动态布局
        /// </summary>
        LinearLayout layoutdynamic;
        /// <summary>
        /// 说说签名布局
        /// </summary>
        LinearLayout layoutsignature;
        /// <summary>
        /// 五星布局
        /// </summary>
        LinearLayout layoutstars;
        /// <summary>
        /// 关注信息布局
        /// </summary>
        LinearLayout layoutrelationship;
        /// <summary>
        /// 注册时间的布局
        /// </summary>
        LinearLayout layoutregistertime;
        /// <summary>
        /// 接案位置的布局
        /// </summary>
        LinearLayout layoutliveaddress;
        /// <summary>
        /// 家乡布局
        /// </summary>
        LinearLayout layouthomeaddress;
        /// <summary>
        /// 粉丝布局
        /// </summary>
        LinearLayout layoutfans;
        /// <summary>
        /// 小芒id布局
        /// </summary>
        LinearLayout layoutobvonoid;
        /// <summary>
        /// 布局头像
        /// </summary>
        LinearLayout layouthead;
        TextView linedynamic;//动态线
        /// <summary>
        /// 标签的分割线
        /// </summary>
        TextView linesignature;
        /// <summary>
        /// 五星的分割线
        /// </summary>
        TextView linestarts;
        /// <summary>
        /// 注册时间的分割线
        /// </summary>
        TextView lineregistertime;
        /// <summary>
        /// 接案分割线
        /// </summary>
        TextView lineliveaddress;
        /// <summary>
        /// 家乡的分割线
        /// </summary>
        TextView linehomeaddress;
        TextView tvlatestdynamic;//动态内容
        TextView tvdynamicnum;//动态数量
        TextView tvsignature;//说个性签名
        ImageView moreicon;//更多图标
        ImageView credit;//星数量
        /// <summary>
        /// 会员关系
        /// </summary>
        TextView tvrelationship;
        /// <summary>
        /// 小芒Id
        /// </summary>
        TextView tvobvonoid;

        /// <summary>
        /// 接案时间
        /// </summary>
        TextView tvregistertime;
        TextView tvliveprovince;//接案省
        TextView tvlivecity;//接案市
        TextView tvhomeprovince;//家乡省
        TextView tvhomoecity;//家乡市
        LinearLayout layoutimgwall;//图片墙布局
        /// <summary>
        /// Shared state of the member being shown: set in GetBaseData, changed field by field in
        /// RebindData, and read by every click handler for ObvoNoId, NickName, HeadImg and
        /// RelationShip.
        /// </summary>
        LPeoDetail peodetail;//用户详情
        /// <summary>
        /// 性别的背景色
        /// </summary>
        LinearLayout layoutsex;
        /// <summary>
        /// 屏幕的缩放比
        /// </summary>
        float scale;
        /// <summary>
        /// Set in OnCreate from 104 dp and used as both width and height when the head image is
        /// displayed; half of it, by integer division, goes into headoption.
        /// </summary>
        int headimgwidth;//头像的宽度
        /// <summary>
        /// 背景图片
        /// </summary>
        ImageView ivbg;
        /// <summary>
        /// 头像设置
        /// </summary>
        DisplayImageOptions headoption;
        /// <summary>
        /// 背景图的设置
        /// </summary>
        DisplayImageOptions coveroption;
        /// <summary>
        /// 图片墙的宽度
        /// </summary>
        int wallwidth;//图片墙的宽度
        /// <summary>
        /// 图片墙设置
        /// </summary>
        DisplayImageOptions walloption;
        /// <summary>
        /// Set to peodetail.ImageWall whenever RebindData binds a non-empty wall; wallitem_Click
        /// passes it to ImageBrowser, which returns at once while it is still null.
        /// </summary>
        List<string> arrylist;//图片墙集合
        /// <summary>
        /// Read from the "obvonoid" extra in GetBaseData; Bundle.GetLong returns 0 when the key is
        /// absent, and that value is then used for both the cache lookup and the remote load.
        /// </summary>
        long userid;//跳转过来的参数
        /// <summary>
        /// The seven detail rows that share layoutinfo_Click; layoutstars and layoutdynamic are not
        /// in it because they have their own handlers.
        /// </summary>
        List<LinearLayout> layoutlist;//用于点击相应布局的集合
        /// <summary>
        /// Fixed order wall1 to wall8: the same index picks the image in WallShow and the start
        /// position passed to ImageBrowser, so at most eight wall images can show.
        /// </summary>
        List<ImageView> walllist;//点击图片墙用的集合
        /// <summary>
        /// Stays null until the first more_Click builds it; after that the same window is shown
        /// again, and payattention and layoutbottom point into its content view.
        /// </summary>
        PopupWindow popabr;//弹出层
        LinearLayout layoutbottom;//底部布局
        /// <summary>
        /// Its label is set when the popup is built and flipped by payattention_Click after a
        /// successful follow or unfollow, because the popup is never rebuilt.
        /// </summary>
        Button payattention;//关注 或者 取消关注
        LinearLayout layoutsayhi;//打招呼的布局

        /// <summary>
        /// Parameterless constructor that Android uses when it starts the activity.
        /// </summary>
        public look_other_info()
        {
        }

        /// <summary>
        /// Xamarin.Android calls this constructor when it wraps an existing Java instance; the
        /// handle and ownership go straight to the base class.
        /// </summary>
        public look_other_info(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region 第一部分加载数据
        /// <summary>
        /// The order of steps here matters: InitView must fill the view fields before RegEvent
        /// attaches handlers to them and before GetBaseData binds data into them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_lookotherinfo);

            //获取屏幕的缩放比
            Android.Util.DisplayMetrics metrics = new Android.Util.DisplayMetrics();
            // GetMetrics fills metrics for the default display; Density is the dp-to-pixel factor
            // that DisplayUtil.dip2px receives as scale in the three sizes below.
            WindowManager.DefaultDisplay.GetMetrics(metrics);
            scale = metrics.Density;

            headimgwidth = DisplayUtil.dip2px(104, scale);
            wallwidth = DisplayUtil.dip2px(80, scale);
            // Used only as the spacing argument for the image-wall option; it is not stored in a
            // field.
            int space = DisplayUtil.dip2px(4, scale);

            // Each option pairs a placeholder drawable with a size setting; the head option gets
            // half of the head width, and the cover option takes only a placeholder.
            headoption = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.xm_holder_header, headimgwidth / 2);
            coveroption = XmImageLoader.XmInstance.CreateNearByTaskImage(Resource.Drawable.xm_holder);
            walloption = XmImageLoader.XmInstance.CreateImageWall(Resource.Drawable.xm_holder, space); ;
            //初始化控件
            InitView();
            //注册事件
            RegEvent();

            // GetBaseData is async void, so OnCreate returns before the cache lookup and the
            // remote load finish, and the views keep their layout defaults until the first bind.
            GetBaseData();
            // Turns off the over-scroll glow and bounce at the ends of the scroll area.
            scrollView.OverScrollMode = OverScrollMode.Never;
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitView()
        {

            // Every field that RebindData and the handlers use is looked up here; a lookup whose
            // id is missing from the layout leaves its field null.
            ib_back = FindViewById<ImageButton>(Resource.Id.ib_minedt_back);
            tvname = FindViewById<TextView>(Resource.Id.tvname);
            more = FindViewById<ImageButton>(Resource.Id.btnmore);
            ivhead = FindViewById<ImageView>(Resource.Id.ivnickname);
            tvnickname = FindViewById<TextView>(Resource.Id.tvnickname);
            ivsex = FindViewById<ImageView>(Resource.Id.ivsex);
            tvage = FindViewById<TextView>(Resource.Id.tvage);
            verifiedname = FindViewById<LinearLayout>(Resource.Id.verifiedname);
            tvdistance = FindViewById<TextView>(Resource.Id.tvdistance);
            tvtime = FindViewById<TextView>(Resource.Id.tvtime);
            layoutpayattention = FindViewById<LinearLayout>(Resource.Id.layoutpayattention);
            tvpayattention = FindViewById<TextView>(Resource.Id.tvpayattention);
            ivpayattention = FindViewById<ImageView>(Resource.Id.ivpayattention);
            tvfansnum = FindViewById<TextView>(Resource.Id.tvfansnum);
            layoutdynamic = FindViewById<LinearLayout>(Resource.Id.layoutdynamic);
            tvlatestdynamic = FindViewById<TextView>(Resource.Id.tvlatestdynamic);
            tvdynamicnum = FindViewById<TextView>(Resource.Id.tvdynamicnum);
            tvsignature = FindViewById<TextView>(Resource.Id.tvsignature);
            credit = FindViewById<ImageView>(Resource.Id.ivcredit);
            tvrelationship = FindViewById<TextView>(Resource.Id.tvrelationship);
            tvobvonoid = FindViewById<TextView>(Resource.Id.tvobvonoid);
            tvregistertime = FindViewById<TextView>(Resource.Id.tvregistertime);
            tvliveprovince = FindViewById<TextView>(Resource.Id.tvliveprovince);
            tvlivecity = FindViewById<TextView>(Resource.Id.tvlivecity);
            tvhomeprovince = FindViewById<TextView>(Resource.Id.tvhomeprovince);
            tvhomoecity = FindViewById<TextView>(Resource.Id.tvhomecity);
            scrollView = FindViewById<ScrollView>(Resource.Id.scrollView);
            wall1 = FindViewById<ImageView>(Resource.Id.wall1);
            wall2 = FindViewById<ImageView>(Resource.Id.wall2);
            wall3 = FindViewById<ImageView>(Resource.Id.wall3);
            wall4 = FindViewById<ImageView>(Resource.Id.wall4);
            wall5 = FindViewById<ImageView>(Resource.Id.wall5);
            wall6 = FindViewById<ImageView>(Resource.Id.wall6);
            wall7 = FindViewById<ImageView>(Resource.Id.wall7);
            wall8 = FindViewById<ImageView>(Resource.Id.wall8);
            // Built right after the eight lookups so that the list order matches the image order
            // that WallShow uses.
            walllist = new List<ImageView>() { wall1, wall2, wall3, wall4, wall5, wall6, wall7, wall8 };
            moreicon = FindViewById<ImageView>(Resource.Id.moreicon);
            layoutsignature = FindViewById<LinearLayout>(Resource.Id.layoutsignature);
            layoutstars = FindViewById<LinearLayout>(Resource.Id.layoutstars);
            layoutrelationship = FindViewById<LinearLayout>(Resource.Id.layoutrelationship);
            layoutregistertime = FindViewById<LinearLayout>(Resource.Id.layoutregistertime);
            layoutliveaddress = FindViewById<LinearLayout>(Resource.Id.layoutliveaddress);
            layouthomeaddress = FindViewById<LinearLayout>(Resource.Id.layouthomeaddress);
            layoutfans = FindViewById<LinearLayout>(Resource.Id.layoutfans);
            linedynamic = FindViewById<TextView>(Resource.Id.linedynamic);
            linestarts = FindViewById<TextView>(Resource.Id.linestart);
            layoutobvonoid = FindViewById<LinearLayout>(Resource.Id.layoutobvonoid);
            layouthead = FindViewById<LinearLayout>(Resource.Id.layouthead);
            lineregistertime = FindViewById<TextView>(Resource.Id.lineregistertime);
            lineliveaddress = FindViewById<TextView>(Resource.Id.lineliveaddress);
            linehomeaddress = FindViewById<TextView>(Resource.Id.linehomeaddress);
            linesignature = FindViewById<TextView>(Resource.Id.linesignature);
            layoutimgwall = FindViewById<LinearLayout>(Resource.Id.layoutimagewall);
            more = FindViewById<ImageButton>(Resource.Id.btnmore);
            layoutsex = FindViewById<LinearLayout>(Resource.Id.layoutsex);
            ivbg = FindViewById<ImageView>(Resource.Id.iv_bg);
            // All seven rows must already be found at this point, because RegEvent loops over this
            // list to attach layoutinfo_Click.
            layoutlist = new List<LinearLayout>() { layoutsignature, layoutfans, layoutrelationship, layoutobvonoid, layoutregistertime, layoutliveaddress, layouthomeaddress };
            layoutsayhi = FindViewById<LinearLayout>(Resource.Id.layoutsayhi);
        }

        /// <summary>
        /// Stays DateTime.MinValue until the first say-hi, which lets layoutsayhi_Click tell a
        /// first click from a repeated one.
        /// </summary>
        DateTime lastSayHiTime;//上次打招呼的时间

        /// <summary>
        /// 注册事件
        /// </summary>
        private void RegEvent()
        {

            // Each handler here reads peodetail when it runs, not when it is attached, so clicks
            // made before the first bind find that field still unset.
            more.Click += more_Click;
            layoutpayattention.Click += layoutpayattention_Click;//关注
            layoutdynamic.Click += layoutdynamic_Click;//动态布局的点击事件
            ib_back.Click += ib_back_Click;//返回
            layoutstars.Click += layoutstars_Click;//星的布局
            // One shared handler serves all the detail rows in layoutlist.
            foreach (LinearLayout item in layoutlist)
            {
                item.Click += layoutinfo_Click;//详情布局点击事件
            }
            ivhead.Click += ivhead_Click;//头像的点击事件
            layouthead.Click += layouthead_Click;

            // Every wall image gets the same handler, and the handler finds which image was tapped
            // from its position in walllist.
            foreach (ImageView item in walllist)
            {
                item.Click += wallitem_Click;
            }

            layoutsayhi.Click += layoutsayhi_Click;
        }
        #endregion


        #region 第二部分事件

        /// <summary>
        /// 打招呼的点击事件
        /// </summary>
        private async void layoutsayhi_Click(object sender, EventArgs e)
        {
            //如果超过2秒后才可以继续点击
            bool success = true;
            //只有存在过点击
            if (lastSayHiTime != DateTime.MinValue)
            {
                // The throttle counts from the last accepted click: a click at 10.0 s sets the
                // time, a click at 11.5 s returns here because 1.5 is not above 2, and a click at
                // 12.5 s goes through.
                if ((DateTime.UtcNow - lastSayHiTime).TotalSeconds > 2)
                {
                    success = true;
                }
                else
                {
                    //发生在2秒内的 事件终止
                    return;
                }
            }

            // The time is stored before the request starts, so the two-second window runs from the
            // click and not from the moment the server answers.
            lastSayHiTime = DateTime.UtcNow;


            // This Task.Run is not awaited, so the handler returns at once and the result is
            // handled entirely on the worker thread.
            Task.Run(() =>
            {
                var svc = BusinessManager.UserServiceInstance();
                // Blocks the worker thread until SayHi finishes; rst.Successed picks which toast
                // is shown below.
                var rst = svc.SayHi(peodetail.ObvoNoId).GetAwaiter().GetResult();
                NotifyInCome(false, true);
                if (rst.Successed)
                {

                    XmRunOnUiThread(() =>
                    {
                        // Html.FromHtml renders the font tag, so the member's nickname shows in
                        // that color inside the toast text.
                        ISpanned span = Html.FromHtml(string.Format("已向<font color=\"#24c176\">{0}</font>打招呼", peodetail.NickName));
                        Toast.MakeText(this, span, ToastLength.Short).Show();
                    });
                }
                else
                {
                    //显示错误消息
                    XmRunOnUiThread(() =>
                    {
                        // Shows the server's ErrorMessage as HTML when there is one, and a fixed
                        // retry message when it is null or empty.
                        if (!string.IsNullOrEmpty(rst.ErrorMessage))
                        {
                            Toast.MakeText(this, Html.FromHtml(rst.ErrorMessage), ToastLength.Short).Show();
                        }
                        else
                        {
                            Toast.MakeText(this, "稍候重试", ToastLength.Short).Show();
                        }
                    });
                }
            });

        }


        private void wallitem_Click(object sender, EventArgs e)
        {
            // IndexOf returns -1 for a view not in walllist; for wall1 to wall8 it gives 0 to 7,
            // the same index WallShow used to load that image.
            ImageView imv = sender as ImageView;
            int index = walllist.IndexOf(imv);
            ImageBrowser(index, arrylist);
        }

        private void layouthead_Click(object sender, EventArgs e)
        {
            // The head image is shown as a one-item gallery starting at index 0; ImageBrowser does
            // nothing if HeadImg is null or empty.
            List<string> heado = new List<string>();
            heado.Add(peodetail.HeadImg);
            ImageBrowser(0, heado);
        }
        private void ivhead_Click(object sender, EventArgs e)
        {
            // Does the same as layouthead_Click, so a tap on the head image or on the row around
            // it opens the same single-image gallery.
            List<string> heado = new List<string>();
            heado.Add(peodetail.HeadImg);
            ImageBrowser(0, heado);
        }

        /// <summary>
        /// 详情布局的点击事件
        /// </summary>
        private void layoutinfo_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// 星级布局点击事件
        /// </summary>
        private void layoutstars_Click(object sender, EventArgs e)
        {
            //跳转到这个星级的详情
            this.StartActivity(typeof(activity_lookothercredit));
        }



        /// <summary>
        /// 关闭当前页面
        /// </summary>
        private void ib_back_Click(object sender, EventArgs e)
        {
            // Closes this activity and returns to the previous screen.
            Finish();
        }

        /// <summary>
        /// 跳转到动态的详情页面
        /// </summary>
        private void layoutdynamic_Click(object sender, EventArgs e)
        {
            // The target page gets the member's id and nickname from extras under "obvonoid" and
            // "nickname".
            Intent intent = new Intent(this, typeof(activity_usertask));
            Bundle bundle = new Bundle();
            bundle.PutLong("obvonoid", peodetail.ObvoNoId);
            bundle.PutString("nickname", peodetail.NickName);
            intent.PutExtras(bundle);
            this.StartActivity(intent);
        }


        /// <summary>
        /// 权限关注方法
        /// </summary>
        private async void layoutpayattention_Click(object sender, EventArgs e)
        {
            // The loading indicator is shown before the background work and hidden inside each
            // result branch's UI callback, so every path below calls HideLoading.
            ShowLoading("提交请求中...", true);

            await Task.Run(() =>
            {
                var svc = BusinessManager.UserServiceInstance();
                // Friend and Attention both mean this user already follows the member, so the
                // click unfollows; any other relationship, such as BeAttention or a stranger,
                // follows.
                if (peodetail.RelationShip == ERelationShip.Friend || peodetail.RelationShip == ERelationShip.Attention)
                {
                    //取消关注
                    var result = svc.CancelAttentionU(peodetail.ObvoNoId).GetAwaiter().GetResult();
                    //处理返回结果
                    if (result.Successed)
                    {
                        XmRunOnUiThread(() =>
                        {
                            HideLoading();
                            // Rebinding with the server's returned detail updates RelationShip, so
                            // the next click goes the other way; the toast reads NickName after
                            // this rebind.
                            RebindData(result.ResultPeoDetail);
                            ISpanned span = Html.FromHtml(string.Format("你已取消关注<font color=\"#24c176\">{0}</font>", peodetail.NickName));
                            Toast.MakeText(this,
span
, ToastLength.Short).Show();
                        });


                    }
                    else
                    {
                        XmRunOnUiThread(() =>
                        {
                            HideLoading();
                            // The server's ErrorMessage is added to the failure text as is, even
                            // when it is empty.
                            Toast.MakeText(this, "取消关注失败:" + result.ErrorMessage, ToastLength.Short).Show();
                        });
                    }
                }
                else//要加关注
                {
                    //关注
                    var result = svc.AttentionForU(peodetail.ObvoNoId).GetAwaiter().GetResult();
                    if (result.Successed)
                    {

                        XmRunOnUiThread(() =>
                        {
                            HideLoading();
                            //把新的数据传给rb重新绑定一下
                            RebindData(result.ResultPeoDetail);
                            ISpanned span = Html.FromHtml(string.Format("你已关注<font color=\"#24c176\">{0}</font>", peodetail.NickName));
                            Toast.MakeText(this,
                                span
                                , ToastLength.Short).Show();
                        });

                    }
                    else
                    {

                        XmRunOnUiThread(() =>
                        {
                            HideLoading();
                            // The failure toast shows the server's ErrorMessage after the fixed
                            // prefix.
                            Toast.MakeText(this, "关注失败:" + result.ErrorMessage, ToastLength.Short).Show();
                        });

                    }
                }
            });
        }

        /// <summary>
        /// 更多信息点击事件
        /// </summary>
        private void more_Click(object sender, EventArgs e)
        {

            // The popup and its handlers are built only once; later calls skip this block and only
            // show it again, so the labels set below are not recomputed from peodetail.
            if (popabr == null)
            {

                popabr = new PopupWindow(this);

                // The popup reuses a photo-select dialog layout, and its buttons are relabelled
                // below for the actions on this page.
                var mView = LayoutInflater.Inflate(Resource.Layout.dialog_photo_select, null);
                layoutbottom = mView.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                popabr.SetWindowLayoutMode(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // A non-null background lets PopupWindow close on outside touches and on the back
                // key on older Android versions; together with Focusable and OutsideTouchable,
                // tapping outside dismisses it.
                popabr.SetBackgroundDrawable(new BitmapDrawable());
                popabr.Focusable=true;
                popabr.OutsideTouchable = true;
                popabr.ContentView = mView;

                // 底部栏动画
                layoutbottom.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.activity_translate_in));

                // The full-size parent view of the dialog closes the popup through parent_Click
                // when the area around the bottom bar is tapped.
                var parentlayoutbottom=mView.FindViewById<RelativeLayout>(Resource.Id.dialog_photo_select_view);
                // The camera, photo-library and other buttons of the dialog layout become follow
                // toggle, report and blacklist, and cancel keeps its role.
                payattention = mView.FindViewById<Button>(Resource.Id.btncamera);
                var black = mView.FindViewById<Button>(Resource.Id.btngenbian);
                var cancle = mView.FindViewById<Button>(Resource.Id.btnCancle);
                var reprot = mView.FindViewById<Button>(Resource.Id.btnphotoall);

                // Uses the same rule as the follow handlers: Friend or Attention means the button
                // offers to unfollow.
                if (peodetail.RelationShip == ERelationShip.Friend || peodetail.RelationShip == ERelationShip.Attention)
                {
                    payattention.Text = "取消关注";
                }
                else
                {
                    payattention.Text = "关注";
                }

                reprot.Text = "举报";
                black.Text = "加入黑名单";
                parentlayoutbottom.Click += parent_Click;
                payattention.Click += payattention_Click;
                reprot.Click += reprot_Click;
                black.Click += black_Click;
                cancle.Click += cancel_Click;

            }

            // A fresh copy of the activity layout is inflated as the parent view; Bottom gravity
            // with zero offsets puts the popup along the bottom edge.
            View lookotherinfo_view = LayoutInflater.Inflate(Resource.Layout.activity_lookotherinfo, null);
            //在底部位置
            popabr.ShowAtLocation(lookotherinfo_view, GravityFlags.Bottom, 0, 0);
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void cancel_Click(object sender, EventArgs e)
        {
            // Only closes the popup; the popup object is kept for the next more_Click.
            popabr.Dismiss();
        }
        /// <summary>
        /// 没有底部的背景
        /// </summary>
        private void parent_Click(object sender, EventArgs e)
        {
            // Clears the slide-in animation on the bottom bar before closing, unlike cancel_Click.
            layoutbottom.ClearAnimation();
            popabr.Dismiss();
        }
        /// <summary>
        /// 加入黑名单按钮
        /// </summary>
        private async void black_Click(object sender, EventArgs e)
        {
            // The popup is closed on both outcomes; a failure shows the server's ErrorMessage as
            // the whole toast text.
            await Task.Run(() =>
            {
                var svc = BusinessManager.UserServiceInstance();
                //拉黑某个用户
                var result = svc.PullBlack(peodetail.ObvoNoId).GetAwaiter().GetResult();

                if (result.Successed)
                {
                    //拉黑成功
                    XmRunOnUiThread(() =>
                    {
                        popabr.Dismiss();
                        Toast.MakeText(this, "拉黑成功", ToastLength.Short).Show();
                    });
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {
                        popabr.Dismiss();
                        Toast.MakeText(this, result.ErrorMessage, ToastLength.Short).Show();
                    });
                }
            });
        }
        /// <summary>
        /// 举报按钮
        /// </summary>
        private async void reprot_Click(object sender, EventArgs e)
        {
            await Task.Run(() =>
            {
                var svc = BusinessManager.UserServiceInstance();
                //举报某人
                bool success = svc.ReportUser(peodetail.ObvoNoId, "").GetAwaiter().GetResult();

                if (success)
                {
                    //举报成功
                    XmRunOnUiThread(() =>
                    {
                        popabr.Dismiss();
                        Toast.MakeText(this, "举报成功,我们会尽快处理！", ToastLength.Short).Show();
                    });
                }
                else
                {
                    XmRunOnUiThread(() =>
                    {
                        popabr.Dismiss();
                        Toast.MakeText(this, "举报失败", ToastLength.Short).Show();
                    });

                }
            });
        }
        /// <summary>
        /// 关注按钮
        /// </summary>
        private async void payattention_Click(object sender, EventArgs e)
        {

            // Does the same as layoutpayattention_Click, but also updates the popup button label
            // and closes the popup in every outcome.
            ShowLoading("提交请求中...",true); 

            await Task.Run(() =>
            {
                var svc = BusinessManager.UserServiceInstance();
                // The RelationShip that decides between follow and unfollow here is the one last
                // written by RebindData.
                if (peodetail.RelationShip == ERelationShip.Friend || peodetail.RelationShip == ERelationShip.Attention)
                {
                    //取消关注
                    var result = svc.CancelAttentionU(peodetail.ObvoNoId).GetAwaiter().GetResult();
                    //处理返回结果
                    if (result.Successed)
                    {
                        XmRunOnUiThread(() =>
                        {
                            HideLoading();
                            // The label is flipped by hand because RebindData does not touch the
                            // popup, and more_Click sets the label only when it first builds the
                            // popup.
                            payattention.Text = "关注";
                            RebindData(result.ResultPeoDetail);
                            popabr.Dismiss();
                            Toast.MakeText(this, "你已取消关注 " + peodetail.NickName, ToastLength.Short).Show();
                        });
                        // Returning here keeps a successful unfollow from falling through to the
                        // shared follow-failure message at the end.
                        return;
                    }

                    XmRunOnUiThread(() =>
                    {
                        HideLoading();
                        popabr.Dismiss();
                        Toast.MakeText(this, "取消关注失败", ToastLength.Short).Show();
                    });
                    // A failed unfollow shows its own message and returns before the shared
                    // failure block.
                    return;
                }
                else//要加关注
                {
                    //关注
                    var result = svc.AttentionForU(peodetail.ObvoNoId).GetAwaiter().GetResult();
                    if (result.Successed)
                    {

                        XmRunOnUiThread(() =>
                        {
                            HideLoading();
                            //把新的数据传给rb重新绑定一下
                            RebindData(result.ResultPeoDetail);
                            payattention.Text = "取消关注";
                            popabr.Dismiss();
                            Toast.MakeText(this, "你已关注 " + peodetail.NickName, ToastLength.Short).Show();
                        });
                        // A successful follow returns here; only a failed follow reaches the block
                        // below.
                        return;
                    }
                }

                // Reached only when AttentionForU did not succeed, and it shows a fixed message
                // with no server text.
                XmRunOnUiThread(() =>
                {
                    HideLoading();
                    popabr.Dismiss();
                    Toast.MakeText(this, "关注失败", ToastLength.Short).Show();
                });
            });
        }

        #endregion

        #region 第三部分获取数据的方法

        /// <summary>
        /// 获取基础的数据
        /// </summary>
        private async void GetBaseData()
        {
            //bundle中获取基本数据
            var bundle = Intent.Extras;

            // With no extras at all, the page shows a toast, finishes and returns, so neither the
            // cache nor the server is queried.
            if (bundle != null)
            {
                userid = bundle.GetLong("obvonoid");
            }
            else
            {
                Toast.MakeText(this, "没有数据传递过来~", ToastLength.Short).Show();
                this.Finish();
                return;
            }

            await Task.Run(() =>
            {
                // The local cache comes first; LoadBundle builds a partial detail from the intent
                // extras only when the cache has nothing for this id.
                var qr = UserDb.GetUserFullInfoCache(userid).GetAwaiter().GetResult();
                if (qr != null)
                {
                    peodetail = qr;
                }
                else
                {
                    peodetail = LoadBundle();
                }

                XmRunOnUiThread(() =>
                {
                    // bindAll must be true here because peodetail and newDetail are the same
                    // object, so every changed-field test in RebindData would be false and nothing
                    // would be drawn.
                    RebindData(peodetail, true);
                });
            });

            //从远程lOAD更新信息
            LoadDetailFromRemote(userid);
        }

        /// <summary>
        /// 用于获取intent里面传递过来数据
        /// </summary>
        private LPeoDetail LoadBundle()
        {

            // Builds a detail from the extras sent by the calling screen: head image, nickname,
            // age, distance, last refresh time, sex and id; every other field keeps its default.
            Intent intent = this.Intent;
            Bundle bundle = intent.Extras;
            if (bundle != null)
            {
                LPeoDetail peodetail = new LPeoDetail();
                peodetail.HeadImg = bundle.GetString("headimg");
                peodetail.NickName = bundle.GetString("nickname");//显示昵称
                peodetail.Age = bundle.GetInt("age");//年龄                                               
                peodetail.Distance = bundle.GetString("distance");//距离                                                                                 
                peodetail.LastestFreshTime = bundle.GetString("lastfreshtime");//最后在线时间
                string sex = bundle.GetString("sex");
                // Only that exact text maps to Male; any other value, including a missing "sex"
                // extra (null), maps to Famale.
                if (sex == "男")
                {
                    peodetail.Sex = ESex.Male;
                }
                else
                {
                    peodetail.Sex = ESex.Famale;
                }
                peodetail.ObvoNoId = bundle.GetLong("obvonoid");
                return peodetail;
            }
            // Returned only when the intent has no extras; GetBaseData normally finishes the
            // activity before it gets this far.
            return null;
        }


        /// <summary>
        /// 从服务器更新明细
        /// </summary>
        private async void LoadDetailFromRemote(long obvonoid)
        {
            Action runAction = null;
            LPeoDetail rst = null;
            // The service call blocks a pool thread inside Task.Run, and the await brings the
            // result back to this method.
            rst = await Task.Run(() =>
            {
                var svc = BusinessManager.UserServiceInstance();
                return svc.GetUserFullInfo(obvonoid).GetAwaiter().GetResult();
            });

            // A null reply from the server leaves the cached or bundle binding in place.
            if (rst != null)
            {
                if (runAction == null)
                {
                    runAction = () =>
                        {
                            RebindData(rst);
                        };
                }

                // The rebind is posted through XmRunOnUiThread so that all view updates happen on
                // the UI thread.
                XmRunOnUiThread(runAction);
            }
        }


        /// <summary>
        /// 重新绑定数据
        /// </summary>
        /// <param name="newDetail">新的数据</param>
        /// <param name="bindAll">是否全部绑定</param>
        void RebindData(LPeoDetail newDetail, bool bindAll = false)
        {
            //头部信息的绑定
            if (!bindAll && newDetail.ObvoNoId != newDetail.ObvoNoId)
            {
                ComponentManager.Logger.Error("绑定错误", "居然用来重绑定的任务不是原来的任务");
                return;
            }

            // Id and sex are copied and drawn only on a full bind; later partial rebinds never
            // change them.
            if (bindAll)
            {
                peodetail.ObvoNoId = newDetail.ObvoNoId;
                tvobvonoid.Text = peodetail.ObvoNoId.ToString();
                //性别
                peodetail.Sex = newDetail.Sex;
                if (peodetail.Sex == ESex.Male)
                {
                    ivsex.SetImageResource(Resource.Drawable.xm_man);
                    layoutsex.SetBackgroundResource(Resource.Drawable.xm_btn_man_bg);
                }
                else
                {
                    ivsex.SetImageResource(Resource.Drawable.xm_woman);
                    layoutsex.SetBackgroundResource(Resource.Drawable.xm_btn_woman_bg);
                }
            }


            //二级头像
            if (bindAll || peodetail.CoverImage != newDetail.CoverImage)
            {
                peodetail.CoverImage = newDetail.CoverImage;
                if (!string.IsNullOrEmpty(peodetail.CoverImage))
                {
                    XmImageLoader.XmInstance.DisplayPhoto(peodetail.CoverImage, ivbg, coveroption);
                }
                else
                {
                    XmImageLoader.XmInstance.DisplayInternet("drawable://" + Resource.Drawable.xm_me_head_bg, ivbg, coveroption);
                }
            }

            //头像
            if (bindAll || (peodetail.HeadImg != newDetail.HeadImg && !string.IsNullOrEmpty(newDetail.HeadImg)))
            {
                peodetail.HeadImg = newDetail.HeadImg;
                XmImageLoader.XmInstance.DisplayHeader(peodetail.HeadImg, ivhead, headoption, headimgwidth, headimgwidth);

            }


            //呢称
            if (bindAll || (peodetail.NickName != newDetail.NickName && !string.IsNullOrEmpty(newDetail.NickName)))
            {
                peodetail.NickName = newDetail.NickName;
                tvnickname.Text = peodetail.NickName;
                tvname.Text = peodetail.NickName;
            }




            //年龄
            if (bindAll || (peodetail.Age != newDetail.Age && newDetail.Age != 0))
            {
                peodetail.Age = newDetail.Age;
                tvage.Text = peodetail.Age.ToString();
            }


            //实名认证
            if (bindAll || peodetail.Certificate != newDetail.Certificate)
            {
                peodetail.Certificate = newDetail.Certificate;
                if (peodetail.Certificate)
                {
                    verifiedname.Visibility = ViewStates.Visible;
                }
                else
                {
                    verifiedname.Visibility = ViewStates.Gone;
                }
            }

            //距离
            if (bindAll || (peodetail.Distance != newDetail.Distance && !string.IsNullOrEmpty(newDetail.Distance)))
            {
                peodetail.Distance = newDetail.Distance;
                tvdistance.Text = peodetail.Distance;
            }

            //在线时间
            if (bindAll || (peodetail.LastestFreshTime != newDetail.LastestFreshTime && !string.IsNullOrEmpty(newDetail.LastestFreshTime)))
            {
                peodetail.LastestFreshTime = newDetail.LastestFreshTime;
                tvtime.Text = peodetail.LastestFreshTime;
            }




            //粉丝数量
            if (bindAll || peodetail.Fans != newDetail.Fans)
            {
                peodetail.Fans = newDetail.Fans;
                tvfansnum.Text = peodetail.Fans.ToString();
            }


            //imgwall
            if (bindAll || peodetail.ImageWall != newDetail.ImageWall)
            {
                peodetail.ImageWall = newDetail.ImageWall;
                // A null or empty list hides the wall but leaves arrylist as it was, so arrylist
                // is only replaced by a non-empty list.
                if (peodetail.ImageWall != null && peodetail.ImageWall.Count > 0)
                {
                    layoutimgwall.Visibility = ViewStates.Visible;
                    WallShow(peodetail.ImageWall);
                    this.arrylist = peodetail.ImageWall;
                }
                else
                {
                    layoutimgwall.Visibility = ViewStates.Gone;
                }
            }



            //家乡
            if (bindAll || peodetail.HomeCity != newDetail.HomeCity)
            {
                peodetail.HomeCity = newDetail.HomeCity;
                if (!string.IsNullOrEmpty(peodetail.HomeCity))
                {
                    linehomeaddress.Visibility = ViewStates.Visible;
                    layouthomeaddress.Visibility = ViewStates.Visible;
                    tvhomoecity.Text = peodetail.HomeCity;
                }
                else
                {
                    linehomeaddress.Visibility = ViewStates.Gone;
                    layouthomeaddress.Visibility = ViewStates.Gone;
                }

            }


            //关系
            if (bindAll || peodetail.RelationShip != newDetail.RelationShip)
            {
                peodetail.RelationShip = newDetail.RelationShip;
                if (peodetail.RelationShip == ERelationShip.Attention)
                {
                    tvrelationship.Text = "关注";
                    ivpayattention.SetImageResource(Resource.Drawable.xm_addontarget);
                    tvpayattention.Text = "已关注";
                }
                else if (peodetail.RelationShip == ERelationShip.BeAttention)
                {
                    ivpayattention.SetImageResource(Resource.Drawable.xm_attentiontoh);
                    tvrelationship.Text = "粉丝";
                    tvpayattention.Text = "关注";
                }
                else if (peodetail.RelationShip == ERelationShip.Friend)
                {
                    tvrelationship.Text = "好友";
                    ivpayattention.SetImageResource(Resource.Drawable.xm_addontarget);
                    tvpayattention.Text = "已关注";
                }
                else
                {
                    tvrelationship.Text = "陌生人";
                    ivpayattention.SetImageResource(Resource.Drawable.xm_attentiontoh);
                    tvpayattention.Text = "关注";
                }
            }


            //家乡省
            if (bindAll || peodetail.HomeProvince != newDetail.HomeProvince)
            {
                peodetail.HomeProvince = newDetail.HomeProvince;
                if (!string.IsNullOrEmpty(peodetail.HomeProvince))
                {
                    linehomeaddress.Visibility = ViewStates.Visible;
                    layouthomeaddress.Visibility = ViewStates.Visible;
                    tvhomeprovince.Text = peodetail.HomeProvince;
                }
                else
                {
                    linehomeaddress.Visibility = ViewStates.Gone;
                    layouthomeaddress.Visibility = ViewStates.Gone;
                }

            }


            //接案市
            if (bindAll || peodetail.LiveCity != newDetail.LiveCity)
            {
                peodetail.LiveCity = newDetail.LiveCity;
                if (!string.IsNullOrEmpty(peodetail.LiveCity))
                {
                    lineliveaddress.Visibility = ViewStates.Visible;
                    layoutliveaddress.Visibility = ViewStates.Visible;
                    tvlivecity.Text = peodetail.LiveCity;
                }
                else
                {
                    lineliveaddress.Visibility = ViewStates.Gone;
                    layoutliveaddress.Visibility = ViewStates.Gone;
                }


            }


            //接案省
            if (bindAll || peodetail.LiveProvince != newDetail.LiveProvince)
            {
                peodetail.LiveProvince = newDetail.LiveProvince;
                if (!string.IsNullOrEmpty(peodetail.LiveProvince))
                {
                    lineliveaddress.Visibility = ViewStates.Visible;
                    layoutliveaddress.Visibility = ViewStates.Visible;
                    tvliveprovince.Text = peodetail.LiveProvince;
                }
                else
                {
                    layoutliveaddress.Visibility = ViewStates.Gone;
                    lineliveaddress.Visibility = ViewStates.Gone;
                }


            }


            //注册时间
            if (bindAll || peodetail.RegisterTime != newDetail.RegisterTime)
            {
                peodetail.RegisterTime = newDetail.RegisterTime;
                if (peodetail.RegisterTime != null)
                {
                    lineregistertime.Visibility = ViewStates.Visible;
                    layoutregistertime.Visibility = ViewStates.Visible;
                    tvregistertime.Text = peodetail.RegisterTime;
                }
                else
                {
                    layoutregistertime.Visibility = ViewStates.Gone;
                    lineregistertime.Visibility = ViewStates.Gone;
                }

            }

            //信用及星级
            if (bindAll || peodetail.Credit != newDetail.Credit)
            {
                peodetail.Credit = newDetail.Credit;
                linestarts.Visibility = ViewStates.Visible;
                layoutstars.Visibility = ViewStates.Visible;
                StarsShow(peodetail.Credit);
            }


            //说说签名
            if (bindAll || peodetail.Signature != newDetail.Signature)
            {
                peodetail.Signature = newDetail.Signature;
                if (!string.IsNullOrEmpty(peodetail.Signature))
                {
                    linesignature.Visibility = ViewStates.Visible;
                    layoutsignature.Visibility = ViewStates.Visible;
                    tvsignature.Text = peodetail.Signature;
                }
                else
                {
                    linesignature.Visibility = ViewStates.Gone;
                    layoutsignature.Visibility = ViewStates.Gone;
                }

            }

            //动态显示
            if (bindAll || peodetail.DynamicCount != newDetail.DynamicCount)
            {
                peodetail.DynamicCount = newDetail.DynamicCount;
                peodetail.LatestHelpSegmentText = newDetail.LatestHelpSegmentText;
                if (peodetail.DynamicCount != 0)
                {
                    layoutdynamic.Visibility = ViewStates.Visible;
                    tvdynamicnum.Visibility = ViewStates.Visible;
                    moreicon.Visibility = ViewStates.Visible;
                    linedynamic.Visibility = ViewStates.Visible;
                    tvdynamicnum.Text = peodetail.DynamicCount.ToString();
                    if (!string.IsNullOrEmpty(peodetail.LatestHelpSegmentText))
                    {
                        tvlatestdynamic.Text = peodetail.LatestHelpSegmentText;
                    }
                    else
                    {
                        // A non-zero count with no latest text shows a fixed placeholder label in
                        // place of text.
                        tvlatestdynamic.Text = "【语音】";
                    }


                }
                else
                {
                    // tvdynamicnum is not hidden here because it sits inside layoutdynamic, which
                    // is hidden as a whole.
                    layoutdynamic.Visibility = ViewStates.Gone;
                    moreicon.Visibility = ViewStates.Gone;
                    linedynamic.Visibility = ViewStates.Gone;
                }


            }
        }
        #endregion


        #region 第四部分方法
        /// <summary>
        /// 图片浏览
        /// </summary>
        public void ImageBrowser(int position, List<string> urls2)
        {
            // Returns without opening anything when the list is null or empty or its first entry
            // is null or empty, which covers an unset arrylist and a missing head image.
            if (null == urls2 || urls2.Count == 0 || string.IsNullOrEmpty(urls2.FirstOrDefault()))
            {
                return;
            }
            // The gallery receives the URLs under "image_urls" and the starting page under
            // "image_index".
            Intent intent = new Intent(this, typeof(ImagePagerActivity));
            intent.PutStringArrayListExtra("image_urls", urls2);
            intent.PutExtra("image_index", position);
            this.StartActivity(intent);
        }

        /// <summary>
        /// 接受list显示图片
        /// </summary>
        private void WallShow(List<string> list)
        {

            // The caller already makes the wall visible for any non-empty list, so the count above
            // five changes nothing that is shown.
            int count = list.Count;
            if (count > 5)
            {
                layoutimgwall.Visibility = ViewStates.Visible;
            }
            // With 3 URLs, wall1 to wall3 load and show them and wall4 to wall8 are removed from
            // the layout; with 10 URLs only the first eight are shown.
            for (int i = 0; i < walllist.Count; i++)
            {
                if (i < count)
                {
                    walllist[i].Visibility = ViewStates.Visible;
                    XmImageLoader.XmInstance.DisplayPhoto(list[i], walllist[i], walloption, wallwidth, wallwidth);
                }
                else
                {
                    walllist[i].Visibility = ViewStates.Gone;
                }
            }
        }
        #endregion

        /// <summary>
        /// 设置等级显示
        /// </summary>
        /// <param name="starnum">等级</param>
        private void StarsShow(int starnum)
        {
            // Values 1 to 5 pick the matching star image; 0, negative values and anything above 5
            // show the zero-star image.
            switch (starnum)
            {
                case 1:
                    credit.SetImageResource(Resource.Drawable.xm_star_1);
                    break;
                case 2:
                    credit.SetImageResource(Resource.Drawable.xm_star_2);
                    break;
                case 3:
                    credit.SetImageResource(Resource.Drawable.xm_star_3);
                    break;
                case 4:
                    credit.SetImageResource(Resource.Drawable.xm_star_4);
                    break;
                case 5:
                    credit.SetImageResource(Resource.Drawable.xm_star_5);

                    break;
                default:
                    credit.SetImageResource(Resource.Drawable.xm_star_0);
                    break;
            }
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // popabr is still null if the more button was never tapped; otherwise it is dismissed
            // before it is disposed, so no open window is left after the activity goes away.
            if (popabr != null)
            {
                popabr.Dismiss();
                popabr.Dispose();
            }
            // Requests a full garbage collection after the activity and its popup are released.
            GC.Collect();
        }
    }
}
