// Stand-in for Xamarin's Android.Widget: the widgets, adapters, filter and toast SydeRio uses. The
// Host types into them, picks from them and reads them back; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }

        public string Text
        {
            get => text;
            set => text = value ?? "";
        }

        public float TextSize { get; set; }

        public GravityFlags Gravity { get; set; }

        public InputTypes InputType { get; set; }

        public void SetCursorVisible(bool visible) { }

        public void SetMaxLines(int maxLines) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class RadioButton : Button
    {
        public RadioButton(Context context) : base(context) { }

        public bool Checked { get; set; }

        public override bool PerformClick()
        {
            Checked = true;
            return base.PerformClick();
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height, float initWeight) : base(width, height) { Weight = initWeight; }

            public float Weight { get; }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position) { Position = position; }

            public int Position { get; }
        }
    }

    public class Spinner : AdapterView
    {
        BaseAdapter adapter;

        public Spinner(Context context) : base(context) { }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                // Selects position 0 without raising ItemSelected, whereas Android also calls the
                // item-selected listener for that first selection.
                SelectedItemPosition = value != null && value.Count > 0 ? 0 : -1;
            }
        }

        public int SelectedItemPosition { get; private set; } = -1;

        public Java.Lang.Object SelectedItem => SelectedItemPosition < 0 ? null : adapter.GetItem(SelectedItemPosition);

        public void SetSelection(int position)
        {
            if (position == SelectedItemPosition || adapter == null || position < 0 || position >= adapter.Count)
                return;
            SelectedItemPosition = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
        }

        public void SetGravity(GravityFlags gravity) { }
    }

    public class AutoCompleteTextView : EditText
    {
        BaseAdapter adapter;

        public AutoCompleteTextView(Context context) : base(context) { }

        public int Threshold { get; set; } = 2;

        internal List<View> Suggestions { get; } = new List<View>();

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                    adapter.DataSetChanged -= Show;
                adapter = value;
                if (adapter != null)
                    adapter.DataSetChanged += Show;
                Suggestions.Clear();
            }
        }

        internal void Typed()
        {
            Suggestions.Clear();
            if (Text.Length >= Threshold && adapter is IFilterable filterable)
                filterable.Filter.InvokeFilter(Text);
        }

        internal void Choose(int position)
        {
            Text = adapter.GetItem(position).ToString();
            Suggestions.Clear();
        }

        void Show(bool invalidated)
        {
            // Suggestions are filled on any data-set change, even when Text is shorter than
            // Threshold; Android shows its drop-down after a change only when the text is long
            // enough to filter.
            Suggestions.Clear();
            if (!invalidated)
                Suggestions.AddRange(Enumerable.Range(0, adapter.Count).Select(i => adapter.GetView(i, null, null)));
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal event Action<bool> DataSetChanged;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(false);

        public void NotifyDataSetInvalidated() => DataSetChanged?.Invoke(true);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly IList objects;

        /// <summary>
        /// textViewResourceId is ignored and GetView always builds a plain TextView, where Android
        /// inflates that layout. Unlike Android's ArrayAdapter, this one is not IFilterable, so
        /// AutoCompleteTextView never filters it.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList objects)
        {
            this.context = context;
            this.objects = objects;
        }

        public override int Count => objects.Count;

        public override Java.Lang.Object GetItem(int position) => new Java.Lang.String(objects[position].ToString());

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent) =>
            new TextView(context) { Text = objects[position].ToString() };
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
            : base(context, textViewResourceId, objects.ToList()) { }
    }

    public interface IFilterable
    {
        Filter Filter { get; }
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(ICharSequence constraint);

        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        /// <summary>
        /// Both steps run at once on the calling thread; Android filters on a worker thread and
        /// publishes the results later on the UI thread.
        /// </summary>
        public void InvokeFilter(string constraint)
        {
            var text = constraint == null ? null : new Java.Lang.String(constraint);
            PublishResults(text, PerformFiltering(text));
        }

        public class FilterResults : Java.Lang.Object
        {
            public Java.Lang.Object Values { get; set; }

            public int Count { get; set; }
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public sealed class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Host.Record("toast", text);
    }
}
