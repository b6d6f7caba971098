using Android.Content;
using Android.Views;
using Android.Widget;

namespace FlyOutMenu
{
    /// <summary>
    /// Holds the fly-out menu (first child) and the screen's content (second child). Opening shows
    /// the menu and slides the content aside; closing hides the menu and puts the content back.
    /// </summary>
    public class FlyOutContainer : FrameLayout
    {
        const int MenuWidth = 250;
        bool opened;

        public FlyOutContainer(Context context) : base(context)
        {
        }

        public bool AnimatedOpened
        {
            get { return opened; }
            set
            {
                opened = value;
                GetChildAt(0).Visibility = opened ? ViewStates.Visible : ViewStates.Gone;
                GetChildAt(1).TranslationX = opened ? Context.ToPixels(MenuWidth) : 0;
            }
        }
    }
}
