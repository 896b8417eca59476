// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds view trees from the app's Resources/layout/*.xml.
// Android widget tags map to the stand-in's classes, full class names to the app's own views (built through their
// (Context, IAttributeSet) constructor), <include> and <merge> are followed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Host;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        internal LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        public static LayoutInflater From(Context context)
        {
            return (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            return Inflate(AppModel.Layout(resource), root, attachToRoot);
        }

        View Inflate(XElement el, ViewGroup root, bool attachToRoot)
        {
            if (el.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(el, root);
                return root;
            }
            var view = Build(el);
            if (root != null)
            {
                // Only layout_width and layout_height reach the params in this stub; Android
                // builds them with root.GenerateLayoutParams(attrs), which also reads the other
                // layout_ attributes such as margins and weight.
                var lp = root.LayoutParamsFor(Dimension(el, "layout_width"), Dimension(el, "layout_height"));
                if (attachToRoot)
                    root.AddView(view, lp);
                else
                    view.LayoutParameters = lp;
            }
            return attachToRoot && root != null ? root : view;
        }

        View Build(XElement el)
        {
            var view = Create(el);
            if (view is ViewGroup group)
                AddChildren(el, group);
            return view;
        }

        void AddChildren(XElement el, ViewGroup parent)
        {
            foreach (var child in el.Elements())
            {
                switch (child.Name.LocalName)
                {
                    // A <requestFocus /> tag is simply dropped here, unlike Android's inflater,
                    // which gives focus to the view the tag sits in.
                    case "requestFocus":
                        continue;
                    case "include":
                        var layout = (string)child.Attribute("layout") ?? "";
                        if (!layout.StartsWith("@layout/"))
                            throw new InflateException("<include /> names no layout");
                        var included = AppModel.LayoutByName(layout.Substring(8));
                        if (included.Name.LocalName == "merge")
                        {
                            AddChildren(included, parent);
                            continue;
                        }
                        var view = Build(included);
                        var attrs = new LayoutAttributes(child);
                        if (attrs.Get("id") != null)
                        {
                            view.Id = attrs.Id;
                            view.IdName = attrs.IdName;
                        }
                        if (attrs.Get("visibility") != null)
                            view.Visibility = attrs.Get("visibility") == "gone" ? ViewStates.Gone
                                : attrs.Get("visibility") == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                        // The <include> tag's sizes win here as soon as it sets layout_width, and
                        // its height is then read from the tag too (a missing one gives
                        // wrap_content); Android takes them from the tag only when it gives both
                        // layout_width and layout_height.
                        var w = child.Attribute(AppModel.AndroidNs + "layout_width") != null ? child : included;
                        parent.AddView(view, parent.LayoutParamsFor(Dimension(w, "layout_width"), Dimension(w, "layout_height")));
                        continue;
                    default:
                        parent.AddView(Build(child), parent.LayoutParamsFor(Dimension(child, "layout_width"), Dimension(child, "layout_height")));
                        continue;
                }
            }
        }

        static int Dimension(XElement el, string name)
        {
            var v = (string)el.Attribute(AppModel.AndroidNs + name);
            if (v == null || v == "wrap_content")
                return ViewGroup.LayoutParams.WrapContent;
            if (v == "match_parent" || v == "fill_parent")
                return ViewGroup.LayoutParams.MatchParent;
            var digits = new string(v.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
            float f;
            if (!float.TryParse(digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
                return 0;
            // Every unit but px is scaled by a fixed 2 in this stub, so "16dp" and "16sp" both
            // give (int)(16 * 2 + 0.5) = 32; Android scales dp by the display's density and sp by
            // its scaled density.
            return v.EndsWith("px") ? (int)f : (int)(f * 2f + 0.5f);
        }

        View Create(XElement el)
        {
            var tag = el.Name.LocalName == "view" ? (string)el.Attribute("class") : el.Name.LocalName;
            var type = ViewType(tag);
            if (type == null)
                throw new InflateException("Error inflating class " + tag);
            var attrs = new LayoutAttributes(el) { Context = Context };
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (ctor == null)
                throw new InflateException("Binary XML file: Error inflating class " + tag + ": no (Context, IAttributeSet) constructor");
            try
            {
                LayoutAttributes.Inflating = attrs;
                return (View)ctor.Invoke(new object[] { Context, attrs });
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException("Binary XML file: Error inflating class " + tag, e.InnerException);
            }
            finally
            {
                LayoutAttributes.Inflating = null;
            }
        }

        static readonly string[] widgetNamespaces = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        static Type ViewType(string tag)
        {
            lock (typeCache)
            {
                Type t;
                if (typeCache.TryGetValue(tag, out t))
                    return t;
                var own = typeof(View).Assembly;
                if (!tag.Contains("."))
                    t = widgetNamespaces.Select(ns => own.GetType(ns + tag)).FirstOrDefault(x => x != null);
                else if (tag.StartsWith("android.support.v4."))
                    t = own.GetType("Android.Support.V4." + char.ToUpperInvariant(tag[19]) + tag.Substring(20));
                else
                {
                    var javaName = tag.Replace('.', '/');
                    t = AppModel.FindType(tag) ?? AppModel.Types.FirstOrDefault(x => typeof(View).IsAssignableFrom(x)
                        && (string.Equals(x.FullName, tag, StringComparison.OrdinalIgnoreCase)
                            || x.GetCustomAttributes<Android.Runtime.RegisterAttribute>(false).Any(r => r.Name == javaName)));
                }
                if (t != null && !typeof(View).IsAssignableFrom(t))
                    t = null;
                typeCache[tag] = t;
                return t;
            }
        }
    }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message) { }
        public InflateException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>The attributes of one layout element, as the views' (Context, IAttributeSet) constructors read them.</summary>
    internal sealed class LayoutAttributes : Java.Lang.Object, IAttributeSet
    {
        static readonly Dictionary<string, int> madeIds = new Dictionary<string, int>();
        readonly XElement el;

        /// <summary>Set by the inflater while it constructs a view: the first View constructor to run takes them.</summary>
        [ThreadStatic]
        internal static LayoutAttributes Inflating;

        internal Context Context;

        internal LayoutAttributes(XElement el) { this.el = el; }

        internal string Get(string name) { return (string)el.Attribute(AppModel.AndroidNs + name); }

        /// <summary>Plain text or the value of @string/name.</summary>
        internal string GetText(string name) { return AppModel.ResolveText(Get(name)); }

        internal string IdName
        {
            get
            {
                var v = Get("id");
                if (v == null)
                    return null;
                int slash = v.IndexOf('/');
                return slash < 0 ? v : v.Substring(slash + 1);
            }
        }

        /// <summary>Resource.Id.&lt;name&gt;; a name the app's R lacks gets an id of its own (as aapt would give it).</summary>
        internal int Id
        {
            get
            {
                var name = IdName;
                if (name == null)
                    return View.NoId;
                var id = AppModel.ResourceId("Id", name);
                if (id != null)
                    return id.Value;
                lock (madeIds)
                {
                    int made;
                    if (!madeIds.TryGetValue(name, out made))
                        madeIds[name] = made = 0x7e000000 + madeIds.Count;
                    return made;
                }
            }
        }
    }
}
