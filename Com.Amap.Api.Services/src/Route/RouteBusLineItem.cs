/*
 * Wraps a Java RouteBusLineItem object through JNI so .NET code can read and write one bus-line
 * segment: arrival and departure stations, a float duration, a pass-station count, a station list
 * and a polyline of points. Each property accessor looks up a Java method ID on first use, caches
 * it in a static field, and invokes it on the wrapped Handle. Each Register attribute names a
 * static handler that lazily builds a delegate around an n_ callback, which Java uses to call back
 * into the virtual .NET property. Static IDs and delegates are shared by all instances, and list
 * values are converted to and from java.util.List on every crossing.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.OS;

namespace Com.Amap.Api.Services.Route
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']"
    [global::Android.Runtime.Register("com/amap/api/services/route/RouteBusLineItem", DoNotGenerateAcw=true)]
    public partial class RouteBusLineItem : global::Com.Amap.Api.Services.Busline.BusLineItem, global::Android.OS.IParcelable
    {
        /// <summary>
        /// JNI field ID of the Java static CREATOR field, zero until Creator is first read, then
        /// reused for every later read.
        /// </summary>
        static IntPtr CREATOR_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']/field[@name='CREATOR']"
        [Register ("CREATOR")]
        public static Android.OS.IParcelableCreator Creator {
            get {
                // The lookup happens only once, because any non-zero value is taken as already
                // resolved.
                if (CREATOR_jfieldId == IntPtr.Zero)
                    CREATOR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CREATOR", "Landroid/os/Parcelable$Creator;");
                // GetStaticObjectField returns a fresh local reference. TransferLocalRef lets
                // GetObject take ownership of it, so the getter leaves no stray local reference
                // behind.
                IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, CREATOR_jfieldId);
                return global::Java.Lang.Object.GetObject<Android.OS.IParcelableCreator> (__ret, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// The new modifier hides the base class's same-named members, so lookups in this class
        /// resolve its own Java class rather than the BusLineItem class.
        /// </summary>
        internal static new IntPtr java_class_handle;
        internal static new IntPtr class_ref {
            get {
                // FindClass fills java_class_handle through the ref argument on the first call,
                // and later calls reuse that stored class reference.
                return JNIEnv.FindClass ("com/amap/api/services/route/RouteBusLineItem", ref java_class_handle);
            }
        }

        /// <summary>
        /// Every property accessor compares GetType() with ThresholdType and calls non-virtually on
        /// this class when they differ.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (RouteBusLineItem); }
        }

        /// <summary>
        /// Used when a Java reference already exists and only needs a .NET wrapper. The transfer
        /// value says whether the wrapper takes ownership of that reference or leaves it with the
        /// caller.
        /// </summary>
        protected RouteBusLineItem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Cached method ID of the Java no-argument constructor, used only on the exact-type path
        /// below.
        /// </summary>
        static IntPtr id_ctor;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']/constructor[@name='RouteBusLineItem' and count(parameter)=0]"
        [Register (".ctor", "()V", "")]
        public RouteBusLineItem () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // When a Java peer is already bound to this wrapper, no second Java object is created.
            if (Handle != IntPtr.Zero)
                return;

            // A .NET subclass is built through the Java type registered for that subclass, found
            // from its runtime type and signature, so its Java peer can route calls to the
            // subclass. A plain RouteBusLineItem skips this branch.
            if (GetType () != typeof (RouteBusLineItem)) {
                SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "()V"),
                        JniHandleOwnership.TransferLocalRef);
                // SetHandle runs between the start and finish steps, so this wrapper already owns
                // the new object's handle when the Java constructor completes.
                JNIEnv.FinishCreateInstance (Handle, "()V");
                return;
            }

            // On the exact-type path, the constructor ID is resolved once and then reused by every
            // later exact-type construction.
            if (id_ctor == IntPtr.Zero)
                id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
            SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
        }

        /// <summary>
        /// Cached ID of the Java constructor that takes a Parcel, resolved on the first exact-type
        /// construction.
        /// </summary>
        static IntPtr id_ctor_Landroid_os_Parcel_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']/constructor[@name='RouteBusLineItem' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
        [Register (".ctor", "(Landroid/os/Parcel;)V", "")]
        public unsafe RouteBusLineItem (global::Android.OS.Parcel p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            // The single argument is packed into a stack-allocated JValue array, which is valid
            // only while this constructor runs. A null p0 is passed to Java as a null reference.
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            // Same split as the no-argument constructor: a subclass instance is created through
            // its own registered Java type, with the Parcel passed along.
            if (GetType () != typeof (RouteBusLineItem)) {
                SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "(Landroid/os/Parcel;)V", __args),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(Landroid/os/Parcel;)V", __args);
                return;
            }

            // The Parcel constructor ID is fetched once for all exact-type constructions.
            if (id_ctor_Landroid_os_Parcel_ == IntPtr.Zero)
                id_ctor_Landroid_os_Parcel_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/os/Parcel;)V");
            SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_os_Parcel_, __args),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_os_Parcel_, __args);
        }

        /// <summary>
        /// Delegate cached after first creation, so every Java-to-.NET call for
        /// getArrivalBusStation reuses one wrapper delegate.
        /// </summary>
        static Delegate cb_getArrivalBusStation;
        /// <summary>
        /// Named as the connector in the getter's Register attribute. It returns the same delegate
        /// on every call after the first.
        /// </summary>
        static Delegate GetGetArrivalBusStationHandler ()
        {
            if (cb_getArrivalBusStation == null)
                cb_getArrivalBusStation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetArrivalBusStation);
            return cb_getArrivalBusStation;
        }

        /// <summary>
        /// Callback entered from Java. It finds the .NET wrapper for the Java this without taking
        /// ownership, since the reference belongs to the caller. It then reads the virtual
        /// property, so an override in a subclass is what Java sees, and returns a new local
        /// reference for Java to own.
        /// </summary>
        static IntPtr n_GetArrivalBusStation (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.ArrivalBusStation);
        }

        /// <summary>
        /// Cached delegate for the setArrivalBusStation callback, built on first request by the
        /// handler below.
        /// </summary>
        static Delegate cb_setArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_;
#pragma warning disable 0169
        static Delegate GetSetArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_Handler ()
        {
            if (cb_setArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_ == null)
                cb_setArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_);
            return cb_setArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_;
        }

        /// <summary>
        /// Both incoming references are only borrowed (DoNotTransfer). The station wrapper is
        /// handed to the virtual setter, so a subclass override receives the value.
        /// </summary>
        static void n_SetArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Amap.Api.Services.Busline.BusStationItem p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusStationItem> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.ArrivalBusStation = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Method IDs for the getter and setter, each resolved on its first use against this class.
        /// </summary>
        static IntPtr id_getArrivalBusStation;
        static IntPtr id_setArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_;
        /// <summary>
        /// A virtual property: an override receives Java-side calls through the n_ callbacks above,
        /// and a base call reaches Java through the non-virtual branch.
        /// </summary>
        public virtual unsafe global::Com.Amap.Api.Services.Busline.BusStationItem ArrivalBusStation {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']/method[@name='getArrivalBusStation' and count(parameter)=0]"
            [Register ("getArrivalBusStation", "()Lcom/amap/api/services/busline/BusStationItem;", "GetGetArrivalBusStationHandler")]
            get {
                // The ID is fetched once and kept for all later calls on exact RouteBusLineItem
                // instances.
                if (id_getArrivalBusStation == IntPtr.Zero)
                    id_getArrivalBusStation = JNIEnv.GetMethodID (class_ref, "getArrivalBusStation", "()Lcom/amap/api/services/busline/BusStationItem;");
                // For example, a subclass overrides ArrivalBusStation and calls
                // base.ArrivalBusStation. A virtual JNI call would reach the subclass's Java peer,
                // come back through n_GetArrivalBusStation into the override, and recurse without
                // end. The non-virtual call on ThresholdClass runs this class's Java method
                // directly. That branch looks up the method ID on every call instead of using the
                // cached one.
                if (GetType () == ThresholdType)
                    return global::Java.Lang.Object.GetObject<Com.Amap.Api.Services.Busline.BusStationItem> (JNIEnv.CallObjectMethod  (Handle, id_getArrivalBusStation), JniHandleOwnership.TransferLocalRef);
                else
                    return global::Java.Lang.Object.GetObject<Com.Amap.Api.Services.Busline.BusStationItem> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getArrivalBusStation", "()Lcom/amap/api/services/busline/BusStationItem;")), JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setArrivalBusStation", "(Lcom/amap/api/services/busline/BusStationItem;)V", "GetSetArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_Handler")]
            set {
                if (id_setArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_ == IntPtr.Zero)
                    id_setArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_ = JNIEnv.GetMethodID (class_ref, "setArrivalBusStation", "(Lcom/amap/api/services/busline/BusStationItem;)V");
                // The station is packed into a one-element JValue array on the stack, and null is
                // sent as a null reference.
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (value);
                // The same exact-type or non-virtual dispatch as the getter, so a base call from
                // an overriding setter doesn't loop back into itself.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setArrivalBusStation_Lcom_amap_api_services_busline_BusStationItem_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setArrivalBusStation", "(Lcom/amap/api/services/busline/BusStationItem;)V"), __args);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls to getDepartureBusStation, reused after first creation.
        /// </summary>
        static Delegate cb_getDepartureBusStation;
        static Delegate GetGetDepartureBusStationHandler ()
        {
            if (cb_getDepartureBusStation == null)
                cb_getDepartureBusStation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDepartureBusStation);
            return cb_getDepartureBusStation;
        }

        /// <summary>
        /// It mirrors n_GetArrivalBusStation: it borrows the Java this, reads the virtual property,
        /// and returns a new local reference that Java owns.
        /// </summary>
        static IntPtr n_GetDepartureBusStation (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.DepartureBusStation);
        }

        static Delegate cb_setDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_;
#pragma warning disable 0169
        static Delegate GetSetDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_Handler ()
        {
            if (cb_setDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_ == null)
                cb_setDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_);
            return cb_setDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_;
        }

        /// <summary>
        /// It borrows both references and forwards the station to the virtual DepartureBusStation
        /// setter.
        /// </summary>
        static void n_SetDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Amap.Api.Services.Busline.BusStationItem p0 = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Busline.BusStationItem> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.DepartureBusStation = p0;
        }
#pragma warning restore 0169

        static IntPtr id_getDepartureBusStation;
        static IntPtr id_setDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_;
        /// <summary>
        /// The same pattern as ArrivalBusStation, with separately cached method IDs for get and
        /// set.
        /// </summary>
        public virtual unsafe global::Com.Amap.Api.Services.Busline.BusStationItem DepartureBusStation {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']/method[@name='getDepartureBusStation' and count(parameter)=0]"
            [Register ("getDepartureBusStation", "()Lcom/amap/api/services/busline/BusStationItem;", "GetGetDepartureBusStationHandler")]
            get {
                if (id_getDepartureBusStation == IntPtr.Zero)
                    id_getDepartureBusStation = JNIEnv.GetMethodID (class_ref, "getDepartureBusStation", "()Lcom/amap/api/services/busline/BusStationItem;");
                // Exact instances use the cached ID. Subclass instances call non-virtually on
                // ThresholdClass with an ID looked up on each call.
                if (GetType () == ThresholdType)
                    return global::Java.Lang.Object.GetObject<Com.Amap.Api.Services.Busline.BusStationItem> (JNIEnv.CallObjectMethod  (Handle, id_getDepartureBusStation), JniHandleOwnership.TransferLocalRef);
                else
                    return global::Java.Lang.Object.GetObject<Com.Amap.Api.Services.Busline.BusStationItem> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDepartureBusStation", "()Lcom/amap/api/services/busline/BusStationItem;")), JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setDepartureBusStation", "(Lcom/amap/api/services/busline/BusStationItem;)V", "GetSetDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_Handler")]
            set {
                if (id_setDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_ == IntPtr.Zero)
                    id_setDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_ = JNIEnv.GetMethodID (class_ref, "setDepartureBusStation", "(Lcom/amap/api/services/busline/BusStationItem;)V");
                // The value is marshaled as one JValue whose lifetime ends with this setter.
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setDepartureBusStation_Lcom_amap_api_services_busline_BusStationItem_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDepartureBusStation", "(Lcom/amap/api/services/busline/BusStationItem;)V"), __args);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET getDuration callback.
        /// </summary>
        static Delegate cb_getDuration;
        static Delegate GetGetDurationHandler ()
        {
            if (cb_getDuration == null)
                cb_getDuration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetDuration);
            return cb_getDuration;
        }

        /// <summary>
        /// A float crosses JNI by value, so the callback has no reference to create or release.
        /// </summary>
        static float n_GetDuration (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Duration;
        }

        static Delegate cb_setDuration_F;
#pragma warning disable 0169
        static Delegate GetSetDuration_FHandler ()
        {
            if (cb_setDuration_F == null)
                cb_setDuration_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetDuration_F);
            return cb_setDuration_F;
        }

        /// <summary>
        /// The Java float argument arrives by value and is forwarded to the virtual Duration
        /// setter.
        /// </summary>
        static void n_SetDuration_F (IntPtr jnienv, IntPtr native__this, float p0)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Duration = p0;
        }
#pragma warning restore 0169

        static IntPtr id_getDuration;
        static IntPtr id_setDuration_F;
        /// <summary>
        /// The Java signatures ()F and (F)V fix the type as a 32-bit float in both directions.
        /// </summary>
        public virtual unsafe float Duration {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']/method[@name='getDuration' and count(parameter)=0]"
            [Register ("getDuration", "()F", "GetGetDurationHandler")]
            get {
                if (id_getDuration == IntPtr.Zero)
                    id_getDuration = JNIEnv.GetMethodID (class_ref, "getDuration", "()F");
                // CallFloatMethod returns the Java value directly, and the non-virtual branch
                // keeps a base call from an override from recursing.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallFloatMethod  (Handle, id_getDuration);
                else
                    return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDuration", "()F"));
            }
            [Register ("setDuration", "(F)V", "GetSetDuration_FHandler")]
            set {
                if (id_setDuration_F == IntPtr.Zero)
                    id_setDuration_F = JNIEnv.GetMethodID (class_ref, "setDuration", "(F)V");
                // A float JValue carries the value by copy, so nothing needs releasing afterwards.
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setDuration_F, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDuration", "(F)V"), __args);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET getPassStationNum callback.
        /// </summary>
        static Delegate cb_getPassStationNum;
        static Delegate GetGetPassStationNumHandler ()
        {
            if (cb_getPassStationNum == null)
                cb_getPassStationNum = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPassStationNum);
            return cb_getPassStationNum;
        }

        /// <summary>
        /// It returns the virtual property's int straight to Java. No reference handling is needed
        /// for a primitive.
        /// </summary>
        static int n_GetPassStationNum (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.PassStationNum;
        }

        static Delegate cb_setPassStationNum_I;
#pragma warning disable 0169
        static Delegate GetSetPassStationNum_IHandler ()
        {
            if (cb_setPassStationNum_I == null)
                cb_setPassStationNum_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetPassStationNum_I);
            return cb_setPassStationNum_I;
        }

        /// <summary>
        /// It borrows the Java this and forwards the int to the virtual PassStationNum setter.
        /// </summary>
        static void n_SetPassStationNum_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.PassStationNum = p0;
        }
#pragma warning restore 0169

        static IntPtr id_getPassStationNum;
        static IntPtr id_setPassStationNum_I;
        public virtual unsafe int PassStationNum {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']/method[@name='getPassStationNum' and count(parameter)=0]"
            [Register ("getPassStationNum", "()I", "GetGetPassStationNumHandler")]
            get {
                if (id_getPassStationNum == IntPtr.Zero)
                    id_getPassStationNum = JNIEnv.GetMethodID (class_ref, "getPassStationNum", "()I");
                // The cached ID serves exact instances, while subclasses go through the
                // non-virtual call on ThresholdClass.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod  (Handle, id_getPassStationNum);
                else
                    return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPassStationNum", "()I"));
            }
            [Register ("setPassStationNum", "(I)V", "GetSetPassStationNum_IHandler")]
            set {
                if (id_setPassStationNum_I == IntPtr.Zero)
                    id_setPassStationNum_I = JNIEnv.GetMethodID (class_ref, "setPassStationNum", "(I)V");
                // The int is copied into a one-element JValue array for the call.
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setPassStationNum_I, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPassStationNum", "(I)V"), __args);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls to getPassStations.
        /// </summary>
        static Delegate cb_getPassStations;
        static Delegate GetGetPassStationsHandler ()
        {
            if (cb_getPassStations == null)
                cb_getPassStations = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPassStations);
            return cb_getPassStations;
        }

        /// <summary>
        /// The .NET list returned by the virtual property is converted to a java.util.List local
        /// reference, which Java then owns.
        /// </summary>
        static IntPtr n_GetPassStations (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JavaList<global::Com.Amap.Api.Services.Busline.BusStationItem>.ToLocalJniHandle (__this.PassStations);
        }

        static Delegate cb_setPassStations_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetSetPassStations_Ljava_util_List_Handler ()
        {
            if (cb_setPassStations_Ljava_util_List_ == null)
                cb_setPassStations_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPassStations_Ljava_util_List_);
            return cb_setPassStations_Ljava_util_List_;
        }

        /// <summary>
        /// The incoming Java list is wrapped as an IList without taking ownership, and then handed
        /// to the virtual setter.
        /// </summary>
        static void n_SetPassStations_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Busline.BusStationItem> p0 = JavaList<global::Com.Amap.Api.Services.Busline.BusStationItem>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.PassStations = p0;
        }
#pragma warning restore 0169

        static IntPtr id_getPassStations;
        static IntPtr id_setPassStations_Ljava_util_List_;
        /// <summary>
        /// Each read builds a new IList wrapper from the Java list returned by getPassStations.
        /// Setting the property sends a converted list to setPassStations.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Busline.BusStationItem> PassStations {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']/method[@name='getPassStations' and count(parameter)=0]"
            [Register ("getPassStations", "()Ljava/util/List;", "GetGetPassStationsHandler")]
            get {
                if (id_getPassStations == IntPtr.Zero)
                    id_getPassStations = JNIEnv.GetMethodID (class_ref, "getPassStations", "()Ljava/util/List;");
                // TransferLocalRef gives the returned local reference to the JavaList wrapper, so
                // the getter doesn't release it itself.
                if (GetType () == ThresholdType)
                    return JavaList<global::Com.Amap.Api.Services.Busline.BusStationItem>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getPassStations), JniHandleOwnership.TransferLocalRef);
                else
                    return JavaList<global::Com.Amap.Api.Services.Busline.BusStationItem>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPassStations", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setPassStations", "(Ljava/util/List;)V", "GetSetPassStations_Ljava_util_List_Handler")]
            set {
                if (id_setPassStations_Ljava_util_List_ == IntPtr.Zero)
                    id_setPassStations_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setPassStations", "(Ljava/util/List;)V");
                // The .NET list is turned into a new local reference, since Java needs a
                // java.util.List.
                IntPtr native_value = JavaList<global::Com.Amap.Api.Services.Busline.BusStationItem>.ToLocalJniHandle (value);
                // The try block ensures that the local reference from the conversion is released
                // even when the Java call throws.
                try {
                    JValue* __args = stackalloc JValue [1];
                    __args [0] = new JValue (native_value);
                    if (GetType () == ThresholdType)
                        JNIEnv.CallVoidMethod  (Handle, id_setPassStations_Ljava_util_List_, __args);
                    else
                        JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPassStations", "(Ljava/util/List;)V"), __args);
                } finally {
                    // Deleting the reference keeps repeated sets from filling the JNI local
                    // reference table. The Java object keeps whatever reference it stored itself.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Cached delegate for Java calls to getPolyline.
        /// </summary>
        static Delegate cb_getPolyline;
        static Delegate GetGetPolylineHandler ()
        {
            if (cb_getPolyline == null)
                cb_getPolyline = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPolyline);
            return cb_getPolyline;
        }

        /// <summary>
        /// The virtual Polyline list of LatLonPoint values is converted to a java.util.List local
        /// reference returned to Java.
        /// </summary>
        static IntPtr n_GetPolyline (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JavaList<global::Com.Amap.Api.Services.Core.LatLonPoint>.ToLocalJniHandle (__this.Polyline);
        }

        static Delegate cb_setPolyline_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetSetPolyline_Ljava_util_List_Handler ()
        {
            if (cb_setPolyline_Ljava_util_List_ == null)
                cb_setPolyline_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPolyline_Ljava_util_List_);
            return cb_setPolyline_Ljava_util_List_;
        }

        /// <summary>
        /// It wraps the caller's Java list without ownership and forwards it to the virtual
        /// Polyline setter.
        /// </summary>
        static void n_SetPolyline_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Amap.Api.Services.Route.RouteBusLineItem __this = global::Java.Lang.Object.GetObject<global::Com.Amap.Api.Services.Route.RouteBusLineItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Core.LatLonPoint> p0 = JavaList<global::Com.Amap.Api.Services.Core.LatLonPoint>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.Polyline = p0;
        }
#pragma warning restore 0169

        static IntPtr id_getPolyline;
        static IntPtr id_setPolyline_Ljava_util_List_;
        /// <summary>
        /// It behaves like PassStations, but with LatLonPoint elements and its own cached method
        /// IDs.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<global::Com.Amap.Api.Services.Core.LatLonPoint> Polyline {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.amap.api.services.route']/class[@name='RouteBusLineItem']/method[@name='getPolyline' and count(parameter)=0]"
            [Register ("getPolyline", "()Ljava/util/List;", "GetGetPolylineHandler")]
            get {
                if (id_getPolyline == IntPtr.Zero)
                    id_getPolyline = JNIEnv.GetMethodID (class_ref, "getPolyline", "()Ljava/util/List;");
                // The returned local reference is handed to the list wrapper, whichever dispatch
                // branch produced it.
                if (GetType () == ThresholdType)
                    return JavaList<global::Com.Amap.Api.Services.Core.LatLonPoint>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getPolyline), JniHandleOwnership.TransferLocalRef);
                else
                    return JavaList<global::Com.Amap.Api.Services.Core.LatLonPoint>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPolyline", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setPolyline", "(Ljava/util/List;)V", "GetSetPolyline_Ljava_util_List_Handler")]
            set {
                if (id_setPolyline_Ljava_util_List_ == IntPtr.Zero)
                    id_setPolyline_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setPolyline", "(Ljava/util/List;)V");
                // The conversion creates a local reference that this setter owns and must free.
                IntPtr native_value = JavaList<global::Com.Amap.Api.Services.Core.LatLonPoint>.ToLocalJniHandle (value);
                try {
                    JValue* __args = stackalloc JValue [1];
                    __args [0] = new JValue (native_value);
                    if (GetType () == ThresholdType)
                        JNIEnv.CallVoidMethod  (Handle, id_setPolyline_Ljava_util_List_, __args);
                    else
                        JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPolyline", "(Ljava/util/List;)V"), __args);
                } finally {
                    // The local reference is released in finally, so it's freed whether the Java
                    // call returns or throws.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

    }
}
