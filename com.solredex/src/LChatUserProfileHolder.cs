/*
 * Holds the view references of one user card, so a reused row does not repeat its FindViewById
 * lookups.
 */
namespace com.solredex
{
    using Android.Runtime;
    using Android.Widget;
    using Java.Lang;
    using System;

    /// <summary>
    /// GetView fills every field once when it inflates a row, then keeps the holder in the row's
    /// Tag. Extending Java.Lang.Object lets the holder be assigned to View.Tag.
    /// </summary>
    public class LChatUserProfileHolder : Java.Lang.Object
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
        /// <summary>
        /// ivcredit1 to ivcredit5 form the star row; GetView shows one to five of them depending on
        /// the star count.
        /// </summary>
        public ImageView ivcredit1;
        public ImageView ivcredit2;
        public ImageView ivcredit3;
        public ImageView ivcredit4;
        public ImageView ivcredit5;
        public TextView liveaddress;
        public LinearLayout btnlike;
        public LinearLayout layoutverifiedrealname;
        public TextView tvlike;
        public LinearLayout btnout;
        public LinearLayout layoutoper;
        public LinearLayout layoutinfo;
        public LinearLayout layoutcenter;
    }
}
