/*
 * Declares an empty MessageBox class in the SydeRio namespace, with no members.
 */
using Android.App;



namespace SydeRio
{
    class MessageBox
    {
    }
}
