// Stand-in for the phone itself: what Android does around an app. It starts the launcher and
// each activity an Intent names, answers the picture chooser, lays the views out in a fixed
// phone-sized window, draws a frame after every event it delivers, and hands touches, menu
// items and keys to the foreground activity. The example and the tests drive the app through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using SkiaSharp;

namespace Stubs
{
    public class Phone
    {
        public const int ScreenWidth = 1080;
        public const int ScreenHeight = 1920;

        private readonly List<Activity> activities = new List<Activity>();
        private readonly Canvas screenCanvas;
        private Activity requester;
        private int requestCode;

        private Phone(Assembly app)
        {
            Resources = new Resources(app);
            Screen = new Bitmap(new SKBitmap(ScreenWidth, ScreenHeight));
            screenCanvas = new Canvas(Screen);
        }

        public Resources Resources { get; }
        public List<string> Toasts { get; } = new List<string>();
        /// <summary>The last frame drawn.</summary>
        public Bitmap Screen { get; }
        /// <summary>The activities started and not finished, the foreground last.</summary>
        public IEnumerable<Activity> Activities => activities;
        public Activity Foreground => activities.LastOrDefault();
        public bool ChooserWaiting => requester != null;

        /// <summary>Starts the app's activity whose [Activity] has MainLauncher = true.</summary>
        public static Phone Launch(Assembly app)
        {
            Phone phone = new Phone(app);
            Type launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            phone.Deliver(() => phone.StartActivity(new Intent().SetClass(null, launcher)));
            return phone;
        }

        internal void StartActivity(Intent intent)
        {
            Activity activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Phone = this;
            activity.Intent = intent;
            activities.Add(activity);
            activity.Create();
        }

        internal void StartActivityForResult(Activity activity, Intent intent, int code)
        {
            requester = activity;
            requestCode = code;
        }

        internal void Finish(Activity activity)
        {
            activities.Remove(activity);
        }

        /// <summary>Runs one event, then draws the next frame of the foreground activity.</summary>
        public void Deliver(Action e)
        {
            e();
            screenCanvas.DrawColor(Color.White);
            View content = Foreground?.ContentView;
            if (content == null)
                return;
            content.Layout(ScreenWidth, ScreenHeight);
            foreach (View view in content.Tree())
                view.Draw(screenCanvas);
        }

        /// <summary>Answers the waiting picture chooser with a file.</summary>
        public void Pick(string file)
        {
            Intent data = new Intent { Data = Android.Net.Uri.Parse(new System.Uri(System.IO.Path.GetFullPath(file)).AbsoluteUri) };
            Answer(Result.Ok, data);
        }

        public void Cancel()
        {
            Answer(Result.Canceled, null);
        }

        private void Answer(Result result, Intent data)
        {
            Activity activity = requester ?? throw new InvalidOperationException("no picture chooser is waiting");
            requester = null;
            Deliver(() => activity.ActivityResult(requestCode, result, data));
        }

        public T Find<T>() where T : View
        {
            return Foreground?.ContentView?.Tree().OfType<T>().FirstOrDefault();
        }

        /// <summary>Chooses the item with this text in the foreground activity's Spinner.</summary>
        public void ChooseItem(string text)
        {
            Spinner spinner = Find<Spinner>() ?? throw new InvalidOperationException("no list on this screen");
            int position = Enumerable.Range(0, spinner.Adapter.Count).FirstOrDefault(i => spinner.Adapter.GetItem(i).ToString() == text, -1);
            if (position < 0)
                throw new InvalidOperationException($"no item {text} in the list");
            Deliver(() => spinner.SetSelection(position));
        }

        public void PressButton()
        {
            Button button = Find<Button>() ?? throw new InvalidOperationException("no button on this screen");
            Deliver(() => button.PerformClick());
        }

        /// <summary>A finger event, for the topmost view that takes it (the last added first).</summary>
        public void Touch(MotionEventActions action, float x, float y)
        {
            MotionEvent e = new MotionEvent(action, x, y);
            Deliver(() => Foreground.ContentView.Tree().Reverse().Any(view => view.OnTouchEvent(e)));
        }

        public void Tap(float x, float y)
        {
            Touch(MotionEventActions.Down, x, y);
            Touch(MotionEventActions.Up, x, y);
        }

        public void Drag(float x, float y)
        {
            Touch(MotionEventActions.Down, x, y);
            Touch(MotionEventActions.Move, x, y);
            Touch(MotionEventActions.Up, x, y);
        }

        /// <summary>Selects the options menu item with this id, or the action bar's up item.</summary>
        public void SelectMenuItem(int id)
        {
            Activity activity = Foreground;
            IMenuItem item = activity.Menu.Items.FirstOrDefault(i => i.ItemId == id);
            if (id == Android.Resource.Id.Home && (activity as AppCompatActivity)?.SupportActionBar.DisplayHomeAsUpEnabled == true)
                item = new MenuItem(id);
            if (item == null)
                throw new InvalidOperationException($"no menu item {id}");
            Deliver(() => activity.OnOptionsItemSelected(item));
        }

        public void KeyDown(Keycode key)
        {
            Activity activity = Foreground;
            Deliver(() => activity.OnKeyDown(key, new KeyEvent(KeyEventActions.Down, key)));
        }

        public void SaveScreen(string file)
        {
            using (FileStream stream = File.Create(file))
                Screen.Compress(Bitmap.CompressFormat.Png, 100, stream);
        }
    }
}
