/*
 * Converts between dp or sp and pixels using the density of the given context. It scales the
 * value, adds 0.5 and truncates to int, which rounds non-negative results to the nearest whole
 * pixel.
 */
using Android.Content;

namespace com.solredex
{
    public class DensityUtil
    {
        /**
         * 根据手机的分辨率从 dip 的单位 转成为 px(像素)
         */
        public static int dip2px(Context context, float dipValue)
        {
            // Example: density 1.5 and 15 dip gives 22.5 + 0.5 = 23.0, so 23 px; density 2.0 and
            // 10 dip gives 20.5, truncated to 20.
            float scale = context.Resources.DisplayMetrics.Density;
            return (int)(dipValue * scale + 0.5f);
        }

        /**
         * 根据手机的分辨率从 px(像素) 的单位 转成为 dip
         */
        public static int px2dip(Context context, float pxValue)
        {
            float scale = context.Resources.DisplayMetrics.Density;
            return (int)(pxValue / scale + 0.5f);
        }

        /**
         * 根据手机的分辨率从 px(像素) 的单位 转成为 sp
         */
        public static int px2sp(Context context, float pxValue)
        {
            // The scale read here is Density, the same one the dip methods use, so px2sp and sp2px
            // return the same numbers as px2dip and dip2px.
            float fontScale = context.Resources.DisplayMetrics.Density;
            return (int)(pxValue / fontScale + 0.5f);
        }

        /**
         * 根据手机的分辨率从 sp 的单位 转成为 px(像素)
         */
        public static int sp2px(Context context, float spValue)
        {
            float fontScale = context.Resources.DisplayMetrics.Density;
            return (int)(spValue * fontScale + 0.5f);
        }
    }
}
