/*
 * Plain Java-object carriers; GetView puts a KitOutParmeter in a kick button's Tag so the click
 * handler recovers the target.
 */
namespace com.solredex
{
    using Android.Views;

    public class PraiseParameter : Java.Lang.Object
    {
        public long userId;
        public bool isPraise;
        public int position;
    }

    public class KitOutParmeter : Java.Lang.Object
    {
        public long obvonoid;
        public string nickname;
        public ViewGroup parent;
    }
}
