/*
 * Android list adapters, list screens and a result screen, with their row models and view holders.
 * The city picker reads a region name from its launch intent and looks up a hard-coded list of
 * place names on a background task. It sorts that list, binds it through a string adapter and
 * returns the tapped name to its caller in an intent extra. The location and transaction adapters
 * bind rows to lists supplied by their callers, and each caches its row views in a holder kept in
 * the row's Tag. The result screen fills fixed labels from intent extras, and the seek bar
 * subclass takes no touch input.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using com.solredex.controls;
using Obvono.Core;
using Android.Text;
using Obvono.Enums;
using Obvono.Shared;

namespace com.solredex
{
    /// <summary>
    /// Binds a list of strings to rows of the activity_select_province_adapter layout, writing each
    /// string into the row's provincename text view.
    /// </summary>
    [Activity(Label = "activity_select_province_adapter")]
    public class activity_select_province_adapter : BaseAdapter<string>
    {
        /// <summary>
        /// Used only for its LayoutInflater, so it must be set before the list asks for any row
        /// view.
        /// </summary>
        Activity context;
        /// <summary>
        /// Holds the list passed to the constructor, not a copy. Count, the indexer and GetView all
        /// read this same instance, so a caller that changes it must notify the adapter.
        /// </summary>
        List<string> prolist;
        /// <summary>
        /// The (IntPtr, JniHandleOwnership) constructors let the Xamarin runtime create a managed
        /// peer for an existing Java object. They leave context and the list unset, so such an
        /// instance has no data to show.
        /// </summary>
        public activity_select_province_adapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
        /// <summary>
        /// Stores both references as given. Nothing is validated, and a null list shows up only
        /// when the list view first reads Count.
        /// </summary>
        public activity_select_province_adapter(Activity context, List<string> list)
        {
            this.context = context;
            this.prolist = list;
        }
        /// <summary>
        /// The row count always matches the current size of the shared list.
        /// </summary>
        public override int Count
        {
            get
            {

                return prolist.Count;
            }
        }

        /// <summary>
        /// The row position doubles as the item id. Ids therefore follow positions rather than
        /// items, and they change if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Indexes the shared list directly, so an index outside 0..Count-1 throws as List&lt;T&gt;
        /// does.
        /// </summary>
        public override string this[int index]
        {
            get
            {
                return prolist[index];
            }
        }
        /// <summary>
        /// Called once per visible row, with position in 0..Count-1. The row's string is read first
        /// and is bound after the holder is resolved.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = prolist[position];
            var view = convertView;
            // Views are inflated only when no recycled view is offered. Otherwise the holder
            // cached in Tag is reused to skip FindViewById.
            ProvinceHolder holder;
            if (convertView == null)
            {
                holder = new ProvinceHolder();
                // attachToRoot is false, so the inflated row is not added to the parent here; the
                // ListView attaches the returned view itself.
                view = context.LayoutInflater.Inflate(Resource.Layout.activity_select_province_adapter, parent, false);
                holder.provincename = view.FindViewById<TextView>(Resource.Id.provincename);
                holder.tvline = view.FindViewById<TextView>(Resource.Id.tvline);
                // The holder stored here is cast back in the else branch below when the view is
                // recycled, so every row view this adapter creates carries a ProvinceHolder.
                view.Tag = holder;
            }
            else
            {
                holder = (ProvinceHolder)view.Tag;
            }
            // Only provincename is written on each bind; the other holder field is looked up but
            // given no text.
            holder.provincename.Text = item.ToString();

            // Returns the recycled view when one was offered, otherwise the newly inflated one.
            return view;
        }
    }
    /// <summary>
    /// Holders derive from Java.Lang.Object so they can be stored in View.Tag, which takes a Java
    /// object.
    /// </summary>
    public class ProvinceHolder : Java.Lang.Object
    {
        public TextView provincename;
        public TextView tvline;
    }
    /// <summary>
    /// Lets the user pick a place for the region name passed in the "province" extra. It finishes
    /// with the choice, or with a failed result when back is pressed.
    /// </summary>
    [Activity(Label = "activity_select_city", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class activity_select_city : ActivityBaseRegClose
    {
        ListView lv;
        /// <summary>
        /// Created on the background task and read on the UI thread when it is set as the list
        /// adapter.
        /// </summary>
        activity_select_province_adapter da;
        /// <summary>
        /// Set from the launch intent on the background task. Nothing else in this class reads it
        /// after GetCity.
        /// </summary>
        string province;
        /// <summary>
        /// The same list object the adapter displays, sorted in place before the adapter is
        /// created.
        /// </summary>
        List<string> citylist;
        ImageButton back;
        /// <summary>
        /// A parameterless constructor lets Android instantiate the activity from its manifest
        /// entry.
        /// </summary>
        public activity_select_city()
        {
        }
        public activity_select_city(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        /// <summary>
        /// The order matters. The layout must be set before InitView can find views. lv must be
        /// found before the task's UI callback assigns its adapter. back and lv must exist before
        /// RegEvent attaches handlers. GetBaseData returns as soon as the task starts, so handlers
        /// are registered before the data arrives.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_select_city);
            InitView();
            GetBaseData();
            RegEvent();
        }
        /// <summary>
        /// Both lookups depend on the activity_select_city layout containing views with these ids;
        /// a missing id would leave the field null and fail later in RegEvent.
        /// </summary>
        void InitView()
        {
            lv = FindViewById<ListView>(Resource.Id.lv);
            back = FindViewById<ImageButton>(Resource.Id.back);
        }
        /// <summary>
        /// Each handler is attached once per OnCreate.
        /// </summary>
        void RegEvent()
        {
            back.Click += back_Click;
            lv.ItemClick += lv_ItemClick;
        }
        void GetBaseData()
        {
            // The intent extra is read and the city list is built and sorted on a worker thread.
            // Only the adapter assignment is marshalled back to the UI thread, because views may
            // only be touched there.
            System.Threading.Tasks.Task.Run(() =>
            {
                // GetStringExtra returns null when the extra is absent, and GetCity then produces
                // an empty list.
                province = Intent.GetStringExtra("province");
                citylist = GetCity(province);
                // Sort uses the default string comparer for the current culture, so the displayed
                // order depends on device locale, not on the order the cases add entries.
                citylist.Sort();
                // The adapter holds the same list instance as citylist. A row position in the
                // ListView therefore indexes citylist directly in lv_ItemClick.
                da = new activity_select_province_adapter(this, citylist);
                XmRunOnUiThread(() =>
                {
                    // The ListView begins reading Count and rows only from this point.
                    lv.Adapter = da;
                });
            });
        }
        /// <summary>
        /// e.Position is the tapped row index, which equals the index in citylist because the
        /// adapter shows that same sorted list.
        /// </summary>
        void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            // Rows can only be clicked after the adapter is set, which happens after citylist is
            // assigned, so citylist is populated here.
            string city = citylist[e.Position];
            // A fresh intent carries only the chosen name back, with no copy of the incoming
            // extras.
            Intent intent = new Intent();
            intent.PutExtra("city", city);
            // The chosen city is returned to the caller in the "city" extra with a success result.
            // Back returns failure with no data.
            XmFinish(true, intent);
        }
        /// <summary>
        /// Discards any choice and reports failure without data.
        /// </summary>
        void back_Click(object sender, EventArgs e)
        {
            XmFinish(false, null);
        }
        /// <summary>
        /// An unmatched or null province hits no case and returns an empty list, so the screen
        /// shows no rows.
        /// </summary>
        List<string> GetCity(string sheng)
        {
            // A new list is built on every call, so no list is shared between calls.
            List<string> le = new List<string>();
            // A C# switch on a string compares ordinally and exactly. A key with extra spaces,
            // another script or different characters falls through every case.
            switch (sheng)
            {
                // Each case adds a fixed set of names in source order. The caller sorts
                // afterwards, so the order written here does not reach the screen.
                case "北京":
                    {
                        le.Add("东城");
                        le.Add("西城");
                        le.Add("崇文");
                        le.Add("宣武");
                        le.Add("朝阳");
                        le.Add("丰台");
                        le.Add("石景山");
                        le.Add("海淀");
                        le.Add("门头沟");
                        le.Add("房山");
                        le.Add("通州");
                        le.Add("顺义");
                        le.Add("昌平");
                        le.Add("大兴");
                        le.Add("怀柔");
                        le.Add("平谷");
                        le.Add("密云");
                        le.Add("延庆");
                        break;
                    }
                case "天津":
                    {
                        le.Add("和平");
                        le.Add("河东");
                        le.Add("河西");
                        le.Add("南开");
                        le.Add("河北");
                        le.Add("红桥");
                        le.Add("塘沽");
                        le.Add("汉沽");
                        le.Add("大港");
                        le.Add("东丽");
                        le.Add("西青");
                        le.Add("津南");
                        le.Add("北辰");
                        le.Add("武清");
                        le.Add("宝坻");
                        le.Add("宁河");
                        le.Add("静海");
                        le.Add("蓟");
                        break;
                    }
                case "河北":
                    {
                        le.Add("石家庄");
                        le.Add("唐山");
                        le.Add("秦皇岛");
                        le.Add("邯郸");
                        le.Add("邢台");
                        le.Add("保定");
                        le.Add("张家口");
                        le.Add("承德");
                        le.Add("沧州");
                        le.Add("廊坊");
                        le.Add("衡水");
                        break;
                    }
                case "山西":
                    {
                        le.Add("太原");
                        le.Add("大同");
                        le.Add("阳泉");
                        le.Add("长治");
                        le.Add("晋城");
                        le.Add("朔州");
                        le.Add("晋中");
                        le.Add("运城");
                        le.Add("忻州");
                        le.Add("临汾");
                        le.Add("吕梁");
                        break;
                    }
                case "内蒙古":
                    {
                        le.Add("呼和浩特");
                        le.Add("包头");
                        le.Add("乌海");
                        le.Add("赤峰");
                        le.Add("通辽");
                        le.Add("鄂尔多斯");
                        le.Add("呼伦贝尔");
                        le.Add("巴彦淖尔");
                        le.Add("乌兰察布");
                        le.Add("兴安盟");
                        le.Add("锡林郭勒盟");
                        le.Add("阿拉善盟");
                        break;
                    }
                case "辽宁":
                    {
                        le.Add("沈阳");
                        le.Add("大连");
                        le.Add("鞍山");
                        le.Add("抚顺");
                        le.Add("本溪");
                        le.Add("丹东");
                        le.Add("锦州");
                        le.Add("营口");
                        le.Add("阜新");
                        le.Add("辽阳");
                        le.Add("盘锦");
                        le.Add("铁岭");
                        // This name also appears under an earlier case. The returned "city" string
                        // alone therefore does not tell which region it belongs to.
                        le.Add("朝阳");
                        le.Add("葫芦岛");
                        break;
                    }
                case "吉林":
                    {
                        le.Add("长春");
                        // This entry is the same text as its case key, so the returned city can
                        // equal the region name that was passed in.
                        le.Add("吉林");
                        le.Add("四平");
                        le.Add("辽源");
                        le.Add("通化");
                        le.Add("白山");
                        le.Add("松原");
                        le.Add("白城");
                        le.Add("延边朝鲜族自治州");
                        break;
                    }
                case "黑龙江":
                    {
                        le.Add("哈尔滨");
                        le.Add("齐齐哈尔");
                        le.Add("鸡西");
                        le.Add("鹤岗");
                        le.Add("双鸭山");
                        le.Add("大庆");
                        le.Add("伊春");
                        le.Add("佳木斯");
                        le.Add("七台河");
                        le.Add("牡丹江");
                        le.Add("黑河");
                        le.Add("绥化");
                        le.Add("大兴安岭地区");
                        break;
                    }
                case "上海":
                    {
                        le.Add("黄浦");
                        le.Add("卢湾");
                        le.Add("徐汇");
                        le.Add("长宁");
                        le.Add("静安");
                        le.Add("普陀");
                        le.Add("闸北");
                        le.Add("虹口");
                        le.Add("杨浦");
                        le.Add("闵行");
                        le.Add("宝山");
                        le.Add("嘉定");
                        le.Add("浦东新");
                        le.Add("金山");
                        le.Add("松江");
                        le.Add("青浦");
                        le.Add("南汇");
                        le.Add("奉贤");
                        le.Add("崇明");
                        break;
                    }
                case "江苏":
                    {
                        le.Add("南京");
                        le.Add("无锡");
                        le.Add("徐州");
                        le.Add("常州");
                        le.Add("苏州");
                        le.Add("南通");
                        le.Add("连云港");
                        le.Add("淮安");
                        le.Add("盐城");
                        le.Add("扬州");
                        le.Add("镇江");
                        le.Add("泰州");
                        le.Add("宿迁");
                        break;
                    }
                case "浙江":
                    {
                        le.Add("杭州");
                        le.Add("宁波");
                        le.Add("温州");
                        le.Add("嘉兴");
                        le.Add("湖州");
                        le.Add("绍兴");
                        le.Add("金华");
                        le.Add("衢州");
                        le.Add("舟山");
                        le.Add("台州");
                        le.Add("丽水");
                        break;
                    }
                case "安徽":
                    {
                        le.Add("合肥");
                        le.Add("芜湖");
                        le.Add("蚌埠");
                        le.Add("淮南");
                        le.Add("马鞍山");
                        le.Add("淮北");
                        le.Add("铜陵");
                        le.Add("安庆");
                        le.Add("黄山");
                        le.Add("滁州");
                        le.Add("阜阳");
                        le.Add("宿州");
                        le.Add("巢湖");
                        le.Add("六安");
                        le.Add("亳州");
                        le.Add("池州");
                        le.Add("宣城");
                        break;
                    }
                case "福建":
                    {
                        le.Add("福州");
                        le.Add("厦门");
                        le.Add("莆田");
                        le.Add("三明");
                        le.Add("泉州");
                        le.Add("漳州");
                        le.Add("南平");
                        le.Add("龙岩");
                        // This entry ends with an ideographic space (U+3000), and that character
                        // is part of the string returned in the "city" extra.
                        le.Add("宁德\u3000");
                        break;
                    }
                case "江西":
                    {
                        le.Add("南昌");
                        le.Add("景德镇");
                        le.Add("萍乡");
                        le.Add("九江");
                        le.Add("新余");
                        le.Add("鹰潭");
                        le.Add("赣州");
                        le.Add("吉安");
                        le.Add("宜春");
                        le.Add("抚州");
                        le.Add("上饶");
                        break;
                    }
                case "山东":
                    {
                        le.Add("济南");
                        le.Add("青岛");
                        le.Add("淄博");
                        le.Add("枣庄");
                        le.Add("东营");
                        le.Add("烟台");
                        le.Add("潍坊");
                        le.Add("济宁");
                        le.Add("泰安");
                        le.Add("威海");
                        le.Add("日照");
                        le.Add("莱芜");
                        le.Add("临沂");
                        le.Add("德州");
                        le.Add("聊城");
                        le.Add("滨州");
                        le.Add("菏泽");
                        break;
                    }
                case "河南":
                    {
                        le.Add("郑州");
                        le.Add("开封");
                        le.Add("洛阳");
                        le.Add("平顶山");
                        le.Add("安阳");
                        le.Add("鹤壁");
                        le.Add("新乡");
                        le.Add("焦作");
                        le.Add("濮阳");
                        le.Add("许昌");
                        le.Add("漯河");
                        le.Add("三门峡");
                        le.Add("南阳");
                        le.Add("商丘");
                        le.Add("信阳");
                        le.Add("周口");
                        le.Add("驻马店");
                        break;
                    }
                case "湖北":
                    {
                        le.Add("武汉");
                        le.Add("黄石");
                        le.Add("十堰");
                        le.Add("宜昌");
                        le.Add("襄樊");
                        le.Add("鄂州");
                        le.Add("荆门");
                        le.Add("孝感");
                        le.Add("荆州");
                        le.Add("黄冈");
                        le.Add("咸宁");
                        le.Add("随州");
                        le.Add("恩施州");
                        le.Add("省直辖行政单位");
                        break;
                    }
                case "湖南":
                    {
                        le.Add("长沙");
                        le.Add("株洲");
                        le.Add("湘潭");
                        le.Add("衡阳");
                        le.Add("邵阳");
                        le.Add("岳阳");
                        le.Add("常德");
                        le.Add("张家界");
                        le.Add("益阳");
                        le.Add("郴州");
                        le.Add("永州");
                        le.Add("怀化");
                        le.Add("娄底");
                        le.Add("湘西土家族苗族自治州");
                        break;
                    }
                case "广东":
                    {
                        le.Add("广州");
                        le.Add("韶关");
                        le.Add("深圳");
                        le.Add("珠海");
                        le.Add("汕头");
                        le.Add("佛山");
                        le.Add("江门");
                        le.Add("湛江");
                        le.Add("茂名");
                        le.Add("肇庆");
                        le.Add("惠州");
                        le.Add("梅州");
                        le.Add("汕尾");
                        le.Add("河源");
                        le.Add("阳江");
                        le.Add("清远");
                        le.Add("东莞");
                        le.Add("中山");
                        le.Add("潮州");
                        le.Add("揭阳");
                        le.Add("云浮");
                        break;
                    }
                case "广西":
                    {
                        le.Add("南宁");
                        le.Add("柳州");
                        le.Add("桂林");
                        le.Add("梧州");
                        le.Add("北海");
                        le.Add("防城港");
                        le.Add("钦州");
                        le.Add("贵港");
                        le.Add("玉林");
                        le.Add("百色");
                        le.Add("贺州");
                        le.Add("河池");
                        le.Add("来宾");
                        le.Add("崇左");
                        break;
                    }
                // The names in this case are spelled as written here, and the later sort reorders
                // them like any other case.
                case "海南":
                    {
                        le.Add("白沙");
                        le.Add("保亭");
                        le.Add("昌江");
                        le.Add("澄迈");
                        le.Add("定安");
                        le.Add("东方");
                        le.Add("儋州");
                        le.Add("海口");
                        le.Add("乐东");
                        le.Add("临高");
                        le.Add("陵水");
                        le.Add("琼海");
                        le.Add("琼中");
                        le.Add("三沙");
                        le.Add("三亚");
                        le.Add("屯昌");
                        le.Add("万宁");
                        le.Add("五指山");
                        break;
                    }
                case "重庆":
                    {
                        le.Add("万州");
                        le.Add("涪陵");
                        le.Add("渝中");
                        le.Add("大渡口");
                        le.Add("江北");
                        le.Add("沙坪坝");
                        le.Add("九龙坡");
                        le.Add("南岸");
                        le.Add("北碚");
                        le.Add("万盛");
                        le.Add("双桥");
                        le.Add("渝北");
                        le.Add("巴南");
                        le.Add("黔江");
                        le.Add("长寿");
                        le.Add("江津");
                        le.Add("合川");
                        le.Add("永川");
                        le.Add("南川");
                        le.Add("綦江");
                        le.Add("潼南");
                        le.Add("铜梁");
                        le.Add("大足");
                        le.Add("荣昌");
                        le.Add("璧山");
                        le.Add("梁平");
                        le.Add("城口");
                        le.Add("丰都");
                        le.Add("垫江");
                        le.Add("武隆");
                        le.Add("忠");
                        le.Add("开");
                        le.Add("云阳");
                        le.Add("奉节");
                        le.Add("巫山");
                        le.Add("巫溪");
                        le.Add("石柱");
                        le.Add("秀山土家族苗族自治");
                        le.Add("酉阳土家族苗族自治");
                        le.Add("彭水苗族土家族自治");
                        break;
                    }
                case "四川":
                    {
                        le.Add("成都");
                        le.Add("自贡");
                        le.Add("攀枝花");
                        le.Add("泸州");
                        le.Add("德阳");
                        le.Add("绵阳");
                        le.Add("广元");
                        le.Add("遂宁");
                        le.Add("内江");
                        le.Add("乐山");
                        le.Add("南充");
                        le.Add("眉山");
                        le.Add("宜宾");
                        le.Add("广安");
                        le.Add("达州");
                        le.Add("雅安");
                        le.Add("巴中");
                        le.Add("资阳");
                        le.Add("阿坝州");
                        le.Add("甘孜藏族自治州");
                        le.Add("凉山州");
                        break;
                    }
                case "贵州":
                    {
                        le.Add("贵阳");
                        le.Add("六盘水");
                        le.Add("遵义");
                        le.Add("安顺");
                        le.Add("铜仁地区");
                        le.Add("黔西南州");
                        le.Add("毕节地区");
                        le.Add("黔东南苗族侗族自治州");
                        le.Add("黔南布依族苗族自治州");
                        break;
                    }
                case "云南":
                    {
                        le.Add("昆明");
                        le.Add("曲靖");
                        le.Add("玉溪");
                        le.Add("保山");
                        le.Add("昭通");
                        le.Add("丽江");
                        le.Add("思茅");
                        le.Add("临沧");
                        le.Add("楚雄州");
                        le.Add("红河州");
                        le.Add("文山州");
                        le.Add("西双版纳州");
                        le.Add("大理州");
                        le.Add("德宏州");
                        le.Add("怒江州");
                        le.Add("迪庆州");
                        break;
                    }
                case "西藏":
                    {
                        le.Add("拉萨");
                        le.Add("昌都地区");
                        le.Add("山南地区");
                        le.Add("日喀则地区");
                        le.Add("那曲地区");
                        le.Add("阿里地区");
                        le.Add("林芝地区");
                        break;
                    }
                case "陕西":
                    {
                        le.Add("西安");
                        le.Add("铜川");
                        le.Add("宝鸡");
                        le.Add("咸阳");
                        le.Add("渭南");
                        le.Add("延安");
                        le.Add("汉中");
                        le.Add("榆林");
                        le.Add("安康");
                        le.Add("商洛");
                        break;
                    }
                case "甘肃":
                    {
                        le.Add("兰州");
                        le.Add("嘉峪关");
                        le.Add("金昌");
                        le.Add("白银");
                        le.Add("天水");
                        le.Add("武威");
                        le.Add("张掖");
                        le.Add("平凉");
                        le.Add("酒泉");
                        le.Add("庆阳");
                        le.Add("定西");
                        le.Add("陇南");
                        le.Add("临夏州");
                        le.Add("甘南州");
                        break;
                    }
                case "青海":
                    {
                        le.Add("西宁");
                        le.Add("海东地区");
                        le.Add("海北州");
                        le.Add("黄南州");
                        le.Add("海南州");
                        le.Add("果洛州");
                        le.Add("玉树州");
                        le.Add("海西州");
                        break;
                    }
                case "宁夏":
                    {
                        le.Add("银川");
                        le.Add("石嘴山");
                        le.Add("吴忠");
                        le.Add("固原");
                        le.Add("中卫");
                        break;
                    }
                case "新疆":
                    {
                        le.Add("乌鲁木齐");
                        le.Add("克拉玛依");
                        le.Add("吐鲁番地区");
                        le.Add("哈密地区");
                        le.Add("昌吉州");
                        le.Add("博尔塔拉蒙古自治州");
                        le.Add("巴音郭楞蒙古自治州");
                        le.Add("阿克苏地区");
                        le.Add("克州");
                        le.Add("喀什地区");
                        le.Add("和田地区");
                        le.Add("伊犁州");
                        le.Add("塔城地区");
                        le.Add("阿勒泰地区");
                        break;
                    }
                // Names in this case and the two after it keep suffixes such as 区, 市 or 县 as part
                // of the string. That full text is what the caller receives.
                case "香港":
                    {
                        le.Add("北区");
                        le.Add("大埔区");
                        le.Add("东区");
                        le.Add("观塘区");
                        le.Add("黄大仙区");
                        le.Add("九龙城区");
                        le.Add("葵青区");
                        le.Add("离岛区");
                        le.Add("南区");
                        le.Add("荃湾区");
                        le.Add("深水埗区");
                        le.Add("沙田区");
                        le.Add("屯门区");
                        le.Add("湾仔区");
                        le.Add("西贡区");
                        le.Add("油尖旺区");
                        le.Add("元朗区");
                        le.Add("中西区");
                        break;
                    }
                case "澳门":
                    {
                        le.Add("大堂区");
                        le.Add("氹仔");
                        le.Add("风顺堂区");
                        le.Add("花地玛堂区");
                        le.Add("路环岛");
                        le.Add("圣安多尼堂区");
                        le.Add("望德堂区");
                        break;
                    }
                case "台湾":
                    {
                        le.Add("高雄市");
                        le.Add("花莲县");
                        le.Add("基隆市");
                        le.Add("金门县");
                        le.Add("嘉义市");
                        le.Add("嘉义县");
                        le.Add("连江县");
                        le.Add("苗栗县");
                        le.Add("南投县");
                        le.Add("屏东县");
                        le.Add("澎湖县");
                        le.Add("台北市");
                        le.Add("台东县");
                        le.Add("桃园县");
                        le.Add("台中市");
                        le.Add("新北市");
                        le.Add("新竹市");
                        le.Add("新竹县");
                        le.Add("云林县");
                        le.Add("宜兰县");
                        le.Add("彰化县");
                        break;
                    }
            }
            // Returns the filled list, or an empty one when no case matched.
            return le;
        }
    }
    /// <summary>
    /// A SeekBar that shows progress but ignores touch. The three constructors mirror SeekBar's, so
    /// it can be created in code or inflated from a layout, which uses the attribute-set overloads.
    /// </summary>
    public class CustomSeekBar : SeekBar
    {
        public CustomSeekBar(Context context) : base(context)
        {
        }
        public CustomSeekBar(Context context, Android.Util.IAttributeSet attr) : base(context, attr)
        {
        }
        public CustomSeekBar(Context context, Android.Util.IAttributeSet attr, int defstyle) : base(context, attr, defstyle)
        {
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Returning false handles no touch at all, so the user cannot drag the thumb; progress
            // only changes from code, and the event goes on to the parent view.
            return false;
        }
    }
    /// <summary>
    /// Shows a success summary for one of two flows, chosen by intent extras, and closes on the
    /// finish button.
    /// </summary>
    [Activity(Label = "activity_withdrawals_ok", Theme = "@style/Theme.MyHoloLight", ScreenOrientation = ScreenOrientation.Portrait)]
    public class activity_withdrawals_ok : ActivityBaseRegClose
    {
        /// <summary>
        /// All of these are looked up from the activity_withdrawals_ok layout; tvmoneydes is looked
        /// up but no text is set on it here.
        /// </summary>
        TextView title, tvstate, tvtimedes, tvtime, tvacountdes, tvacount, tvmoneydes, tvmoney;
        Button btnfinish;
        public activity_withdrawals_ok() { }
        public activity_withdrawals_ok(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        /// <summary>
        /// SetContentView has to come before InitView, and InitView before LoadData, because
        /// LoadData writes to the looked-up views.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_withdrawals_ok);
            InitView();
            LoadData();
            RegEvent();
        }
        void InitView()
        {
            title = FindViewById<TextView>(Resource.Id.title);
            tvstate = FindViewById<TextView>(Resource.Id.tvstate);
            tvtimedes = FindViewById<TextView>(Resource.Id.tvtimedes);
            tvtime = FindViewById<TextView>(Resource.Id.tvtime);
            tvacountdes = FindViewById<TextView>(Resource.Id.tvacountdes);
            tvacount = FindViewById<TextView>(Resource.Id.tvacount);
            tvmoneydes = FindViewById<TextView>(Resource.Id.tvmoneydes);
            tvmoney = FindViewById<TextView>(Resource.Id.tvmoney);
            btnfinish = FindViewById<Button>(Resource.Id.btnfinish);
        }
        void LoadData()
        {
            // "show" selects the screen mode: 1 is a withdrawal result and 2 is a top-up result.
            // Any other value, including a missing extra (0), leaves every text as the layout
            // defines it.
            int show = Intent.GetIntExtra("show", 0);
            // amount is read as an int and formatted by ToMoneyStr in both modes; a missing extra
            // shows the formatted value of 0.
            int amount = Intent.GetIntExtra("amount", 0);
            if (show == 1)
            {
                // Both strings are shown exactly as passed in; this code does no formatting of the
                // account or time.
                string act = Intent.GetStringExtra("account");
                string reachtime = Intent.GetStringExtra("reachtime");
                title.Text = "提现结果";
                tvstate.Text = "提现成功";
                tvtimedes.Text = "到账时间";
                tvtime.Text = reachtime;
                tvacountdes.Text = "收款账户";
                tvacount.Text = act;
                // The amount text is the currency sign followed by whatever ToMoneyStr returns for
                // the int amount.
                tvmoney.Text = "￥" + DecimalExtension.ToMoneyStr(amount);
            }
            else if (show == 2)
            {
                // An int cast to an enum accepts any value, so an undefined number becomes a
                // PayType that matches neither comparison below.
                PayType paytype = (PayType)Intent.GetIntExtra("paytype", 0);
                title.Text = "充值结果";
                tvstate.Text = "充值成功";
                tvtimedes.Text = "充值时间";
                // The top-up time shown is the device clock when this screen opens, not a time
                // passed in by the caller.
                tvtime.Text = DateTime.Now.ToString("yyyy-MM-dd H:mm");
                tvacountdes.Text = "充值方式";
                // Only Zhifubao and Weixin set the method text. Any other PayType, including the
                // default 0 when the extra is missing, leaves the layout's own text in tvacount.
                if (paytype == PayType.Alipay)
                {
                    tvacount.Text = "支付宝";
                }
                else if (paytype == PayType.Weixin)
                {
                    tvacount.Text = "微信";
                }
                // This line matches the money line of the first mode, so both modes show the
                // amount the same way.
                tvmoney.Text = "￥" + DecimalExtension.ToMoneyStr(amount);
                return;
            }
        }
        /// <summary>
        /// Only the finish button is wired; this screen has no back button handler of its own.
        /// </summary>
        void RegEvent()
        {
            btnfinish.Click += btnfinish_Click;
        }
        void btnfinish_Click(object sender, EventArgs e)
        {
            // Finishing always reports success with no data, whichever mode was shown.
            XmFinish(true, null);
        }
    }
    /// <summary>
    /// Binds LocationItem rows and marks exactly one position as chosen, with an icon and highlight
    /// colours. The list is shared with the caller and exposed publicly.
    /// </summary>
    public class LocationAdapter : BaseAdapter<LocationItem>
    {
        Activity context;
        /// <summary>
        /// Public so callers can read the items behind a row position. It is the caller's list
        /// instance, so changes to it appear after the next NotifyDataSetChanged.
        /// </summary>
        public List<LocationItem> locationlist;
        /// <summary>
        /// The only chosen-row state. It is a position, not an item, so if items are inserted or
        /// removed above it, the highlight stays on the same index.
        /// </summary>
        int chooseposition;
        public LocationAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
        /// <summary>
        /// Stores the references without copying or checking them.
        /// </summary>
        public LocationAdapter(Activity context, List<LocationItem> list)
        {
            this.context = context;
            this.locationlist = list;
        }
        /// <summary>
        /// NotifyDataSetChanged makes the list rebind its visible rows, so the old and new chosen
        /// rows are both redrawn.
        /// </summary>
        public void SetChoose(int chooseposition)
        {
            this.chooseposition = chooseposition;
            NotifyDataSetChanged();
        }
        /// <summary>
        /// Counts the shared list at each call, so it follows additions made by the caller.
        /// </summary>
        public override int Count
        {
            get
            {
                return locationlist.Count;
            }
        }

        /// <summary>
        /// As in the other adapters here, an item's id is simply its position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override LocationItem this[int index]
        {
            get { return locationlist[index]; }
        }
        /// <summary>
        /// A recycled view gets title, detail, visibility and both colours written on every call,
        /// so no state carries over from the row that used it before.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = locationlist[position];
            View view = convertView;
            LocationHolder holder;
            if (convertView == null)
            {
                // Inflated without attaching to parent; the ListView adds the returned row itself.
                view = context.LayoutInflater.Inflate(Resource.Layout.area_mylocation_item_adapter, parent, false);
                holder = new LocationHolder();
                holder.title = view.FindViewById<TextView>(Resource.Id.title);
                holder.detail = view.FindViewById<TextView>(Resource.Id.tvdetail);
                holder.ivchoose = view.FindViewById<ImageView>(Resource.Id.ivchoose);
                view.Tag = holder;
            }
            else
            {
                holder = (LocationHolder)view.Tag;
            }
            // Detail reads Street on LocationItem, so this shows the item's Street value.
            holder.title.Text = item.Title;
            holder.detail.Text = item.Detail;
            // chooseposition starts at the int default of 0, so the first row is shown as chosen
            // until SetChoose is called. Both branches set visibility and both text colours
            // because convertView may come from a row with the other state.
            if (chooseposition == position)
            {
                holder.ivchoose.Visibility = ViewStates.Visible;
                // Chosen rows use the lan colour for the title and halflan for the detail, both
                // read from resources on each bind.
                holder.title.SetTextColor(context.Resources.GetColor(Resource.Color.lan));
                holder.detail.SetTextColor(context.Resources.GetColor(Resource.Color.halflan));
            }
            else
            {
                // Invisible rather than Gone keeps the image's space, so titles stay aligned
                // whether or not a row is chosen.
                holder.ivchoose.Visibility = ViewStates.Invisible;
                // Unchosen rows use halfblack and gray, and these also overwrite any highlight a
                // recycled view still had.
                holder.title.SetTextColor(context.Resources.GetColor(Resource.Color.halfblack));
                holder.detail.SetTextColor(context.Resources.GetColor(Resource.Color.gray));
            }
            return view;
        }
    }
    /// <summary>
    /// Plain data for one location row. The constructor sets only the title and the street text;
    /// the coordinates stay 0.0 and Province and City stay null until assigned.
    /// </summary>
    public class LocationItem
    {
        public LocationItem(string title, string detail)
        {
            this.Title = title;
            this.Detail = detail;
        }
        /// <summary>
        /// The text LocationAdapter shows in the row's title view.
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Detail has no storage of its own. It reads and writes Street, so the constructor's
        /// detail argument ends up in Street, and setting either property changes both.
        /// </summary>
        public string Detail { get { return Street; } set { Street = value; } }
        /// <summary>
        /// Lat and Lng are not read by the adapter; they travel with the item for whoever consumes
        /// it.
        /// </summary>
        public double Lat { get; set; }
        public double Lng { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        /// <summary>
        /// The backing value behind Detail; writing either property changes what the other returns.
        /// </summary>
        public string Street { get; set; }
    }
    /// <summary>
    /// Holds the three views of a location row, kept in the row's Tag so GetView can avoid repeated
    /// lookups.
    /// </summary>
    public class LocationHolder : Java.Lang.Object
    {
        public TextView title, detail;
        public ImageView ivchoose;
    }
    /// <summary>
    /// Binds LTransactionItem rows, choosing the amount colour, arrow, marker and icon from each
    /// item's CType and PayType.
    /// </summary>
    [Activity(Label = "transaction_item_adapter")]
    public class transaction_item_adapter : BaseAdapter<LTransactionItem>
    {
        Activity context;
        /// <summary>
        /// Public and shared with the caller, like the lists in the other adapters in this file.
        /// </summary>
        public List<LTransactionItem> list;
        /// <summary>
        /// Screen density from the display metrics, used only in the constructor to turn dip sizes
        /// into pixels.
        /// </summary>
        float scale;
        int dealiconwidth;
        /// <summary>
        /// Built once in the constructor and passed to every remote icon load, so all such icons
        /// share one placeholder and one corner radius.
        /// </summary>
        DisplayImageOptions option;
        int rounder;
        public transaction_item_adapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
        public transaction_item_adapter(Activity context, List<LTransactionItem> list)
        {
            this.context = context;
            // The adapter keeps the caller's list, not a copy, so changes to it show after
            // NotifyDataSetChanged.
            this.list = list;
            // Screen density is read once here. Pixel sizes are therefore fixed for the adapter's
            // lifetime.
            DisplayMetrics metric = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(metric);
            scale = metric.Density;
            // The icon size is 54 dip converted with the screen density, and it is used as both
            // width and height of the loaded header image.
            dealiconwidth = DisplayUtil.dip2px(54, scale);
            // The corner radius is 2 dip in pixels and is baked into the display option built on
            // the next line, so every icon shown by this adapter shares it.
            rounder = DisplayUtil.dip2px(2, scale);
            // The imageloadingsquare drawable is handed to the option builder together with the
            // pixel radius.
            option = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.imageloadingsquare, rounder);
        }
        public override int Count
        {
            get
            {
                return list.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override LTransactionItem this[int index]
        {
            get { return list[index]; }
        }
        /// <summary>
        /// Row views are inflated once and then reused with a cached holder. Every branch below
        /// writes all the views it touches, so a reused row shows only the current item's state.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = list[position];
            LTransactionItemHolder holder;
            View view = convertView;
            if (convertView == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.transaction_item_adapter, parent, false);
                holder = new LTransactionItemHolder();
                holder.dealicon = view.FindViewById<ImageView>(Resource.Id.dealicon);
                holder.dealamount = view.FindViewById<TextView>(Resource.Id.dealamount);
                holder.dealname = view.FindViewById<TextView>(Resource.Id.dealname);
                holder.dealtime = view.FindViewById<TextView>(Resource.Id.dealtime);
                holder.increase = view.FindViewById<ImageView>(Resource.Id.increase);
                holder.reduce = view.FindViewById<ImageView>(Resource.Id.reduce);
                view.Tag = holder;
            }
            else
            {
                holder = (LTransactionItemHolder)view.Tag;
            }

            // Cash and Consume rows are outgoing: blue amount, down arrow and a visible reduce
            // marker. Every other type is incoming: red amount, up arrow and the marker removed.
            // Both branches set all three views because a recycled row still carries the previous
            // row's state.
            if (item.CType == AccountCType.GetCash || item.CType == AccountCType.PubTask)
            {
                // GetCash and PubTask rows take this branch: lan text colour, the colddown arrow
                // and a visible reduce view.
                holder.dealamount.SetTextColor(context.Resources.GetColor(Resource.Color.lan));
                holder.increase.SetImageResource(Resource.Drawable.account_arrow_colddown);
                holder.reduce.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.dealamount.SetTextColor(context.Resources.GetColor(Resource.Color.red));
                holder.increase.SetImageResource(Resource.Drawable.account_arrow_coldup);
                // Gone removes the marker's space from the layout, unlike Invisible, so incoming
                // rows lay out without it.
                holder.reduce.Visibility = ViewStates.Gone;
            }

            // Only Dispatch rows load a remote icon through the image loader, sized to the square
            // dealiconwidth. ConsumeBack uses a fixed local drawable, and all other types pick a
            // logo by PayType.
            if (item.CType == AccountCType.GetTask)
            {
                // GetTask rows pass DealIcon to the image loader with the shared option and a
                // square size of dealiconwidth on both sides.
                XmImageLoader.XmInstance.DisplayHeader(item.DealIcon, holder.dealicon, option, dealiconwidth, dealiconwidth);
            }
            else if (item.CType == AccountCType.CancelTask)
            {
                // CancelTask rows always show the paycenter drawable, whatever their PayType.
                holder.dealicon.SetImageResource(Resource.Drawable.paycenter);
            }
            else
            {
                // Rows with any other CType choose a local logo from PayType. Only Alipay, Weixin
                // and ObvoNo have cases, and the switch has no default branch.
                switch (item.PayType)
                {
                    case PayType.Alipay:
                        holder.dealicon.SetImageResource(Resource.Drawable.zhifubaologo);
                        break;
                    case PayType.Weixin:
                        holder.dealicon.SetImageResource(Resource.Drawable.weixinlogo);
                        break;
                    case PayType.ObvoNo:
                        holder.dealicon.SetImageResource(Resource.Drawable.yuclogo);
                        break;
                }
            }
            // A null DealName is replaced with an empty string so Html.FromHtml always gets a
            // string. The replacement is written back to the item, so it stays for later binds of
            // the same row.
            if (item.DealName == null)
            {
                item.DealName = "";
            }
            // FromHtml parses the name as HTML, so tags in DealName style the text and characters
            // such as < and & are read as markup rather than shown literally.
            holder.dealname.SetText(Html.FromHtml(item.DealName), TextView.BufferType.Spannable);
            // The time string is shown as stored on the item, without parsing or reformatting.
            holder.dealtime.Text = item.DealTime;
            // Amounts are always shown without a sign. Direction comes from the arrow image and
            // the reduce marker set above, so a negative DealAmount and a positive one with the
            // same magnitude print the same text.
            holder.dealamount.Text = Math.Abs(Convert.ToDecimal(item.DealAmount)).ToString();

            return view;
        }
    }
    /// <summary>
    /// Caches the six views of a transaction row. increase holds the arrow image and reduce is the
    /// marker whose visibility GetView toggles.
    /// </summary>
    public class LTransactionItemHolder : Java.Lang.Object
    {
        public ImageView dealicon;
        public TextView dealname, dealtime;
        public ImageView reduce, increase;
        public TextView dealamount;
    }
}
