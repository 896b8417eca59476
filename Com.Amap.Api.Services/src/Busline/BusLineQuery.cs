/*
 * Wraps a Java bus-line query object so managed code can create one, read and write its category,
 * city, page number, page size and query string, and compare two queries, all by forwarding each
 * call through JNI to the Java methods named in the strings below. Each member lazily looks up and
 * caches a JNI class, method or field id in a static field, then calls through the instance's
 * Handle. The static cb_ delegates and n_ methods carry calls the other way, from Java into
 * managed overrides. The nested SearchType wraps the Java enum used as the category, with its own
 * class reference, its two constants, ValueOf and Values.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Amap.Api.Services.Busline {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']"
	[Register ("com/amap/api/services/busline/BusLineQuery", DoNotGenerateAcw=true)]
	public class BusLineQuery : Java.Lang.Object {
		/// <summary>
		/// Cached JNI reference to the Java class; zero until class_ref first fills it through the
		/// ref argument.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass resolves the class on the first read and stores the result in
		/// java_class_handle, so later reads reuse the stored reference instead of searching again.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/amap/api/services/busline/BusLineQuery", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class whose own method bodies the property accessors call nonvirtually
		/// when the managed instance is a subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with GetType() in every accessor: equality means the object is exactly this
		/// wrapper type, so a plain virtual JNI call is used.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (BusLineQuery); }
		}

		/// <summary>
		/// Used when wrapping a Java instance that already exists; transfer says whether this
		/// wrapper takes over the given reference or leaves it to the caller.
		/// </summary>
		protected BusLineQuery (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached id of the three-argument Java constructor, looked up on first use by the
		/// exact-type construction path only.
		/// </summary>
		static IntPtr id_ctor_Ljava_lang_String_Lcom_amap_api_services_busline_BusLineQuery_SearchType_Ljava_lang_String_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/constructor[@name='BusLineQuery' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.amap.api.services.busline.BusLineQuery.SearchType'] and parameter[3][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;Lcom/amap/api/services/busline/BusLineQuery$SearchType;Ljava/lang/String;)V", "")]
		public unsafe BusLineQuery (string p0, global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType p1, string p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle here means the Java object already exists and is bound to this
			// wrapper, so creating a second one must be skipped.
			if (Handle != IntPtr.Zero)
				return;

			// Both strings become JNI local references that the finally block deletes on every
			// exit, including the early return and any exception.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// The three JNI arguments keep the Java constructor's order: string, SearchType
				// (passed by its handle), string.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (native_p2);
				// A managed subclass needs a Java peer of the subclass's own Java type, so
				// construction goes by the managed type and the signature string instead of this
				// class's cached constructor id.
				if (GetType () != typeof (BusLineQuery)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;Lcom/amap/api/services/busline/BusLineQuery$SearchType;Ljava/lang/String;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// StartCreateInstance allocates the Java object and FinishCreateInstance runs
					// its constructor once the handle is set, so Java callbacks made during
					// construction can already find this wrapper.
					JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;Lcom/amap/api/services/busline/BusLineQuery$SearchType;Ljava/lang/String;)V", __args);
					return;
				}

				// Lazy lookup: only the first exact-type construction pays for GetMethodID, and
				// every later one reuses the stored id.
				if (id_ctor_Ljava_lang_String_Lcom_amap_api_services_busline_BusLineQuery_SearchType_Ljava_lang_String_ == IntPtr.Zero)
					id_ctor_Ljava_lang_String_Lcom_amap_api_services_busline_BusLineQuery_SearchType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;Lcom/amap/api/services/busline/BusLineQuery$SearchType;Ljava/lang/String;)V");
				// TransferLocalRef lets SetHandle take ownership of the local reference returned
				// by StartCreateInstance, so it is not deleted here.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_Lcom_amap_api_services_busline_BusLineQuery_SearchType_Ljava_lang_String_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_Lcom_amap_api_services_busline_BusLineQuery_SearchType_Ljava_lang_String_, __args);
			} finally {
				// Only the two argument strings are released here; the new object's reference is
				// owned by the wrapper through SetHandle.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		/// <summary>
		/// Created once and reused; the Register attribute on the Category getter names
		/// GetGetCategoryHandler, through which Java obtains this delegate when binding the native
		/// getCategory of a managed subclass.
		/// </summary>
		static Delegate cb_getCategory;
		static Delegate GetGetCategoryHandler ()
		{
			if (cb_getCategory == null)
				cb_getCategory = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCategory);
			return cb_getCategory;
		}

		/// <summary>
		/// Entry point for a Java call to getCategory on a managed subclass: it finds the managed
		/// wrapper for the Java this pointer without taking ownership, then reads the virtual
		/// Category so any managed override runs.
		/// </summary>
		static IntPtr n_GetCategory (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java expects a JNI reference back, so the managed SearchType is turned into a new
			// local handle for the Java caller.
			return JNIEnv.ToLocalJniHandle (__this.Category);
		}

		static Delegate cb_setCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_;
		static Delegate GetSetCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_Handler ()
		{
			if (cb_setCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_ == null)
				cb_setCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_);
			return cb_setCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_;
		}

		static void n_SetCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer because the argument reference belongs to the JNI call frame, not to
			// the wrapper that GetObject returns.
			global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Category = p0;
		}

		/// <summary>
		/// Method ids for the virtual path, looked up once against class_ref; zero means not yet
		/// resolved.
		/// </summary>
		static IntPtr id_getCategory;
		static IntPtr id_setCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_;
		/// <summary>
		/// Gets or sets the query's SearchType by calling the Java getCategory and setCategory
		/// methods.
		/// </summary>
		public virtual unsafe global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType Category {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='getCategory' and count(parameter)=0]"
			[Register ("getCategory", "()Lcom/amap/api/services/busline/BusLineQuery$SearchType;", "GetGetCategoryHandler")]
			get {
				if (id_getCategory == IntPtr.Zero)
					id_getCategory = JNIEnv.GetMethodID (class_ref, "getCategory", "()Lcom/amap/api/services/busline/BusLineQuery$SearchType;");
				// Exact type: virtual call with the cached id. Subclass: nonvirtual call to the
				// Java class's own getCategory, with the id looked up on each call. For example, a
				// managed override of Category that calls base.Category takes the nonvirtual
				// branch; a virtual call would reach the Java subclass, come back through
				// n_GetCategory to the override, and repeat without end.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType> (JNIEnv.CallObjectMethod  (Handle, id_getCategory), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCategory", "()Lcom/amap/api/services/busline/BusLineQuery$SearchType;")), JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='setCategory' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.busline.BusLineQuery.SearchType']]"
			[Register ("setCategory", "(Lcom/amap/api/services/busline/BusLineQuery$SearchType;)V", "GetSetCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_Handler")]
			set {
				if (id_setCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_ == IntPtr.Zero)
					id_setCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_ = JNIEnv.GetMethodID (class_ref, "setCategory", "(Lcom/amap/api/services/busline/BusLineQuery$SearchType;)V");

				// The SearchType argument is passed through its JNI handle; no local reference is
				// created here, so the setter needs no finally block.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setCategory_Lcom_amap_api_services_busline_BusLineQuery_SearchType_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCategory", "(Lcom/amap/api/services/busline/BusLineQuery$SearchType;)V"), __args);
			}
		}

		/// <summary>
		/// Same lazy delegate caching as cb_getCategory, bound through GetGetCityHandler named on
		/// the City getter.
		/// </summary>
		static Delegate cb_getCity;
		static Delegate GetGetCityHandler ()
		{
			if (cb_getCity == null)
				cb_getCity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCity);
			return cb_getCity;
		}

		static IntPtr n_GetCity (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is copied into a new Java string whose local reference is handed
			// back to the Java caller.
			return JNIEnv.NewString (__this.City);
		}

		static Delegate cb_setCity_Ljava_lang_String_;
		static Delegate GetSetCity_Ljava_lang_String_Handler ()
		{
			if (cb_setCity_Ljava_lang_String_ == null)
				cb_setCity_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCity_Ljava_lang_String_);
			return cb_setCity_Ljava_lang_String_;
		}

		static void n_SetCity_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string without releasing the caller's
			// reference.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.City = p0;
		}

		static IntPtr id_getCity;
		static IntPtr id_setCity_Ljava_lang_String_;
		public virtual unsafe string City {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='getCity' and count(parameter)=0]"
			[Register ("getCity", "()Ljava/lang/String;", "GetGetCityHandler")]
			get {
				if (id_getCity == IntPtr.Zero)
					id_getCity = JNIEnv.GetMethodID (class_ref, "getCity", "()Ljava/lang/String;");
				// GetString with TransferLocalRef copies the returned Java string and then
				// releases its local reference, so no handle leaks per read.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getCity), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCity", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='setCity' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setCity", "(Ljava/lang/String;)V", "GetSetCity_Ljava_lang_String_Handler")]
			set {
				if (id_setCity_Ljava_lang_String_ == IntPtr.Zero)
					id_setCity_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setCity", "(Ljava/lang/String;)V");

				// The managed value becomes a temporary Java string, alive only for the duration
				// of the call.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setCity_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCity", "(Ljava/lang/String;)V"), __args);
				} finally {
					// Deleted even when the Java setter throws, so repeated sets do not pile up
					// local references.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate cb_getPageNumber;
		static Delegate GetGetPageNumberHandler ()
		{
			if (cb_getPageNumber == null)
				cb_getPageNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPageNumber);
			return cb_getPageNumber;
		}

		/// <summary>
		/// Ints cross JNI as plain values, so unlike the object and string callbacks no handle
		/// conversion is needed on return.
		/// </summary>
		static int n_GetPageNumber (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PageNumber;
		}

		static Delegate cb_setPageNumber_I;
		static Delegate GetSetPageNumber_IHandler ()
		{
			if (cb_setPageNumber_I == null)
				cb_setPageNumber_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetPageNumber_I);
			return cb_setPageNumber_I;
		}

		static void n_SetPageNumber_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PageNumber = p0;
		}

		static IntPtr id_getPageNumber;
		static IntPtr id_setPageNumber_I;
		/// <summary>
		/// Gets or sets the page number through the Java getPageNumber and setPageNumber methods;
		/// the value is passed through unchanged, and any range rule is left to the Java side.
		/// </summary>
		public virtual unsafe int PageNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='getPageNumber' and count(parameter)=0]"
			[Register ("getPageNumber", "()I", "GetGetPageNumberHandler")]
			get {
				if (id_getPageNumber == IntPtr.Zero)
					id_getPageNumber = JNIEnv.GetMethodID (class_ref, "getPageNumber", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getPageNumber);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPageNumber", "()I"));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='setPageNumber' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setPageNumber", "(I)V", "GetSetPageNumber_IHandler")]
			set {
				if (id_setPageNumber_I == IntPtr.Zero)
					id_setPageNumber_I = JNIEnv.GetMethodID (class_ref, "setPageNumber", "(I)V");
				// A primitive int argument needs no local reference, hence no try/finally around
				// the call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setPageNumber_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPageNumber", "(I)V"), __args);
			}
		}

		static Delegate cb_getPageSize;
		static Delegate GetGetPageSizeHandler ()
		{
			if (cb_getPageSize == null)
				cb_getPageSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPageSize);
			return cb_getPageSize;
		}

		static int n_GetPageSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PageSize;
		}

		static Delegate cb_setPageSize_I;
		static Delegate GetSetPageSize_IHandler ()
		{
			if (cb_setPageSize_I == null)
				cb_setPageSize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetPageSize_I);
			return cb_setPageSize_I;
		}

		static void n_SetPageSize_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PageSize = p0;
		}

		static IntPtr id_getPageSize;
		static IntPtr id_setPageSize_I;
		/// <summary>
		/// Gets or sets the page size through the Java getPageSize and setPageSize methods, with
		/// the same dispatch rule as the other properties.
		/// </summary>
		public virtual unsafe int PageSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='getPageSize' and count(parameter)=0]"
			[Register ("getPageSize", "()I", "GetGetPageSizeHandler")]
			get {
				if (id_getPageSize == IntPtr.Zero)
					id_getPageSize = JNIEnv.GetMethodID (class_ref, "getPageSize", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getPageSize);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPageSize", "()I"));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='setPageSize' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setPageSize", "(I)V", "GetSetPageSize_IHandler")]
			set {
				if (id_setPageSize_I == IntPtr.Zero)
					id_setPageSize_I = JNIEnv.GetMethodID (class_ref, "setPageSize", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setPageSize_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPageSize", "(I)V"), __args);
			}
		}

		static Delegate cb_getQueryString;
		static Delegate GetGetQueryStringHandler ()
		{
			if (cb_getQueryString == null)
				cb_getQueryString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetQueryString);
			return cb_getQueryString;
		}

		static IntPtr n_GetQueryString (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// As with City, the managed result is returned to Java as a freshly created local
			// string reference.
			return JNIEnv.NewString (__this.QueryString);
		}

		static Delegate cb_setQueryString_Ljava_lang_String_;
		static Delegate GetSetQueryString_Ljava_lang_String_Handler ()
		{
			if (cb_setQueryString_Ljava_lang_String_ == null)
				cb_setQueryString_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetQueryString_Ljava_lang_String_);
			return cb_setQueryString_Ljava_lang_String_;
		}

		static void n_SetQueryString_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.QueryString = p0;
		}

		static IntPtr id_getQueryString;
		static IntPtr id_setQueryString_Ljava_lang_String_;
		public virtual unsafe string QueryString {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='getQueryString' and count(parameter)=0]"
			[Register ("getQueryString", "()Ljava/lang/String;", "GetGetQueryStringHandler")]
			get {
				if (id_getQueryString == IntPtr.Zero)
					id_getQueryString = JNIEnv.GetMethodID (class_ref, "getQueryString", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getQueryString), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getQueryString", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='setQueryString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setQueryString", "(Ljava/lang/String;)V", "GetSetQueryString_Ljava_lang_String_Handler")]
			set {
				if (id_setQueryString_Ljava_lang_String_ == IntPtr.Zero)
					id_setQueryString_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setQueryString", "(Ljava/lang/String;)V");

				// The temporary Java string is released in the finally block below on both normal
				// and exceptional exit.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setQueryString_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setQueryString", "(Ljava/lang/String;)V"), __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate cb_weakEquals_Lcom_amap_api_services_busline_BusLineQuery_;
		static Delegate GetWeakEquals_Lcom_amap_api_services_busline_BusLineQuery_Handler ()
		{
			if (cb_weakEquals_Lcom_amap_api_services_busline_BusLineQuery_ == null)
				cb_weakEquals_Lcom_amap_api_services_busline_BusLineQuery_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_WeakEquals_Lcom_amap_api_services_busline_BusLineQuery_);
			return cb_weakEquals_Lcom_amap_api_services_busline_BusLineQuery_;
		}

		/// <summary>
		/// Java calls this for a managed subclass: both the receiver and the argument are mapped to
		/// managed wrappers, then the virtual WeakEquals runs so an override can decide.
		/// </summary>
		static bool n_WeakEquals_Lcom_amap_api_services_busline_BusLineQuery_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Amap.Api.Services.Busline.BusLineQuery __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Amap.Api.Services.Busline.BusLineQuery p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.WeakEquals (p0);
			return __ret;
		}

		/// <summary>
		/// Cached id for the Java weakEquals, which takes another query and returns a Java boolean.
		/// The method is protected virtual, so only subclasses call or override it, and the result
		/// comes straight from Java.
		/// </summary>
		static IntPtr id_weakEquals_Lcom_amap_api_services_busline_BusLineQuery_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery']/method[@name='weakEquals' and count(parameter)=1 and parameter[1][@type='com.amap.api.services.busline.BusLineQuery']]"
		[Register ("weakEquals", "(Lcom/amap/api/services/busline/BusLineQuery;)Z", "GetWeakEquals_Lcom_amap_api_services_busline_BusLineQuery_Handler")]
		protected virtual unsafe bool WeakEquals (global::Com.Amap.Api.Services.Busline.BusLineQuery p0)
		{
			if (id_weakEquals_Lcom_amap_api_services_busline_BusLineQuery_ == IntPtr.Zero)
				id_weakEquals_Lcom_amap_api_services_busline_BusLineQuery_ = JNIEnv.GetMethodID (class_ref, "weakEquals", "(Lcom/amap/api/services/busline/BusLineQuery;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			bool __ret;
			// Same split as the properties: the virtual call for the exact type, and the
			// nonvirtual Java base body for subclasses, so an override calling base does not loop
			// back into itself.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod  (Handle, id_weakEquals_Lcom_amap_api_services_busline_BusLineQuery_, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "weakEquals", "(Lcom/amap/api/services/busline/BusLineQuery;)Z"), __args);
			return __ret;
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery.SearchType']"
		[Register ("com/amap/api/services/busline/BusLineQuery$SearchType", DoNotGenerateAcw=true)]
		public sealed class SearchType : global::Java.Lang.Enum {
			/// <summary>
			/// Cached static field id for the Java BY_LINE_ID constant; the nested enum wrapper
			/// resolves it against its own class_ref.
			/// </summary>
			static IntPtr BY_LINE_ID_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery.SearchType']/field[@name='BY_LINE_ID']"
			[Register ("BY_LINE_ID")]
			public static global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType ByLineId {
				get {
					if (BY_LINE_ID_jfieldId == IntPtr.Zero)
						BY_LINE_ID_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BY_LINE_ID", "Lcom/amap/api/services/busline/BusLineQuery$SearchType;");
					// The static field is read from Java on every access; only the field id is
					// cached, not the constant's value.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, BY_LINE_ID_jfieldId);
					// TransferLocalRef lets GetObject own and release the local reference returned
					// by GetStaticObjectField.
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr BY_LINE_NAME_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery.SearchType']/field[@name='BY_LINE_NAME']"
			[Register ("BY_LINE_NAME")]
			public static global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType ByLineName {
				get {
					if (BY_LINE_NAME_jfieldId == IntPtr.Zero)
						BY_LINE_NAME_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BY_LINE_NAME", "Lcom/amap/api/services/busline/BusLineQuery$SearchType;");
					// Same read pattern as ByLineId, for the BY_LINE_NAME constant.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, BY_LINE_NAME_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// This nested field and class_ref hide the outer class's members of the same names, so
			/// every lookup inside SearchType resolves against the enum's Java class, not the query
			/// class.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/amap/api/services/busline/BusLineQuery$SearchType", ref java_class_handle);
				}
			}

			/// <summary>
			/// Used by the inherited enum plumbing to pick the Java class for nonvirtual calls.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SearchType); }
			}

			/// <summary>
			/// Internal because instances come only from wrapping existing Java enum values, as in
			/// the getters and ValueOf below.
			/// </summary>
			internal SearchType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery.SearchType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/amap/api/services/busline/BusLineQuery$SearchType;", "")]
			public static unsafe global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType ValueOf (string p0)
			{
				// Calls the Java enum's static valueOf, which maps a constant name to its value;
				// by standard Java enum rules an unknown name makes the Java side throw instead of
				// returning.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/amap/api/services/busline/BusLineQuery$SearchType;");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// The returned local reference is owned and released by GetObject, while the
					// argument string is released in finally.
					global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType __ret = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType> (JNIEnv.CallStaticObjectMethod (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_valueOf_Ljava_lang_String_;
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.busline']/class[@name='BusLineQuery.SearchType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/amap/api/services/busline/BusLineQuery$SearchType;", "")]
			public static global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType[] Values ()
			{
				// Calls the static values method, caching its id like the other lookups.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/amap/api/services/busline/BusLineQuery$SearchType;");
				// GetArray converts the Java array into a managed array of SearchType wrappers and
				// releases the array's local reference.
				return (global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Amap.Api.Services.Busline.BusLineQuery.SearchType));
			}

		}

	}
}
