/*
 * Converts density-independent pixels to physical pixels using the display density.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace FlyOutMenu
{
    static class DensityExtensions
    {
        private static readonly DisplayMetrics displayMetrics = new DisplayMetrics();
        public static int ToPixels(this Context ctx, int dp)
        {
            var windowManager = ctx.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            windowManager.DefaultDisplay.GetMetrics(displayMetrics);
            float density = displayMetrics.Density;
            // Adding 0.5 before truncating rounds to the nearest pixel: 3 dp at density 1.5 gives
            // 5.
            return (int)(dp * density + 0.5f);
        }
    }
}
