// Stand-in for Mono.Android's Android.Views. Not Android: just what App2 and the stand-in host
// call. Every view fills its parent, and the host draws and hands touches to them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public class View
    {
        public View(Context context) : this(context, null)
        {
        }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyle)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }

        /// <summary>Nothing to do: the host draws a new frame after every event.</summary>
        public void Invalidate()
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        /// <summary>This view and those inside it, in drawing order.</summary>
        internal virtual IEnumerable<View> Tree()
        {
            yield return this;
        }

        internal virtual void Layout(int width, int height)
        {
            Width = width;
            Height = height;
        }

        internal void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child)
        {
            children.Add(child);
        }

        internal override IEnumerable<View> Tree()
        {
            yield return this;
            foreach (View child in children)
                foreach (View view in child.Tree())
                    yield return view;
        }

        internal override void Layout(int width, int height)
        {
            base.Layout(width, height);
            foreach (View child in children)
                child.Layout(width, height);
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        Pointer1Up = 6,
    }

    /// <summary>One finger's event at x, y in view coordinates.</summary>
    public class MotionEvent
    {
        private readonly float x;
        private readonly float y;

        public MotionEvent(MotionEventActions action, float x, float y)
        {
            ActionMasked = action;
            this.x = x;
            this.y = y;
        }

        public MotionEventActions ActionMasked { get; }
        /// <summary>
        /// Fixed here at one pointer at index 0, whereas Android reports every finger down and
        /// which one acted.
        /// </summary>
        public int ActionIndex => 0;
        public int PointerCount => 1;

        /// <summary>
        /// Gives the index back as the ID, whereas Android's pointer IDs need not match their
        /// indices.
        /// </summary>
        public int GetPointerId(int pointerIndex)
        {
            return pointerIndex;
        }

        /// <summary>
        /// The index is ignored, unlike Android, where each pointer index has its own position.
        /// </summary>
        public float GetX(int pointerIndex)
        {
            return x;
        }

        public float GetY(int pointerIndex)
        {
            return y;
        }
    }

    public enum Keycode
    {
        Back = 4,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public class KeyEvent
    {
        /// <summary>
        /// The key code is dropped, unlike Android's KeyEvent, which keeps it.
        /// </summary>
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
        }

        public KeyEventActions Action { get; }
    }

    [Flags]
    public enum ShowAsAction
    {
        IfRoom = 1,
        WithText = 4,
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);
        IMenuItem SetIcon(int iconRes);
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    internal class MenuItem : IMenuItem
    {
        public MenuItem(int itemId)
        {
            ItemId = itemId;
        }

        public int ItemId { get; }

        /// <summary>
        /// Both setters here ignore their argument, while Android applies the flags and icon.
        /// </summary>
        public IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum)
        {
            return this;
        }

        public IMenuItem SetIcon(int iconRes)
        {
            return this;
        }
    }

    internal class Menu : IMenu
    {
        public List<IMenuItem> Items { get; } = new List<IMenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            MenuItem item = new MenuItem(itemId);
            Items.Add(item);
            return item;
        }
    }
}
