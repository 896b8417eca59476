// Stand-in for Mono.Android's Android.Content.Res.Resources: strings and colours from the app's Resources/values/*.xml,
// ids from its Resource class, a fixed display (720x1280 at density 2).
using System;
using Android.Graphics;
using Android.Host;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();

        Resources() { }

        public DisplayMetrics DisplayMetrics { get { return DisplayMetrics.Device(); } }

        public string GetString(int id)
        {
            var name = AppModel.ResourceName("String", id);
            var value = name == null ? null : AppModel.StringValue(name);
            if (value == null)
                throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            return value;
        }

        public Color GetColor(int id)
        {
            var name = AppModel.ResourceName("Color", id);
            var value = name == null ? null : AppModel.ColorValue(name);
            if (value == null)
                throw new NotFoundException("Color resource ID #0x" + id.ToString("x"));
            return new Color(value.Value);
        }

        /// <summary>The id of Resource.&lt;type&gt;.&lt;name&gt; (type as in R: "drawable", "id", "layout"...); 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(defType))
                return 0;
            var kind = char.ToUpperInvariant(defType[0]) + defType.Substring(1);
            return AppModel.ResourceId(kind, name) ?? 0;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
