// Stand-in for the AndHUD package: its progress overlay and overlay toasts, shown through the
// Android stand-in's Host, which records every text they show.
using System;
using Android.App;
using Android.Content;

namespace AndroidHUD
{
    public enum MaskType { None = 1, Clear = 2, Black = 3 }

    public class AndHUD
    {
        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black,
            TimeSpan? timeout = null, Action clickCallback = null, bool centered = true, Action cancelCallback = null)
            => Host.ShowOverlay(context, status, false);

        public void ShowToast(Context context, string status, MaskType maskType = MaskType.Black, TimeSpan? timeout = null,
            bool centered = true, Action clickCallback = null, Action cancelCallback = null)
            => Host.ShowOverlay(context, status, true);

        public void Dismiss(Context context = null) => Host.DismissOverlay();
    }
}
