/*
 * Hosts a three-page swipe view of child lists and a shared filter panel whose buttons record sex,
 * verification and, on the middle page, recency choices. OnCreateView inflates the layout, binds
 * widgets in InitView, positions the tab cursor, wires the tab labels, builds the pager and then
 * hooks the button events, in that order because later steps read fields the earlier ones fill.
 * Each filter button keeps its choice in its Selected flag. The "all" buttons and the
 * fifteen-minute button count as chosen when Selected is false, and query_ok_Click reads the flags
 * in a fixed order. Confirmed values go to HelpTaskService for pages 0 and 2 or to UserService for
 * page 1, and the matching child list is forced to refresh; ShowState and the cancel path load the
 * saved values back into the buttons.
 */
using System;
using System.Collections.Generic;
using Obvono.Core;
using Obvono.Enums;
using Obvono.AndroidDriver;
using Obvono.Shared.Business;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Hardware;
using Android.Content.PM;
using System.Drawing;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;

namespace com.solredex
{
    /// <summary>
    /// Parent fragment for three child pages kept in views: index 0 is nearby_fragment, 1 is
    /// nearby_peo and 2 is attentiontask_fragment. The tab labels, request codes and service query
    /// keys all follow that index order.
    /// </summary>
    public class find_fragment : FragmentBase
    {
        
        #region 公共属性
        public ImageView imageview;
        /// <summary>
        /// Left margin in pixels that centres the cursor image within one third of the screen
        /// width; InitImageView sets it and the per-tab animation step is derived from it.
        /// </summary>
        public int offset;
        /// <summary>
        /// Restored from Arguments in OnCreateView and written by OnSaveState;
        /// viewpager_PageSelected uses its old value as the animation start before overwriting it.
        /// </summary>
        public int currIndex;// 当前页卡编号
        public int bmpW;// 动画图片宽度
        public TextView textview1;
        public TextView textview2;
        public TextView textview3;
        /// <summary>
        /// Child fragments created once in InitViewPager and called directly here for refresh,
        /// time-check and notify calls.
        /// </summary>
        nearby_fragment nearby;
        Button wsee_all;
        Button wsee_male;
        Button wsee_female;
        Button verified_ok;
        Button verified_all;
        Button query_ok;
        Button query_cancel;
        Button ib_query;
        LinearLayout layout_query;
        attentiontask_fragment attentiontask;
        /// <summary>
        /// 附近人
        /// </summary>
        nearby_peo nearbypeo; 
        #endregion

        #region 数据成员

        /// <summary>
        /// Root of the inflated mainfind layout; InitView looks up every widget through it, so it
        /// must be assigned first.
        /// </summary>
        View view;

        // 页卡内容
        public List<Android.Support.V4.App.Fragment> views;

        // Tab页面列表  
        private ViewPager viewpager;

        // Frame Layout
        private FrameLayout frame;
        #region 查询条件

        /// <summary>
        /// Sex filter code set by query_ok_Click: 0 for all, 1 for male, 2 for female;
        /// NearyByQueryCancel reads the same codes back into the buttons.
        /// </summary>
        int sex;
        /// <summary>
        /// Verification filter: 1 when verified_ok is selected, otherwise 0.
        /// </summary>
        int shiming; 
        #endregion

        #region 附近人查询

        /// <summary>
        /// Recency filter computed on every confirm but passed on only when page 1 is current.
        /// </summary>
        private Obvono.Enums.EFreshTime freshtime;
        
        private LinearLayout layoutappear;
        private TextView tvappeartime;
        private Button btnfifteen;
        private Button btnsixty;
        private Button btnoneday;
        private Button btnthreeday; 
        #endregion
        #endregion


        #region 构造
        
        // Default constructor
        public find_fragment()
        {
            
        }

        // Java interop constructor
        public find_fragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }  
        #endregion

