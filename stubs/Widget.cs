// Stand-in for Mono.Android's Android.Widget. Not Android: just what App2 and the stand-in host
// call.
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }
    }

    /// <summary>Draws its bitmap at its top left.</summary>
    public class ImageView : View
    {
        private Bitmap bitmap;

        public ImageView(Context context) : base(context)
        {
        }

        public void SetImageBitmap(Bitmap bm)
        {
            bitmap = bm;
        }

        /// <summary>
        /// Draws the bitmap unscaled, unlike Android's ImageView, whose default scale type fits and
        /// centres it.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            if (bitmap != null)
                canvas.DrawBitmap(bitmap, 0, 0, null);
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public interface ISpinnerAdapter
    {
        int Count { get; }
        object GetItem(int position);
    }

    public class ArrayAdapter<T> : ISpinnerAdapter
    {
        private readonly T[] objects;

        /// <summary>
        /// The layout resource ID is ignored here, and SetDropDownViewResource does nothing, while
        /// Android inflates these layouts for each item.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
        {
            this.objects = objects;
        }

        public int Count => objects.Length;

        public object GetItem(int position)
        {
            return objects[position];
        }

        public void SetDropDownViewResource(int resource)
        {
        }
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context)
        {
        }

        public int SelectedItemPosition { get; private set; } = -1;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>Selects the item, telling ItemSelected when the selection changes.</summary>
        public void SetSelection(int position)
        {
            if (position == SelectedItemPosition)
                return;
            SelectedItemPosition = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context)
        {
        }

        public ISpinnerAdapter Adapter { get; set; }
    }

    public enum ToastLength
    {
        Short = 0,
    }

    /// <summary>A toast shown is kept by the phone for the host to print.</summary>
    public class Toast
    {
        private readonly Context context;
        private readonly string text;

        private Toast(Context context, string text)
        {
            this.context = context;
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context, text);
        }

        public void Show()
        {
            context.Phone.Toasts.Add(text);
        }
    }
}
