/*
 * Draws an orange-red frame over the picture preview and reports its top-left corner and scale
 * through Data, which SecondActivity crops by. The frame is the display size from Data's byte
 * array times a scale. Dragging moves the frame's corner to the finger, a double tap grows the
 * scale by 0.5, and each redraw clamps the frame inside the preview size stored in Data.
 * OnTouchEvent updates fields and invalidates; OnDraw clamps and writes X, Y and S back.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Media;

namespace App2
{
    public class View1 : View
    {
        /// <summary>
        /// Top-left corner of the frame in view pixels; set from the finger while it moves and
        /// corrected in OnDraw.
        /// </summary>
        float distanceX;// 沿X轴偏移的距离 即手指位置坐标 或者上次定位点
        float distanceY;// 沿Y轴偏移的距离 即手指位置坐标 或者上次定位点 
        private Paint line = new Paint
        {
            Color = Color.Black, //线条颜色
            AntiAlias = true, //抗锯齿
            StrokeWidth = 5,        //线条粗细
        };

        //画背景色
        private Paint backgroud = new Paint
        {
            Color = Color.Black,
        };
        //矩形区域
        private Rect r;
        private Paint paint1 = new Paint();
        private Paint paint2 = new Paint();
        private SecondActivity activity;
        /// <summary>
        /// The frame is the display size times this; scaling0 keeps the starting value that an
        /// oversized double tap falls back to.
        /// </summary>
        private float scaling = 4.0f;
        /// <summary>
        /// Longest gap in milliseconds between two downs that still counts as a double tap.
        /// </summary>
        int totalTime = 500;
        private Bitmap bitmap1;
        private int width;
        private int height;
        private int clickCount;
        private long firstClick;
        private long secondClick;
        float scaling0;
        private bool double_flag = false;
        /// <summary>
        /// Stays false until the first touch, and until then OnDraw centres the frame.
        /// </summary>
        private bool touchFlag = false;

        public View1(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
            activity = context as SecondActivity;
            width = Data.getEpdArray()[0] * 256 + Data.getEpdArray()[1];
            height = Data.getEpdArray()[2] * 256 + Data.getEpdArray()[3];
            r = new Rect(0, 0, width, height);
            // A display 296 pixels wide starts at 4.0, and one 400 or wider starts at 2.0.
            if (width < 400)
            {
                scaling = 4.0f;
                scaling0 = 4.0f;
            }
            else
            {
                scaling = 2.0f;
                scaling0 = 2.0f;
            }
            Invalidate();
        }

        /// <summary>
        /// This constructor skips the Data reads, so width and height stay 0 until OnDraw
        /// recomputes them, and scaling0 stays 0.
        /// </summary>
        public View1(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public override bool OnTouchEvent(MotionEvent args)
        {
            int pointerIndex = args.ActionIndex;
            int pointerId = args.GetPointerId(pointerIndex);
            touchFlag = true;
            switch (args.ActionMasked)
            {
                case MotionEventActions.Move:
                    // Each pointer overwrites the corner, so with several fingers the last pointer
                    // in the event wins.
                    for (pointerIndex = 0; pointerIndex < args.PointerCount; pointerIndex++)
                    {
                        pointerId = args.GetPointerId(pointerIndex);
                        //这里确保不会检测超过1根手指或者不触控的时候，改手指下的坐标
                        distanceX = args.GetX(pointerIndex);
                        distanceY = args.GetY(pointerIndex);
                    }
                    break;
                case MotionEventActions.Down:
                    // The first down records the time; a second down within 500 ms is a double
                    // tap, otherwise it becomes the new first down.
                    clickCount = clickCount + 1;
                    if (clickCount == 1)
                        firstClick = SystemClock.UptimeMillis();
                    else if (clickCount == 2)
                    {
                        secondClick = SystemClock.UptimeMillis();
                        if (secondClick - firstClick < totalTime)
                        {
                            double_flag = true;
                            clickCount = 0;
                            firstClick = 0;
                        }
                        else
                        {
                            firstClick = secondClick;
                            clickCount = 1;
                        }
                        secondClick = 0;
                    }
                    if (double_flag == true)
                    {
                        double_flag = false;
                        int wi = Data.getW();
                        int hi = Data.getH();
                        // If the grown frame no longer fits the preview, for example 296 * 2.5 =
                        // 740 against a 720-pixel-wide preview, the scale resets to its start.
                        scaling = scaling + 0.5f;
                        if (width * scaling > wi || height * scaling > hi)
                            scaling = scaling0;
                    }
                    break;
                case MotionEventActions.Up:
                    break;
                case MotionEventActions.Cancel:
                    break;
                case MotionEventActions.Outside:
                    break;
                case MotionEventActions.Pointer1Up:
                    break;
            }
            Invalidate();       // 强制重画视图
            // Returning true keeps this view receiving the rest of the gesture, including move
            // events.
            return true;
        }

        protected override void OnDraw(Canvas canvas)
        {
            int w = Data.getW();
            int h = Data.getH();
            //为矩形设置一个背景
            paint2.SetStyle(Paint.Style.Stroke);//描边
            paint2.Color = Color.OrangeRed;
            paint2.StrokeWidth = 8;
            // The display size is read again from Data's byte array on every draw.
            width = Data.getEpdArray()[0] * 256 + Data.getEpdArray()[1];
            height = Data.getEpdArray()[2] * 256 + Data.getEpdArray()[3];
            int w1 = (int)(width * scaling);
            int h1 = (int)(height * scaling);
            // The branches below push the frame back inside w by h by moving it left or up; for
            // example w = 720, w1 = 592 and a finger at x = 300 gives distanceX = 128.
            if (distanceX < 0)
                distanceX = 0;
            if ((distanceX >= 0 && distanceY >= 0) && (distanceX + w1 <= w && distanceY + h1 <= h))
            {
            }
            else if (distanceY < 0 && (distanceX + w1 <= w))
                distanceY = 0;
            else if (distanceY < 0 && (distanceX + w1 > w))
            {
                distanceY = 0;
                distanceX = w - w1;
            }
            else if ((distanceX + w1 > w) && (distanceY + h1 <= h))
                distanceX = w - w1;
            else if ((distanceY + h1 > h) && (distanceX + w1 <= w))
                distanceY = h - h1;
            else if ((distanceX + w1 > w) && (distanceY + h1 > h))
            {
                distanceX = w - w1;
                distanceY = h - h1;
            }


            if (touchFlag == false)
            {
                // Before any touch the frame is centred, for example (720 - 592) / 2 = 64 pixels
                // from the left.
                canvas.DrawRect(new Rect((w - w1) / 2, (h - h1) / 2, ((w - w1) / 2) + w1, ((h - h1) / 2) + h1), paint2);//绘制一个矩形
                distanceX = ((w - w1) / 2);
                distanceY = ((h - h1) / 2);
                // SendBitmap crops at these stored values, so the frame drawn last is the area
                // that gets sent.
                Data.setX((int)distanceX);
                Data.setY((int)distanceY);
                Data.setS(scaling);
            }
            else
            {
                canvas.DrawRect(new Rect((int)distanceX, (int)distanceY, w1 + (int)distanceX, h1 + (int)distanceY), paint2);
                Data.setX((int)distanceX);
                Data.setY((int)distanceY);
                Data.setS(scaling);
            }
            base.OnDraw(canvas);
        }

    }
}
