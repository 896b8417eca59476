/*
 * Mirrors the Java class com/privaren/android/BuildConfig for .NET code. Debug is fixed as the
 * constant true. An instance is obtained in one of two ways: by wrapping a Java reference already
 * held, or by creating a new Java object through JNI.
 */
using System;
using Android.Runtime;

namespace Com.Privaren.Android
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.privaren.android']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/privaren/android/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {
		[Register ("DEBUG")]
		public const bool Debug = true;
		static IntPtr java_class_handle;
		/// <summary>
		/// Looks up the Java class on first use and caches its handle in java_class_handle, so
		/// later reads reuse it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/privaren/android/BuildConfig", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BuildConfig); }
		}

		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.privaren.android']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass gets a Java object created for its own type. Only an exact
				// BuildConfig uses the cached no-argument constructor ID below.
				if (GetType () != typeof (BuildConfig)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"), 
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor), 
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		static IntPtr id_ctor;
	}
}
