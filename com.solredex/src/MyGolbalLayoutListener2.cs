/*
 * Same as MyGolbalLayoutListener but for chat_listview: after the first layout it records the
 * header content height, then removes itself so later layouts are ignored.
 */
using Android.Views;

namespace com.solredex
{

    

    public class MyGolbalLayoutListener2 : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private chat_listview lv;

        public MyGolbalLayoutListener2(chat_listview lv)
        {
            this.lv = lv;
        }

        public void OnGlobalLayout() {
            lv.mHeaderViewHeight = lv.mHeaderViewContent.Height;
            lv.mHeaderView.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);
        } 
    }
}
