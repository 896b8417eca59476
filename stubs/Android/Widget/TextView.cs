// Stand-in for Mono.Android's Android.Widget text and button views: TextView, EditText, Button, CompoundButton and
// Switch. Text and checked state with their change events.
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Util;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { ReadText(); }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { ReadText(); }
        public TextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { ReadText(); }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { ReadText(); }

        void ReadText()
        {
            if (Attrs == null)
                return;
            text = Attrs.GetText("text") ?? "";
            Hint = Attrs.GetText("hint");
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>Every set raises TextChanged, as Android's setText does (even with the same text).</summary>
        public string Text
        {
            get { return text; }
            set
            {
                value = value ?? "";
                var old = text;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            }
        }

        public void SetText(string value) { Text = value; }

        public void SetText(int resid) { Text = Context.Resources.GetString(resid); }

        /// <summary>
        /// The buffer type is ignored here and in the other overloads; Android uses it to make the
        /// text spannable or editable.
        /// </summary>
        public void SetText(int resid, BufferType type) { Text = Context.Resources.GetString(resid); }

        public void SetText(Java.Lang.ICharSequence value, BufferType type) { Text = value?.ToString(); }

        public void SetText(string value, BufferType type) { Text = value; }

        public string Hint { get; set; }

        public MatchOptions AutoLinkMask { get; set; }

        public IMovementMethod MovementMethod { get; set; }

        /// <summary>
        /// Ignored here; Android changes the text color.
        /// </summary>
        public void SetTextColor(Color color) { }

        internal override string DumpText { get { return text.Length > 0 || Hint == null ? text : "(hint: " + Hint + ")"; } }

        public sealed class BufferType : Java.Lang.Object
        {
            BufferType() { }

            public static BufferType Normal { get; } = new BufferType();
            public static BufferType Spannable { get; } = new BufferType();
            public static BufferType Editable { get; } = new BufferType();
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context) : base(context) { isChecked = Attrs?.Get("checked") == "true"; }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { isChecked = Attrs?.Get("checked") == "true"; }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>Raises CheckedChange only when the state changes.</summary>
        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public void Toggle() { Checked = !Checked; }

        /// <summary>A tap toggles, then the click listeners run.</summary>
        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            // Always true here; Android's CompoundButton returns what View.performClick returns,
            // which is true only when a click listener ran.
            return true;
        }

        internal override string DumpText { get { return base.DumpText + (isChecked ? " [checked]" : " [unchecked]"); } }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Ignored here; Android sets the switch's track drawable.
        /// </summary>
        public void SetTrackResource(int resId) { }
    }
}
