// Stand-in for Xamarin.Essentials.Platform, whose net10.0 build has no Platform.Init(Activity,
// Bundle). Not the library: just the two calls App2 makes, with nothing behind them here.
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
