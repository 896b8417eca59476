/*
 * Lets the user pick a province and a city and hands both back to the activity that started it.
 * OnCreate sets the layout and creates the GPS provider, then runs InitView, RegEvent and
 * GetBaseData in that order, because RegEvent subscribes to the views and the provider that the
 * earlier steps create. GetBaseData builds a sorted province list on a background task, shows the
 * caller's earlier province or the first list entry, and then asks for the device location. The
 * location result replaces the displayed province and city. A province row or the province header
 * opens the city picker for nowProvince; the picker's result, or a tap on the current-location
 * row, goes to FinishData, which returns both values only when both are non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Locations;

using Obvono.Core;
using Obvono.Shared;
using Obvono.AndroidDriver;
using Obvono.TransModel;

namespace com.solredex
{
    [Activity(Label = "activity_select_province", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class activity_select_province : ActivityBaseRegClose
    {
        /// <summary>
        /// Request code passed to StartActivityForResult and matched again in OnActivityResult.
        /// </summary>
        private const int ChooseCity = 10006;

        TextView currProvince;
        TextView currCity;
        LinearLayout layoutcurrlocation;

        TextView province;
        ListForScrollView lv;
        activity_select_province_adapter da;
        List<string> prolist;
        ImageButton back;
        LinearLayout layoutprovince;
        TextView tvPosition;

        /// <summary>
        /// Values the caller passed in the Intent extras "province" and "city"; GetBaseData reads
        /// them.
        /// </summary>
        string oldProvince = null;
        string oldCity = null;

        /// <summary>
        /// The current choice. The location result, a list tap or the city picker's result sets it,
        /// and FinishData returns it.
        /// </summary>
        string nowProvince;
        string nowCity;

        //定位工具
        IGpsProvider _gps;

        public activity_select_province() { }
        public activity_select_province(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.select_province);
            // Must exist before RegEvent subscribes to its GetLocationCompleted event.
            _gps = ComponentManager.CreateGpsProvier();


            InitView();
            RegEvent();
            GetBaseData();
        }
        void InitView()
        {
            currProvince = FindViewById<TextView>(Resource.Id.tv_curr_location_province);
            currCity = FindViewById<TextView>(Resource.Id.tv_curr_location_city);
            layoutcurrlocation = FindViewById<LinearLayout>(Resource.Id.layout_currlocation);

            province = FindViewById<TextView>(Resource.Id.tv_switchcity_province);
            lv = FindViewById<ListForScrollView>(Resource.Id.lv_switchprovince);
            back = FindViewById<ImageButton>(Resource.Id.imagebutton1);
            layoutprovince = FindViewById<LinearLayout>(Resource.Id.layout_switchprovince);
            tvPosition = FindViewById<TextView>(Resource.Id.textview1);

        }
        void RegEvent()
        {
            lv.ItemClick += lv_ItemClick;

            back.Click += (param0, param1) =>
            {
                XmFinish(false, null);
            };
            layoutcurrlocation.Click += layoutcurrlocation_Click;
            layoutprovince.Click += layoutprovince_Click;
            _gps.GetLocationCompleted += _gps_GetLocationCompleted;
        }
        void GetBaseData()
        {
            // Runs off the UI thread. Every view change must go through XmRunOnUiThread.
            System.Threading.Tasks.Task.Run(() =>
              {
                  oldProvince = Intent.GetStringExtra("province");
                  oldCity = Intent.GetStringExtra("city");


                  //初始化省充
                  prolist = ShengList();
                  // After sorting, list positions no longer follow ShengList's order. lv_ItemClick
                  // indexes this same sorted list, so its positions match the adapter's rows.
                  prolist.Sort();
                  da = new activity_select_province_adapter(this, prolist);

                  XmRunOnUiThread(() =>
                  {
                      lv.Adapter = da;
                  });
                  XmRunOnUiThread(() =>
                  {
                      tvPosition.Text = "定位中...";
                      currProvince.Text = "";
                      currCity.Text = "";
                  });

                  // Without a "province" extra, the header falls back to the first sorted entry,
                  // and null if the list were empty.
                  if (!string.IsNullOrEmpty(oldProvince))
                  {
                      nowProvince = oldProvince;
                      XmRunOnUiThread(() => { province.Text = nowProvince; });
                  }
                  else
                  {
                      nowProvince = prolist.FirstOrDefault();
                      XmRunOnUiThread(() => { province.Text = nowProvince; });
                  }




                  // Arguments as the provider defines them; the result comes back through
                  // _gps_GetLocationCompleted.
                  _gps.GetLocation(true, false);
              });
        }

        /// <summary>
        /// Province names containing either three-character region keep those three characters; any
        /// other name is cut to its first two, so "四川省" becomes "四川", matching the entries in
        /// ShengList. Every "市" and "县" is removed from the city, so "成都市" gives "成都". On failure
        /// only the status text changes, and nowProvince keeps the value GetBaseData set.
        /// </summary>
        void _gps_GetLocationCompleted(object sender, LocationEventArgs e)
        {
            if (e.LocationedSucess == true)
            {
                if (e.Province.Contains("内蒙古"))
                {
                    nowProvince = "内蒙古";
                }
                else if (e.Province.Contains("黑龙江"))
                {
                    nowProvince = "黑龙江";
                }
                else
                {
                    nowProvince = e.Province.Substring(0, 2);
                }
                nowCity = e.City.Replace("市", "").Replace("县", "");

                XmRunOnUiThread(() =>
                {
                    tvPosition.Text = "当前位置";
                    currProvince.Text = nowProvince;
                    currCity.Text = " " + nowCity;
                    province.Text = nowProvince;
                });
            }
            else
            {
                XmRunOnUiThread(() =>
                {
                    tvPosition.Text = "定位失败";
                });
            }
        }
        /// <summary>
        /// Opens the city picker for the province already shown, without changing nowProvince.
        /// </summary>
        void layoutprovince_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(activity_select_city));
            intent.PutExtra("province", nowProvince);
            StartActivityForResult(intent, ChooseCity);
        }

        /// <summary>
        /// Returns the located values directly. Nothing happens while nowCity is still empty, for
        /// example before location succeeds and before any city is picked.
        /// </summary>
        void layoutcurrlocation_Click(object sender, EventArgs e)
        {
            FinishData();
        }
        //選擇省份
        void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes prolist, which is the same sorted list the adapter was built
            // from.
            nowProvince = prolist[e.Position];

            //跳转
            Intent intent = new Intent(this, typeof(activity_select_city));
            intent.PutExtra("province", nowProvince);
            StartActivityForResult(intent, ChooseCity);
        }
        //回調
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            // The picker's result carries only the city; the province is the nowProvince that was
            // sent to it.
            if (requestCode == ChooseCity && (int)resultCode == (int)Result.Ok)
            {
                nowCity = data.GetStringExtra("city");
                FinishData();
            }
        }

        //將選項托付給父活動
        void FinishData()
        {
            //選項正常
            if (!string.IsNullOrEmpty(nowProvince) && !string.IsNullOrEmpty(nowCity))
            {
                // Both values go back under the same keys this activity reads from its own Intent.
                Intent selectacessintent = new Intent();
                selectacessintent.PutExtra("province", nowProvince);
                selectacessintent.PutExtra("city", nowCity);

                // The back button makes the same call with false and no data.
                XmFinish(true, selectacessintent);
            }
        }

        //省市數據源
        List<string> ShengList()
        {
            // 34 fixed names in this order; GetBaseData sorts them before display.
            List<string> result = new List<string>();
            result.Add("北京");
            result.Add("天津");
            result.Add("河北");
            result.Add("山西");
            result.Add("内蒙古");
            result.Add("辽宁");
            result.Add("吉林");
            result.Add("黑龙江");
            result.Add("上海");
            result.Add("江苏");
            result.Add("浙江");
            result.Add("安徽");
            result.Add("福建");
            result.Add("江西");
            result.Add("山东");
            result.Add("河南");
            result.Add("湖北");
            result.Add("湖南");
            result.Add("广东");
            result.Add("广西");
            result.Add("海南");
            result.Add("重庆");
            result.Add("四川");
            result.Add("贵州");
            result.Add("云南");
            result.Add("西藏");
            result.Add("陕西");
            result.Add("甘肃");
            result.Add("青海");
            result.Add("宁夏");
            result.Add("新疆");
            result.Add("香港");
            result.Add("澳门");
            result.Add("台湾");

            return result;
        }

        /// <summary>
        /// The provider is released through IDisposable after the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_gps != null)
                ((IDisposable)_gps).Dispose();
        }
    }
}
