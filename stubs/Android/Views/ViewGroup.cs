// Stand-in for Mono.Android's Android.Views.ViewGroup and its LayoutParams: the parent of an in-memory view tree.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        internal readonly List<View> Children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount { get { return Children.Count; } }

        public View GetChildAt(int index) { return index >= 0 && index < Children.Count ? Children[index] : null; }

        public void AddView(View child) { AddView(child, -1, child.LayoutParameters); }
        public void AddView(View child, int index) { AddView(child, index, child.LayoutParameters); }
        public void AddView(View child, LayoutParams @params) { AddView(child, -1, @params); }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            // This stub throws InvalidOperationException; Android throws
            // Java.Lang.IllegalStateException here.
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = @params ?? GenerateDefaultLayoutParams();
            child.Parent = this;
            if (index < 0 || index > Children.Count)
                Children.Add(child);
            else
                Children.Insert(index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (Children.Remove(view))
                view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var c in Children)
                c.Parent = null;
            Children.Clear();
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }

        internal LayoutParams LayoutParamsFor(int width, int height)
        {
            var p = GenerateDefaultLayoutParams();
            p.Width = width;
            p.Height = height;
            return p;
        }

        internal override View FindViewTraversal(int id)
        {
            // A lookup for View.NoId matches the first view without an id in this stub, whereas
            // Android's FindViewById returns null for NoId.
            if (id == Id)
                return this;
            foreach (var c in Children.ToArray())
            {
                var v = c.FindViewTraversal(id);
                if (v != null)
                    return v;
            }
            return null;
        }

        internal virtual IEnumerable<View> ShownChildren { get { return Children; } }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) { return false; }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            (Parent as IViewParent)?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
        {
            int size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            if (childDimension >= 0)
                return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            var mode = MeasureSpec.GetMode(spec);
            if (childDimension == LayoutParams.MatchParent)
                return MeasureSpec.MakeMeasureSpec(size, mode);
            return MeasureSpec.MakeMeasureSpec(size, mode == MeasureSpecMode.Unspecified ? MeasureSpecMode.Unspecified : MeasureSpecMode.AtMost);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
        }
    }
}
