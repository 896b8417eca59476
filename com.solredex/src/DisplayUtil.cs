/*
 * Performs the same dp/sp to pixel conversions without a Context: the caller supplies the scale
 * factor. Each method adds 0.5 before truncating to int to round non-negative results.
 */
using Android.Content;

namespace com.solredex
{
	public static class DisplayUtil
	{
		/// <summary>  
		/// 根据手机的分辨率将px转成为dp  
		/// </summary>  
		public static int px2dip(float pxValue, float scale){  
    		// Example: 45 px at scale 1.5 gives 30 + 0.5 = 30.5, truncated to 30 dp.
    		return (int) (pxValue / scale + 0.5f);  
		} 
	
		/// <summary>  
		/// 根据手机的分辨率将dp转成为px  
		/// </summary>  
		public static int dip2px(float dipValue, float scale){  
    		return (int) (dipValue * scale + 0.5f);  
		} 
		
		/// <summary>  
		/// 将pxValue转为sp值，保证文字大小不变  
		/// </summary>  
		public static int px2sp(float pxValue, float fontScale){  
    		return (int) (pxValue / fontScale + 0.5f);  
		} 
			
		/// <summary>  
		/// 将spValue转为px值，保证文字大小不变  
		/// </summary>  
		public static int sp2px(float spValue, float fontScale){  
    		return (int) (spValue * fontScale + 0.5f);  
		} 
	}
}
