// Binding of the Java interface com.privaren.android.ZoomAnimationListener, written in the generator's form (no invoker: nothing wraps a Java-side listener here).
using System;
using Android.Runtime;

namespace Com.Privaren.Android {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.privaren.android']/interface[@name='ZoomAnimationListener']"
	[Register ("com/privaren/android/ZoomAnimationListener", DoNotGenerateAcw=true)]
	public partial interface IZoomAnimationListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/interface[@name='ZoomAnimationListener']/method[@name='onComplete' and count(parameter)=0]"
		[Register ("onComplete", "()V", "")]
		void OnComplete ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/interface[@name='ZoomAnimationListener']/method[@name='onZoom' and count(parameter)=3]"
		[Register ("onZoom", "(FFF)V", "")]
		void OnZoom (float p0, float p1, float p2);
	}

	public partial class ZoomEventArgs : global::System.EventArgs {

		/// <summary>
		/// Keeps the three floats in the order Java's onZoom passed them, as P0, P1 and P2.
		/// </summary>
		public ZoomEventArgs (float p0, float p1, float p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		float p0;
		public float P0 {
			get { return p0; }
		}

		float p1;
		public float P1 {
			get { return p1; }
		}

		float p2;
		public float P2 {
			get { return p2; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/privaren/android/ZoomAnimationListenerImplementor")]
	internal sealed partial class IZoomAnimationListenerImplementor : global::Java.Lang.Object, IZoomAnimationListener {

		/// <summary>
		/// Passed as the sender of both handlers' calls; set once by the constructor.
		/// </summary>
		object sender;

		/// <summary>
		/// Creation runs in two steps: the Java peer of the registered implementor class is
		/// allocated and its local reference handed to the base, then the no-argument Java
		/// constructor runs on Handle.
		/// </summary>
		public IZoomAnimationListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/privaren/android/ZoomAnimationListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		/// <summary>
		/// Called with a fresh empty EventArgs on each OnComplete; while it is null, completion is
		/// ignored.
		/// </summary>
		public EventHandler OnCompleteHandler;
#pragma warning restore 0649

		public void OnComplete ()
		{
			// Local copy, so the null check and the call see the same delegate.
			var __h = OnCompleteHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

#pragma warning disable 0649
		/// <summary>
		/// Receives each onZoom's three floats wrapped in a new ZoomEventArgs.
		/// </summary>
		public EventHandler<ZoomEventArgs> OnZoomHandler;
#pragma warning restore 0649

		public void OnZoom (float p0, float p1, float p2)
		{
			var __h = OnZoomHandler;
			if (__h != null)
				__h (sender, new ZoomEventArgs (p0, p1, p2));
		}

		/// <summary>
		/// Empty only when both handlers are null: with OnCompleteHandler set and OnZoomHandler
		/// null the result is false, so one remaining handler is enough to make it non-empty.
		/// </summary>
		internal static bool __IsEmpty (IZoomAnimationListenerImplementor value)
		{
			return value.OnCompleteHandler == null && value.OnZoomHandler == null;
		}
	}
}
