/*
 * Pairs a room member's profile with the master and selection flags that the card adapter reads,
 * and carries the view references and image settings passed to its constructor.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Assist;
using com.solredex.controls;
using Obvono.AndroidDriver;
using Obvono.Shared;
using Obvono.Enums;
using Android.Graphics;

namespace com.solredex
{
    public class UserHolder
    {
        public bool IsMaster{ get; set; }
        public LRoomUserProfile Info{ get; set; }

        public DisplayImageOptions HeadOption{ get; set; }

        public ImageView Head{ get; set; }

        public int HeadWidth{ get; set; }

        public ImageView Sex{ get; set; }

        public TextView Distance{ get; set; }

        public int SelectedGreen{ get; set; }

        public bool IsSelected{ get; set; }

        /// <summary>
        /// Only stores the given views and settings; Info, IsMaster and IsSelected keep their
        /// defaults (null, false, false) until the caller sets them, and the adapter counts an
        /// entry only once its Info is set.
        /// </summary>
        public UserHolder(ImageView head, ImageView sex, TextView distance, DisplayImageOptions headOption, int headWidth, int selectedgreen)
        {
            Head = head;
            Sex = sex;
            Distance = distance;
            HeadOption = headOption;
            HeadWidth = headWidth;
            SelectedGreen = selectedgreen;
        }
    }
}
