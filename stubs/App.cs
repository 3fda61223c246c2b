// Stand-in for Mono.Android's Android.App. Not Android: just what App2 and the stand-in host
// call. The host (Stubs.Phone) creates each activity and hands it its events.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Activity : Context
    {
        private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public Intent Intent { get; internal set; }
        internal View ContentView { get; private set; }
        internal Menu Menu { get; } = new Menu();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>Builds the views of the layout XML, with their ids from the app's Resource.Id.</summary>
        public void SetContentView(int layoutResID)
        {
            ContentView = Inflate(Resources.Layout(layoutResID));
        }

        private View Inflate(XElement element)
        {
            string name = element.Name.LocalName;
            Type type = name.Contains('.') ? GetType().Assembly.GetType(name) : typeof(View).Assembly.GetType("Android.Widget." + name);
            if (type == null)
                throw new InvalidOperationException($"no view class {name}");
            View view = (View)Activator.CreateInstance(type, this);
            string id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = Resources.IdOf("Id", id.Substring(id.IndexOf('/') + 1));
            foreach (XElement child in element.Elements())
                ((ViewGroup)view).AddView(Inflate(child));
            return view;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return ContentView?.Tree().FirstOrDefault(v => v.Id == id) as T;
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public void StartActivity(Intent intent)
        {
            Phone.StartActivity(intent);
        }

        /// <summary>
        /// Unlike Android, which starts the activity the Intent names, this stub only records the
        /// requester and the code; nothing runs until the host answers with Pick or Cancel.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Phone.StartActivityForResult(this, intent, requestCode);
        }

        public void Finish()
        {
            Phone.Finish(this);
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>What the phone runs when it starts this activity.</summary>
        internal void Create()
        {
            OnCreate(null);
            // On Android, OnStart and OnResume follow OnCreate, and the options menu is built
            // later; this stub calls neither of the first two and builds the menu at once.
            OnCreateOptionsMenu(Menu);
        }

        internal void ActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }
}