        #region 重写
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        } 

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // Arguments may be null; currIndex then keeps its default of 0, so the pager opens on
            // the first page.
            if (Arguments != null)
            {
                // The nested bundle under SaveStateKey carries the same "currIndex" key name that
                // OnSaveState writes.
                Bundle statebundle = Arguments.GetBundle(SaveStateKey);
                if (statebundle != null)
                {
                    currIndex = statebundle.GetInt("currIndex");
                }
            }

            view = inflater.Inflate(Resource.Layout.mainfind, container, false);
            
            // InitView must run first, because every later Init step and RegEvents dereferences
            // the fields it fills.
            InitView();


            // bmpW and offset are set here, before the pager is built, because
            // viewpager_PageSelected computes its step from them.
            InitImageView();

            InitTextView();

            InitViewPager();

            RegEvents();
            return view;
        } 

        /// <summary>
        /// Hooks each filter button once per created view; the handlers only change button state
        /// until query_ok_Click reads it.
        /// </summary>
        void RegEvents() 
        { 
            this.wsee_all.Click += new EventHandler(wsee_all_Click); 
            this.wsee_male.Click += new EventHandler(wsee_male_Click); 
            this.wsee_female.Click += new EventHandler(wsee_female_Click); 
            this.verified_all.Click += new EventHandler(verified_all_Click); 
            this.verified_ok.Click += new EventHandler(verified_ok_Click); 
            this.query_ok.Click += new EventHandler(query_ok_Click); 
            this.query_cancel.Click += new EventHandler(query_cancel_Click); 
            this.ib_query.Click += new EventHandler(ib_query_Click);
            this.btnfifteen.Click += new EventHandler(btnfifteen_Click);
            this.btnsixty.Click += new EventHandler(btnsixty_Click);
            this.btnoneday.Click += new EventHandler(btnoneday_Click);
            this.btnthreeday.Click += new EventHandler(btnthreeday_Click);
        }        
        protected override void OnSaveState(Bundle outState)
        {
            base.OnSaveState(outState);
            // Stores the current page so the next OnCreateView can reopen the pager on it.
            outState.PutInt("currIndex", currIndex);
        }

        #endregion


        //Event handler for click events
        void btnthreeday_Click(object sender, EventArgs e)
        {

            // Shared pattern for all four time handlers: recolour every button green, reset the
            // flags so btnfifteen is true and the rest false, then mark this button. Here the
            // flags end as fifteen true and threeday true, which query_ok_Click decodes as
            // EFreshTime.ThreeDay.
            SetAllTimeGreen();
            SetAllTimeNoSelect();
            btnthreeday.Selected = true;
            btnthreeday.SetTextColor(Android.Graphics.Color.White);

        }

        void btnoneday_Click(object sender, EventArgs e)
        {
            // With btnfifteen left true and btnsixty false by the reset, marking btnoneday makes
            // query_ok_Click pick EFreshTime.OneDay.
            SetAllTimeGreen();
            SetAllTimeNoSelect();
            btnoneday.Selected = true;
            btnoneday.SetTextColor(Android.Graphics.Color.White);
            
        }

        void btnsixty_Click(object sender, EventArgs e)
        {
            // btnfifteen must stay true here because query_ok_Click tests !btnfifteen.Selected
            // first. The reset guarantees that, so the next test finds btnsixty and picks
            // EFreshTime.OneHour.
            SetAllTimeGreen();
            SetAllTimeNoSelect();
            btnsixty.Selected = true;
            btnsixty.SetTextColor(Android.Graphics.Color.White);

        }

        void btnfifteen_Click(object sender, EventArgs e)
        {
            SetAllTimeGreen();
            SetAllTimeNoSelect();
            // Setting false is what selects this option under the inverted rule; query_ok_Click
            // maps it to EFreshTime.FiftenMin.
            btnfifteen.Selected = false;
            btnfifteen.SetTextColor(Android.Graphics.Color.White);
        }

        void ib_query_Click(object sender, EventArgs e)
        {
            // Toggles the panel. Before showing it, ShowState reloads the saved conditions, so the
            // buttons show what was last confirmed rather than unconfirmed clicks.
            if (layout_query.Visibility == ViewStates.Gone)
	        {
		        ShowState();
                layout_query.Visibility = ViewStates.Visible;
	        }
	        else
	        {
		        layout_query.Visibility = ViewStates.Gone;
	        }
        }

        public void ShowState()
        {

            // Both services are looked up on each call; the argument 1 or 2 selects the stored
            // conditions for page 0 or page 2.
            HelpTaskService helpTaskService = BusinessManager.HelpTaskServiceInstance();
            UserService userService = BusinessManager.UserServiceInstance();
            
            // The time row is hidden on pages 0 and 2 because only the page-1 query stores a
            // recency value.
            if (viewpager.CurrentItem == 0)
            {
                layoutappear.Visibility = ViewStates.Gone; 
                tvappeartime.Visibility = ViewStates.Gone; 
                int sex = helpTaskService.GetQuerySex(1); 
                int realname = helpTaskService.GetQueryRealName(1); 
                NearyByQueryCancel(sex, realname); 
            }
            else if (viewpager.CurrentItem == 2)
            {
                int sex = helpTaskService.GetQuerySex(2); 
                int realname = helpTaskService.GetQueryRealName(2); 
                NearyByQueryCancel(sex, realname); 
                layoutappear.Visibility = ViewStates.Gone; 
                tvappeartime.Visibility = ViewStates.Gone; 
            }
            else
            {
                // Page 1 reads its conditions from UserService, including the stored time code.
                int sex = userService.GetQuerySex(); 
                int realname = userService.GetQueryRealName(); 
                int time = userService.GetQueryNearPeopleTime(); 
                layoutappear.Visibility = ViewStates.Visible; 
                tvappeartime.Visibility = ViewStates.Visible; 
                NearByPeoQueryCancel(sex, realname, time); 
            } 
        }
        void query_cancel_Click(object sender, EventArgs e)
        {
            // Hides the panel and, on pages 0 and 2, discards unconfirmed clicks by reloading the
            // saved conditions. On page 1 only the panel is hidden, and the buttons keep their
            // flags until ShowState next runs.
            layout_query.Visibility = ViewStates.Gone; 
            HelpTaskService helpTaskService = BusinessManager.HelpTaskServiceInstance(); 
            if (viewpager.CurrentItem == 0) 
	        { 
		        int sex = helpTaskService.GetQuerySex(1); 
                int realname = helpTaskService.GetQueryRealName(1); 
                NearyByQueryCancel(sex, realname); 
	        } 
            if (viewpager.CurrentItem == 2) 
	        { 
		        int sex = helpTaskService.GetQuerySex(2); 
                int realname = helpTaskService.GetQueryRealName(2); 
                NearyByQueryCancel(sex, realname); 
	        }
        } 

          /// <summary>
          /// 取消查询附近人
          /// </summary>
          /// <param name="sex"></param>
          /// <param name="realname"></param>
          /// <param name="time"></param>
        public void NearByPeoQueryCancel(int sex, int realname, int time)
        {
             // Restores the sex and verification buttons, then maps the stored time code onto
             // flags that query_ok_Click decodes: 1 leaves fifteen false (FiftenMin); 10 sets
             // fifteen and sixty true (OneHour); 100 sets fifteen and oneday true (OneDay); 0 or
             // 1000 set fifteen and threeday true (ThreeDay).
             NearyByQueryCancel(sex, realname); 
            // A code that matches no case leaves these reset flags, which query_ok_Click reads as
            // ThreeDay, and leaves the text colours unchanged.
            SetAllTimeNoSelect(); 
            switch (time) 
	        { 
		        case 1: 
			        btnfifteen.Selected = false; 
                    btnsixty.Selected = false; 
                    btnoneday.Selected = false; 
                    btnthreeday.Selected = false; 
                    SetAllTimeGreen(); 
                    btnfifteen.SetTextColor(Android.Graphics.Color.White); 
		            break;
	            case 10: 
			        SetAllTimeGreen();
                    btnsixty.SetTextColor(Android.Graphics.Color.White); 
                    btnfifteen.Selected = true; 
                    btnsixty.Selected = true; 
                    btnoneday.Selected = false; 
                    btnthreeday.Selected = false; 
			        break;
	            case 100: 
			        SetAllTimeGreen();
                    btnoneday.SetTextColor(Android.Graphics.Color.White);
                    btnfifteen.Selected = true; 
                    btnsixty.Selected = false; 
                    btnoneday.Selected = true; 
                    btnthreeday.Selected = false; 
			        break;
	            case 0: 
	            case 1000: 
			        SetAllTimeGreen();
                    btnthreeday.SetTextColor(Android.Graphics.Color.White);
                    btnfifteen.Selected = true; 
                    btnsixty.Selected = false; 
                    btnoneday.Selected = false; 
                    btnthreeday.Selected = true; 
			        break;
	        }

        }
        /// <summary>
        /// Paints all four time buttons in the unselected colour; every caller then whitens or
        /// marks the chosen one.
        /// </summary>
        void SetAllTimeGreen()
        {
            btnfifteen.SetTextColor(this.Resources.GetColor(Resource.Color.color_green));
            btnsixty.SetTextColor(this.Resources.GetColor(Resource.Color.color_green));
            btnoneday.SetTextColor(this.Resources.GetColor(Resource.Color.color_green));
            btnthreeday.SetTextColor(this.Resources.GetColor(Resource.Color.color_green));
        }
        
        /// <summary>
        /// 根据保存的查询条件 初始话图标状态
        /// </summary>
        /// <param name="sex"></param>
        /// <param name="realname"></param>
        public void  NearyByQueryCancel(int sex, int realname)
        {
            // Resets both groups first, so each branch only has to mark its choice. For example,
            // sex 1 leaves wsee_all true and sets wsee_male true, which query_ok_Click reads back
            // as 1.
            SetAllWantToSeeNoSelect();
            setAllVerifiedNoSelect(); 
            // Sex 0 is shown by clearing wsee_all. Any value other than 0 or 1 falls to the last
            // branch and selects female.
            if (sex == 0)
            {
                this.wsee_all.Selected = false; 
                this.wsee_all.SetTextColor(Android.Graphics.Color.White); 
	            this.wsee_male.SetTextColor(Android.Graphics.Color.Rgb(84,210,149));
                this.wsee_female.SetTextColor(Android.Graphics.Color.Rgb(84,210,149));
            }
            else if (sex == 1)
            {
                this.wsee_male.Selected = true; 
                this.wsee_male.SetTextColor(Android.Graphics.Color.White);
                this.wsee_all.SetTextColor(Android.Graphics.Color.Rgb(84,210,149)); 
                this.wsee_female.SetTextColor(Android.Graphics.Color.Rgb(84,210,149));
            } 
            else
            {
                this.wsee_female.Selected = true; 
                this.wsee_female.SetTextColor(Android.Graphics.Color.White);
                this.wsee_all.SetTextColor(Android.Graphics.Color.Rgb(84,210,149));
                this.wsee_male.SetTextColor(Android.Graphics.Color.Rgb(84,210,149));
            }

            // A realname other than 0 or 1 keeps the reset state with verified_ok false, which
            // query_ok_Click turns into 0, and recolours nothing.
            if (realname == 0)
            {
                this.verified_all.Selected = false; 
                this.verified_all.SetTextColor(Android.Graphics.Color.White); 
	        }
	        else if (realname == 1)
	        {
		        this.verified_ok.Selected = true; 
                this.verified_ok.SetTextColor(Android.Graphics.Color.White);
                this.verified_all.SetTextColor(Android.Graphics.Color.Rgb(84,210,149)); 
	        }
        }
         /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void query_ok_Click(object sender, EventArgs e)
        {
            // The panel closes before the flags are decoded. The tests below rely on the reset
            // helpers having left wsee_all and btnfifteen true unless their own option was chosen.
            layout_query.Visibility = ViewStates.Gone; 
            // !wsee_all.Selected is tested first, so male or female only count when wsee_all is
            // true, as SetAllWantToSeeNoSelect leaves it.
            if (!this.wsee_all.Selected) 
	        { 
		        sex = 0; 
	        } 
            else if (this.wsee_male.Selected) 
	        { 
		        sex = 1; 
	        } 
            else
	        { 
		        sex = 2; 
	        } 


            if (this.verified_ok.Selected) 
	        { 
		        this.shiming = 1; 
	        } 
            else
	        { 
		        this.shiming = 0; 
	        }


            // Time uses the same precedence: a false btnfifteen wins, then sixty, then oneday.
            // Everything else, including the plain reset state, becomes ThreeDay.
            if (!this.btnfifteen.Selected) 
	        { 
		        this.freshtime = EFreshTime.FiftenMin; 
	        } 
            else if (this.btnsixty.Selected) 
	        { 
		        this.freshtime = EFreshTime.OneHour; 
	        } 
            else if (this.btnoneday.Selected) 
	        { 
		        this.freshtime = EFreshTime.OneDay; 
	        } 
            else
	        { 
		        this.freshtime = EFreshTime.ThreeDay; 
	        }

         

          
            // Only the current page's conditions are stored, and only its list is forced to
            // refresh; freshtime is used only in the page-1 branch.
            if (viewpager.CurrentItem == 0)  
            {
                HelpTaskService helpTaskService = BusinessManager.HelpTaskServiceInstance(); 
		        helpTaskService.SetTaskQuery(sex, shiming, 1); 
                nearby.CompulsoryRefreshData(true);
            }
            else if (viewpager.CurrentItem == 2)  
            {
                HelpTaskService helpTaskService = BusinessManager.HelpTaskServiceInstance(); 
		        helpTaskService.SetTaskQuery(sex, shiming, 2); 
                attentiontask.CompulsoryRefreshData(true);
            }  
            else
            {
                UserService userService = BusinessManager.UserServiceInstance();
                userService.SetTaskQuery(sex, shiming, freshtime); 
                nearbypeo.CompulsoryRefreshData(true);
            } 
        }

        void verified_ok_Click(object sender, EventArgs e)
        {
            // The reset sets verified_all true, so it no longer counts as chosen, before
            // verified_ok is marked; the two never both read as chosen.
            setAllVerifiedNoSelect(); 
            this.verified_ok.Selected = true; 
            this.verified_all.SetTextColor(Android.Graphics.Color.Rgb(84,210,149)); 
            this.verified_ok.SetTextColor(Android.Graphics.Color.White);
        }

        void verified_all_Click(object sender, EventArgs e)
        {
            // verified_all counts as chosen when Selected is false. verified_ok stays false from
            // the reset, so query_ok_Click gives shiming 0.
            setAllVerifiedNoSelect(); 
            this.verified_all.Selected = false; 
            this.verified_all.SetTextColor(Android.Graphics.Color.White); 
            this.verified_ok.SetTextColor(Android.Graphics.Color.Rgb(84,210,149));
        }

        void wsee_female_Click(object sender, EventArgs e)
        {

            // The reset leaves wsee_all true and wsee_male false, so query_ok_Click takes its last
            // branch and gives sex 2.
            SetAllWantToSeeNoSelect(); 
            this.wsee_female.Selected = true;
            this.wsee_female.SetTextColor(Android.Graphics.Color.White);  
            this.wsee_all.SetTextColor(Android.Graphics.Color.Rgb(84,210,149)); 
            this.wsee_male.SetTextColor(Android.Graphics.Color.Rgb(84,210,149));
        }

        void wsee_male_Click(object sender, EventArgs e)
        {
            SetAllWantToSeeNoSelect(); 
            this.wsee_male.Selected = true; 
            this.wsee_female.SetTextColor(Android.Graphics.Color.Rgb(84,210,149)); 
            this.wsee_all.SetTextColor(Android.Graphics.Color.Rgb(84,210,149));
            this.wsee_male.SetTextColor(Android.Graphics.Color.White);
        }

        void wsee_all_Click(object sender, EventArgs e)
        {
            SetAllWantToSeeNoSelect(); 
            // Clearing wsee_all is what chooses "all"; query_ok_Click checks it before male and
            // female.
            this.wsee_all.Selected = false; 
            this.wsee_female.SetTextColor(Android.Graphics.Color.Rgb(84,210,149)); 
            this.wsee_all.SetTextColor(Android.Graphics.Color.White);
            this.wsee_male.SetTextColor(Android.Graphics.Color.Rgb(84,210,149)); 
        }

        void InitView()
        {
            // Each id must exist in mainfind. FindViewById returns null for a missing id, and the
            // first later use of that field then throws.
            imageview = view.FindViewById<ImageView>(Resource.Id.cursor); 
            viewpager=view.FindViewById<ViewPager>(Resource.Id.vPager); 
            textview1=view.FindViewById<TextView>(Resource.Id.text1); 
            textview2=view.FindViewById<TextView>(Resource.Id.text2); 
            wsee_all=view.FindViewById<Button>(Resource.Id.all); 
            wsee_male=view.FindViewById<Button>(Resource.Id.male); 
            wsee_female=view.FindViewById<Button>(Resource.Id.female); 
            verified_ok=view.FindViewById<Button>(Resource.Id.ok); 
            query_ok=view.FindViewById<Button>(Resource.Id.query_ok); 
            query_cancel=view.FindViewById<Button>(Resource.Id.query_cancel); 
            verified_all=view.FindViewById<Button>(Resource.Id.all_1); 
            ib_query=view.FindViewById<Button>(Resource.Id.ib_query); 
            layout_query=view.FindViewById<LinearLayout>(Resource.Id.layout_query); 
            frame=view.FindViewById<FrameLayout>(Resource.Id.Frame); 
            textview3=view.FindViewById<TextView>(Resource.Id.text3);
            layoutappear=view.FindViewById<LinearLayout>(Resource.Id.layout_appear); 
            tvappeartime=view.FindViewById<TextView>(Resource.Id.tvappeartime);
            btnfifteen = view.FindViewById<Button>(Resource.Id.btn_fifteen);
            btnsixty = view.FindViewById<Button>(Resource.Id.btn_sixty);
            btnoneday = view.FindViewById<Button>(Resource.Id.btn_oneday);
            btnthreeday = view.FindViewById<Button>(Resource.Id.btn_threeday);
        }
        void SetAllWantToSeeNoSelect()
        {
            // Resets the sex group with wsee_all true and male and female false. On its own this
            // state decodes to sex 2 in query_ok_Click, so every caller marks one option right
            // after.
            wsee_all.Selected=true;
            this.wsee_female.Selected = false; 
            this.wsee_male.Selected = false;
        }

        void setAllVerifiedNoSelect()
        {
            // Resets the verification group to verified_all true and verified_ok false, which
            // query_ok_Click reads as shiming 0.
            verified_all.Selected = true; 
            this.verified_ok.Selected = false;
        }
        void SetAllTimeNoSelect()
        {
            // btnfifteen true means fifteen minutes is not chosen. On its own this state decodes
            // to ThreeDay, so each caller sets the intended flag afterwards.
            btnfifteen.Selected = true; 
            btnsixty.Selected = false; 
            btnoneday.Selected = false; 
            btnthreeday.Selected = false;
        }
        void InitTextView()
        {
            // The labels map to pages out of order: textview1 opens page 0, textview2 page 2 and
            // textview3 page 1, matching the order nearby, nearbypeo, attentiontask in views.
            this.textview1.Click += delegate { viewpager.CurrentItem = 0; textview1.SetTextColor(this.Resources.GetColor(Resource.Color.color_green)); textview2.SetTextColor(this.Resources.GetColor(Resource.Color.color_alpa)); textview3.SetTextColor(this.Resources.GetColor(Resource.Color.color_alpa)); };
            this.textview2.Click += delegate { viewpager.CurrentItem = 2; textview1.SetTextColor(this.Resources.GetColor(Resource.Color.color_alpa)); textview3.SetTextColor(this.Resources.GetColor(Resource.Color.color_alpa)); textview2.SetTextColor(this.Resources.GetColor(Resource.Color.color_green)); };
            this.textview3.Click += delegate { viewpager.CurrentItem = 1; textview1.SetTextColor(this.Resources.GetColor(Resource.Color.color_alpa)); textview3.SetTextColor(this.Resources.GetColor(Resource.Color.color_green)); textview2.SetTextColor(this.Resources.GetColor(Resource.Color.color_alpa)); };
        }
        void InitImageView()
        {
            // Decodes the cursor bitmap only to read its width.
            bmpW = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.cursor).Width;
            DisplayMetrics dm = new DisplayMetrics(); 
            Activity.WindowManager.DefaultDisplay.GetMetrics(dm); 
            int screenW = dm.WidthPixels; 
            // Centres the cursor in one third of the screen. For example, screenW 1080 and bmpW
            // 120 give (360 - 120) / 2 = 120 pixels.
            offset = (screenW / 3 - bmpW) / 2; 
            Android.Graphics.Matrix matrix = new Android.Graphics.Matrix(); 
            matrix.PostTranslate(offset, 0);
            imageview.ImageMatrix = matrix;
        }
        void InitViewPager()
        {
            // The child list is built only once per instance, so a recreated view reuses the same
            // children; each child shares this fragment's Arguments.
            if (views == null)
            {
            views = new List<Android.Support.V4.App.Fragment>();
            nearby = new nearby_fragment();
            nearby.Arguments = this.Arguments; 
            attentiontask = new attentiontask_fragment(); 
            attentiontask.Arguments = this.Arguments;
            nearbypeo = new nearby_peo();
            nearbypeo.Arguments = this.Arguments;
            // The order of adding fixes the page indices: nearby 0, nearbypeo 1, attentiontask 2.
            this.views.Add(nearby);
            this.views.Add(nearbypeo);
            this.views.Add(attentiontask);
            }
           
            // The adapter reads views through this fragment, and ChildFragmentManager nests the
            // pages under it.
            viewpager.Adapter=new MyViewPagerAdapter(this,ChildFragmentManager);
            viewpager.PageSelected += new EventHandler<ViewPager.PageSelectedEventArgs>(viewpager_PageSelected); 
            // Restores the saved page. OffscreenPageLimit 2 keeps the other two pages alive, so
            // all three stay loaded.
            viewpager.CurrentItem=currIndex;
            viewpager.OffscreenPageLimit = 2;
        }
        void viewpager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // one is the width of one tab slot. With offset 120 and bmpW 120 it is 360, so moving
            // from page 0 to page 2 animates the cursor from 0 to 720 pixels past its starting
            // offset.
            int one = offset * 2 + bmpW;// 页卡1 -> 页卡2 偏移量 
            int new_position = e.Position;

            Animation animation = new TranslateAnimation(one * currIndex, one * (e.Position), 0, 0);// 显然这个比较简洁，只有一行代码。 
            // currIndex must be read as the animation start above before it is overwritten here.
            currIndex = e.Position; 
            animation.FillAfter = true;// True:图片停在动画结束位置 
	        animation.Duration=300;
	        imageview.StartAnimation(animation); 
            if (new_position==0) 
	        { 
                textview1.SetTextColor(Activity.Resources.GetColor(Resource.Color.color_green));
                textview2.SetTextColor(Activity.Resources.GetColor(Resource.Color.color_alpa));
                textview3.SetTextColor(Activity.Resources.GetColor(Resource.Color.color_alpa)); 
                // CheckRefreshTime is called only on the newly selected child.
                nearby.CheckRefreshTime(); 
	        }
	        else if(new_position==1) 
	        { 
                textview1.SetTextColor(Activity.Resources.GetColor(Resource.Color.color_alpa));
                textview3.SetTextColor(Activity.Resources.GetColor(Resource.Color.color_green));
                textview2.SetTextColor(Activity.Resources.GetColor(Resource.Color.color_alpa)); 
                nearbypeo.CheckRefreshTime(); 
	        } 
	        else
	        { 
                textview1.SetTextColor(Activity.Resources.GetColor(Resource.Color.color_alpa));
                textview2.SetTextColor(Activity.Resources.GetColor(Resource.Color.color_green));
                textview3.SetTextColor(Activity.Resources.GetColor(Resource.Color.color_alpa)); 
                attentiontask.CheckRefreshTime(); 
	        } 
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Request codes 1, 2 and 3 send the result to the page 0, 1 and 2 children
            // respectively; other codes are ignored.
            switch (requestCode)
            {
                case 1:
                    this.nearby.CheckNotify();
                    break;
                case 2:
                    this.nearbypeo.CheckNotify();
                    break;
                case 3:
                    this.attentiontask.CheckNotify();
                    break;
            }
        }

        /// <summary>
        /// The key under which OnCreateView looks for its saved-state bundle inside Arguments.
        /// </summary>
        public override string SaveStateKey
        {
            get { return "find_fragment"; }
        }

    }
    /// <summary>
    /// Serves pages straight from find_fragment.views instead of creating fragments, so GetItem and
    /// Count depend on InitViewPager having filled that list before the adapter is set.
    /// </summary>
    public class MyViewPagerAdapter : FragmentPagerAdapter
    {

        #region 数据成员

        private find_fragment ama;
        public Android.Support.V4.App.FragmentManager fm;
        #endregion

        #region 构造
        public MyViewPagerAdapter(find_fragment ama, Android.Support.V4.App.FragmentManager fm)
            :base(fm)
        {
            this.ama = ama;
        }
        
        #endregion

        #region 方法
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {

            // Returns the same prebuilt instance for a position each time; position must be below
            // views.Count.
            return ama.views[position]; 
        }

        public override int Count
        {
            get { return ama.views.Count; }
        }

        
        #endregion
    }
}
