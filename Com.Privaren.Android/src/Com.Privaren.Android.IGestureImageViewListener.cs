// Binding of the Java interface com.privaren.android.GestureImageViewListener, written in the generator's form (no invoker: nothing wraps a Java-side listener here).
using System;
using Android.Runtime;

namespace Com.Privaren.Android {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.privaren.android']/interface[@name='GestureImageViewListener']"
	[Register ("com/privaren/android/GestureImageViewListener", DoNotGenerateAcw=true)]
	public partial interface IGestureImageViewListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/interface[@name='GestureImageViewListener']/method[@name='onPosition' and count(parameter)=2]"
		[Register ("onPosition", "(FF)V", "")]
		void OnPosition (float p0, float p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/interface[@name='GestureImageViewListener']/method[@name='onScale' and count(parameter)=1]"
		[Register ("onScale", "(F)V", "")]
		void OnScale (float p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.privaren.android']/interface[@name='GestureImageViewListener']/method[@name='onTouch' and count(parameter)=2]"
		[Register ("onTouch", "(FF)V", "")]
		void OnTouch (float p0, float p1);
	}

	public partial class PositionEventArgs : global::System.EventArgs {

		/// <summary>
		/// Carries the two floats from OnPosition to OnPositionHandler subscribers in the same
		/// order. Both are read-only after construction.
		/// </summary>
		public PositionEventArgs (float p0, float p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		float p0;
		public float P0 {
			get { return p0; }
		}

		float p1;
		public float P1 {
			get { return p1; }
		}
	}

	public partial class ScaleEventArgs : global::System.EventArgs {

		/// <summary>
		/// Holds the single float from OnScale and exposes it as P0.
		/// </summary>
		public ScaleEventArgs (float p0)
		{
			this.p0 = p0;
		}

		float p0;
		public float P0 {
			get { return p0; }
		}
	}

	public partial class TouchEventArgs : global::System.EventArgs {

		/// <summary>
		/// Carries the two floats from OnTouch in the same order. It has the same shape as
		/// PositionEventArgs but is a distinct type, so touch and position handlers cannot be
		/// swapped.
		/// </summary>
		public TouchEventArgs (float p0, float p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		float p0;
		public float P0 {
			get { return p0; }
		}

		float p1;
		public float P1 {
			get { return p1; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/privaren/android/GestureImageViewListenerImplementor")]
	internal sealed partial class IGestureImageViewListenerImplementor : global::Java.Lang.Object, IGestureImageViewListener {

		/// <summary>
		/// The object given at construction, forwarded as the sender of every position, scale and
		/// touch event.
		/// </summary>
		object sender;

		/// <summary>
		/// Starts a Java peer of type mono/com/privaren/android/GestureImageViewListenerImplementor
		/// by its no-argument signature. The base owns the local reference, and
		/// FinishCreateInstance runs the Java constructor before sender is set.
		/// </summary>
		public IGestureImageViewListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/privaren/android/GestureImageViewListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<PositionEventArgs> OnPositionHandler;
#pragma warning restore 0649

		/// <summary>
		/// Reads the handler into a local before the null check so the check and the call see the
		/// same delegate. A new PositionEventArgs is built for each callback.
		/// </summary>
		public void OnPosition (float p0, float p1)
		{
			var __h = OnPositionHandler;
			if (__h != null)
				__h (sender, new PositionEventArgs (p0, p1));
		}

#pragma warning disable 0649
		public EventHandler<ScaleEventArgs> OnScaleHandler;
#pragma warning restore 0649

		/// <summary>
		/// For example, OnScale(1.5f) gives subscribers an event whose P0 is 1.5. With no handler
		/// set, nothing happens.
		/// </summary>
		public void OnScale (float p0)
		{
			var __h = OnScaleHandler;
			if (__h != null)
				__h (sender, new ScaleEventArgs (p0));
		}

#pragma warning disable 0649
		public EventHandler<TouchEventArgs> OnTouchHandler;
#pragma warning restore 0649

		/// <summary>
		/// Same pattern as OnPosition, but the values are wrapped in TouchEventArgs.
		/// </summary>
		public void OnTouch (float p0, float p1)
		{
			var __h = OnTouchHandler;
			if (__h != null)
				__h (sender, new TouchEventArgs (p0, p1));
		}

		/// <summary>
		/// True only when all three handler fields are null. For example, with only OnScaleHandler
		/// set it returns false.
		/// </summary>
		internal static bool __IsEmpty (IGestureImageViewListenerImplementor value)
		{
			return value.OnPositionHandler == null && value.OnScaleHandler == null && value.OnTouchHandler == null;
		}
	}
}
