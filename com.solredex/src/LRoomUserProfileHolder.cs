/*
 * Holds the views of one room-user card, so the adapter looks them up once when a row is inflated
 * and reads them back from the row's Tag when the row is reused.
 */
using Android.Widget;
using Java.Lang;

namespace com.solredex
{
    /// <summary>
    /// Derives from Java.Lang.Object because a view's Tag only accepts Java objects.
    /// </summary>
    public class LRoomUserProfileHolder : Object
    {
        public ImageView layoutbg;
        public ImageView ivdelete;
        public ImageView headimg;
        public TextView tvnickname;
        public LinearLayout layoutsex;
        public TextView tvage;
        public ImageView ivsex;
        public TextView tvdistance;
        public TextView tvtime;
        public TextView tvtohimcenter;
        public TextView tvsignature;
        public ImageView ivcredit1;
        public ImageView ivcredit2;
        public ImageView ivcredit3;
        public ImageView ivcredit4;
        public ImageView ivcredit5;
        public TextView liveaddress;
        public LinearLayout btnchosehime;
        public LinearLayout layoutverifiedrealname;
        public TextView tvchoise;
        public LinearLayout btnout;
        public LinearLayout layoutoper;
        public LinearLayout layoutinfo;

        public LinearLayout layoutgocenter;
    }
}
