/*
 * Backs a searchable list of strings: SearchAdapter shows each string in OriginalItems as one row,
 * and its Filter property hands out a single ArrayFilterr built on first access. That filter keeps
 * the array OriginalItems held at that moment as OriginalData, so every later search runs against
 * that full set even after the adapter's items have been narrowed. Android runs PerformFiltering
 * off the UI thread, then PublishResults writes the matches back into the adapter's OriginalItems
 * and notifies the list.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace SydeRio
{
    public class SearchAdapter : BaseAdapter, IFilterable
    {
        private ArrayFilterr filterr;
        private readonly Context context;
        public SearchAdapter(Context context)
        {
            this.context = context;
        }
        public string[] OriginalItems { get; set; }

        public override int Count
        {
            get { return OriginalItems.Length; }
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return OriginalItems[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A fresh row is inflated on every call; the convertView passed in is not reused.
            convertView = View.Inflate(context, Resource.Layout.listview_item_message, null);
            convertView.FindViewById<TextView>(Resource.Id.message).Text = OriginalItems[position];
            return convertView;
        }

        public Filter Filter
        {
            get
            {
                // Built only once, so items assigned to OriginalItems after this first access
                // never reach the filter's OriginalData.
                if (filterr == null)
                {
                    filterr = new ArrayFilterr();
                    filterr.OriginalData = OriginalItems;
                    filterr.SAdapter = this;
                }
                return filterr;
            }
        }
    }
    public class ArrayFilterr : Filter
    {
        public string[] OriginalData { get; set; }
        public SearchAdapter SAdapter { get; set; }

        protected override FilterResults PerformFiltering(
      ICharSequence constraint)
        {
            FilterResults returnObj = new FilterResults();
            // An empty or null query returns the full OriginalData unchanged.
            if (constraint == null || constraint.Length() == 0)
            {
                returnObj.Values = OriginalData;
                returnObj.Count = OriginalData.Length;
            }
            else
            {
                // Sized for the case where every item matches, with Count marking the next free
                // slot; for example "rio" becomes "RIO" and matches "SydeRio".
                string[] DataResult = new string[OriginalData.Length];
                int Count = 0;
                foreach (var v in OriginalData)
                {
                    if (v.ToUpperInvariant().Contains(constraint.ToString().ToUpperInvariant()))
                    {
                        DataResult[Count] = v;
                        Count++;
                    }
                }
                // Remove the unused empty slots from the DataResult array
                DataResult = DataResult.Where(s => !string.IsNullOrEmpty(s)).ToArray();
                returnObj.Values = DataResult;  // Result DataResult Value
                returnObj.Count = DataResult.Length;    // Result DataResult Count               
            }
            return returnObj;
        }
        protected override void PublishResults(ICharSequence constraint,
              FilterResults results)
        {
            // With no matches the adapter is only invalidated and keeps its previous items.
            if (results.Count == 0)
            {
                SAdapter.NotifyDataSetInvalidated();
            }
            else
            {
                // Only the adapter's items are replaced; OriginalData stays whole for the next
                // query.
                SAdapter.OriginalItems = (string[])results.Values;
                SAdapter.NotifyDataSetChanged();
            }
        }
    }
}
