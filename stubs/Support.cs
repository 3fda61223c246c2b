// Stand-in for the Android Support AppCompat library (Android.Support.V7.App), which targets
// MonoAndroid only. Not the library: just what App2 and the stand-in host call.
using System.Reflection;
using Android.App;

namespace Android.Support.V7.App
{
    public class ActionBar
    {
        public string Title { get; set; }
        public bool DisplayHomeAsUpEnabled { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            DisplayHomeAsUpEnabled = showHomeAsUp;
        }
    }

    public class AppCompatActivity : Activity
    {
        private ActionBar supportActionBar;

        /// <summary>The action bar, titled with the activity's label until the app sets a title.</summary>
        public ActionBar SupportActionBar => supportActionBar ??= new ActionBar
        {
            Title = Resources.Resolve(GetType().GetCustomAttribute<ActivityAttribute>()?.Label),
        };
    }
}
