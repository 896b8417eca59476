// Stand-in for Mono.Android's Android.Hardware sensor types. The device here has no sensors, so none are ever made.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Hardware
{
    /// <summary>
    /// Only two of Android's sensor types are here; the real enum has many more.
    /// </summary>
    public enum SensorType { Accelerometer = 1, Proximity = 8 }

    public enum SensorStatus { Unreliable = 0, AccuracyLow = 1, AccuracyMedium = 2, AccuracyHigh = 3 }

    public sealed class Sensor : Java.Lang.Object
    {
        Sensor() { }

        public float MaximumRange { get; private set; }
    }

    public class SensorEvent : Java.Lang.Object
    {
        SensorEvent() { }

        public IList<float> Values { get; private set; }
    }

    public interface ISensorEventListener : IJavaObject
    {
        void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }

    public class SensorManager : Java.Lang.Object
    {
        internal SensorManager() { }
    }
}
