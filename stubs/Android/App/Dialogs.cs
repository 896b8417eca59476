// Stand-in for Mono.Android's Android.App dialogs: Dialog, AlertDialog (+Builder), ProgressDialog, DatePickerDialog.
// A shown dialog sits above its activity in the stand-in's window list; its buttons and items are tapped through
// Device.TapDialogButton, which runs the handler and dismisses the dialog as Android's AlertDialog does.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        bool cancelNotified;

        public Dialog(Context context) : this(context, 0) { }

        /// <summary>
        /// The theme argument is ignored in this stub; Android styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int theme)
        {
            Context = context;
            Window = new Window(context);
        }

        public Context Context { get; }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        internal bool Cancelable { get; private set; } = true;

        internal string Title { get; private set; }

        public event EventHandler CancelEvent;

        public void SetTitle(string title) { Title = title; }

        public void SetCancelable(bool flag) { Cancelable = flag; }

        /// <summary>
        /// Always returns true and changes nothing here, whatever the feature; Android returns
        /// whether the feature is supported.
        /// </summary>
        public bool RequestWindowFeature(int featureId) { return true; }

        public void SetContentView(int layoutResID)
        {
            Window.Content.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Window.Content, true);
        }

        public void SetContentView(View view) { Window.SetContentView(view); }

        public T FindViewById<T>(int id) where T : View { return Window.Content.FindViewById<T>(id); }

        public void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            cancelNotified = false;
            SystemServer.AddWindow(this, Context as Activity, Window.Content);
        }

        /// <summary>Hidden, not dismissed: not on screen, shown again by Show.</summary>
        public void Hide()
        {
            IsShowing = false;
            SystemServer.RemoveWindow(this);
        }

        /// <summary>
        /// Dismiss raises no dismiss event in this stub; Android's Dialog reports dismissal to its
        /// dismiss listener.
        /// </summary>
        public void Dismiss()
        {
            IsShowing = false;
            SystemServer.RemoveWindow(this);
        }

        /// <summary>Tells the cancel listeners (once per showing) and dismisses.</summary>
        public void Cancel()
        {
            if (!cancelNotified)
            {
                cancelNotified = true;
                CancelEvent?.Invoke(this, EventArgs.Empty);
            }
            Dismiss();
        }

        /// <summary>What the screen dump shows for this dialog besides its views.</summary>
        internal virtual string DumpHeader { get { return GetType().Name + (Title != null ? " \"" + Title + "\"" : ""); } }

        /// <summary>Tappable entries (text, which); the dialog's own views are tapped by their text too.</summary>
        internal virtual IEnumerable<KeyValuePair<string, int>> Buttons { get { yield break; } }

        internal virtual void Tap(int which) { }
    }

    public class AlertDialog : Dialog
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;

        readonly SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons =
            new SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
        string[] items;
        EventHandler<DialogClickEventArgs> itemsHandler;

        protected AlertDialog(Context context) : base(context) { }

        internal string Message { get; private set; }

        public void SetMessage(string message) { Message = message; }

        /// <summary>The positive button (BUTTON1).</summary>
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(ButtonPositive, text, handler); }

        /// <summary>The negative button (BUTTON2).</summary>
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(ButtonNegative, text, handler); }

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons[which] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
        }

        internal override string DumpHeader { get { return base.DumpHeader + (Message != null ? ": " + Message : ""); } }

        internal override IEnumerable<KeyValuePair<string, int>> Buttons
        {
            get
            {
                if (items != null)
                    for (int i = 0; i < items.Length; i++)
                        yield return new KeyValuePair<string, int>(items[i], i);
                foreach (var b in buttons)
                    yield return new KeyValuePair<string, int>(b.Value.Key, b.Key);
            }
        }

        /// <summary>Runs the item's or button's handler, then dismisses.</summary>
        internal override void Tap(int which)
        {
            EventHandler<DialogClickEventArgs> h;
            if (which >= 0)
                h = itemsHandler;
            else
            {
                KeyValuePair<string, EventHandler<DialogClickEventArgs>> b;
                h = buttons.TryGetValue(which, out b) ? b.Value : null;
            }
            h?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        /// <summary>
        /// This Builder takes only items. Android's AlertDialog.Builder also sets the title,
        /// message and buttons, which this stub leaves to the dialog's own setters.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context) { dialog = new AlertDialog(context); }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.items = items;
                dialog.itemsHandler = handler;
                return this;
            }

            public AlertDialog Create() { return dialog; }

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>
    /// Only the constructor is declared here, so no spinner or progress bar is shown; Android's
    /// ProgressDialog draws one and has style and progress setters.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
    }

    public class DatePickerDialog : AlertDialog
    {
        readonly IOnDateSetListener listener;

        /// <summary>monthOfYear is 0-based, as in Android.</summary>
        public DatePickerDialog(Context context, IOnDateSetListener callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            listener = callBack;
            DatePicker = new DatePicker(context) { DateTime = new DateTime(year, monthOfYear + 1, dayOfMonth) };
            Window.Content.AddView(DatePicker);
            SetButton(ButtonPositive, "OK", (s, e) => listener?.OnDateSet(DatePicker, DatePicker.DateTime.Year, DatePicker.DateTime.Month - 1, DatePicker.DateTime.Day));
            SetButton(ButtonNegative, "Cancel", (s, e) => Cancel());
        }

        public DatePicker DatePicker { get; }

        public interface IOnDateSetListener : IJavaObject
        {
            void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }
    }
}
