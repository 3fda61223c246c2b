/*
 * Lets the user pick a picture, frame part of it, and turn that part into a black/white or
 * black/white/red image sized for the display described by the byte array the starting Intent
 * carries. OnCreate decodes that array into display width, height, mode and chip values, stores it
 * in Data and opens the system picker. OnActivityResult scales the chosen picture to the preview
 * and records the preview size in Data. View1 draws the framing rectangle over the preview and
 * writes its corner and scale back to Data. When the menu icon is pressed, SendBitmap crops by
 * those values, resizes to the display size, dithers, encodes as PNG and hands the bytes to
 * MainActivity.
 */
using System;
using System.IO;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using App2;
using Java.IO;
using Java.Util;
using System.Threading.Tasks;
using Uri = Android.Net.Uri;

namespace App2
{
    /// <summary>
    /// Must be started with an Intent carrying an epdArray byte extra of at least six bytes, which
    /// OnCreate reads at once.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme", MainLauncher = false)]
    public class SecondActivity : AppCompatActivity
    {
        /// <summary>
        /// Request code for the picture chooser; OnActivityResult ignores results that carry any
        /// other code.
        /// </summary>
        public static readonly int PickImageId = 1000;
        private int count = 0;
        //图片控件
        private TextView Text1;
        private Button Button1;
        private Button Button2;
        private Button Button3;
        private Bitmap bitmap1;
        private Bitmap thumbnailBitmap1;
        private Bitmap thumbnailBitmap2;
        private Stream stream;      //输入流
        private ImageView image1;    //预览图
        private int image_flag = 0;
        private int bmp_flag = 0;
        /// <summary>
        /// SendBitmap replaces this initial array with the PNG bytes of the dithered image.
        /// </summary>
        private byte[] image_buffer = new byte[100000];
        RelativeLayout rl;
        View1 view1;
        /// <summary>
        /// Replaced in OnCreate by the Intent extra: bytes 0-1 are the display width and 2-3 the
        /// height, high byte first, byte 4 is the mode passed to FloydBitmapRed and byte 5 is kept
        /// as EPDic.
        /// </summary>
        private byte[] epdArray = new byte[100];
        private Task task1;
        private Task task2;
        private int width;
        private int height;
        private int EPDmode;
        private int EPDic;
        /// <summary>
        /// Signed per-channel error of the pixel last handled by findNearestColor;
        /// floydSteinbergDither reads it straight after, so the two calls must stay paired for each
        /// pixel.
        /// </summary>
        private int error_r;
        private int error_g;
        private int error_b;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your application here
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            SetContentView(Resource.Layout.activity_second);

            Text1 = FindViewById<TextView>(Resource.Id.textView2);
            image1 = FindViewById<ImageView>(Resource.Id.imageView1);

            // 连接成功后读取扫描界面传来的epdArray
            epdArray = Intent.GetByteArrayExtra("epdArray");
            // Bytes are unsigned, so for example {1, 40, ...} gives 1 * 256 + 40 = 296 pixels.
            width = epdArray[0] * 256 + epdArray[1];
            height = epdArray[2] * 256 + epdArray[3];
            EPDmode = epdArray[4];
            EPDic = epdArray[5];
            // Must run before View1 is created below, because its constructor reads the display
            // size from Data.
            Data.setEpdArray(epdArray);
            SupportActionBar.Title = "返回";
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // The picker opens asynchronously; its result arrives later in OnActivityResult, after
            // this method has finished adding the overlay.
            selectPic();

            rl = FindViewById<RelativeLayout>(Resource.Id.rlayout);    //实时图界面布局管理器
            // The overlay sits in the same layout as the preview and reports the framing rectangle
            // through Data.
            view1 = new View1(this, null);
            rl.AddView(view1);
            view1.Invalidate();
        }

        // 返回事件重载
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Back starts MainActivity and closes this activity instead of the default back
            // behaviour; returning true keeps the key from being handled further.
            if ((keyCode == Keycode.Back) && (e.Action == KeyEventActions.Down))
            {
                Intent intent = new Intent();
                intent.SetClass(this, typeof(MainActivity));
                this.StartActivity(intent);
                this.Finish();
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Adds one item with id 1, which OnOptionsItemSelected matches to send the picture; its
        /// title is empty, so it is shown by its icon.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Create your menu here.
            var send = menu.Add(0, 1, 0, "");
            send.SetShowAsActionFlags(ShowAsAction.IfRoom | ShowAsAction.WithText);
            send.SetIcon(Resource.Drawable.success);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case 1:
                    // s is the scale View1 last wrote; width * s by height * s is the framed area
                    // in preview pixels, for example 296 * 2.0 = 592.
                    float s = Data.getS();
                    try
                    {
                        int w = (int)(width * s);
                        int h = (int)(height * s);
                        // Any exception here, such as a crop that does not fit the preview bitmap,
                        // is caught below, and the activity stays open so the user can adjust the
                        // frame.
                        SendBitmap(w, h);
                        this.Finish();
                    }
                    catch
                    {
                        Toast.MakeText(this, "Please select a screenshot area!", ToastLength.Short).Show();
                    }
                    return true;
                case Android.Resource.Id.Home://自带的主键为Android.Resource.Id.Home
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(MainActivity));
                    this.StartActivity(intent);
                    this.Finish();
                    return true;
                default:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        public byte[] BitmapToArray(Bitmap bitmap)
        {
            // PNG is lossless, so the quality argument has no effect and the exact dithered
            // colours reach MainActivity.
            MemoryStream os = new MemoryStream();
            // 将Bitmap压缩成PNG编码，质量为100%存储
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, os);
            return os.ToArray();
        }


        public Bitmap getBitmap(int x, int y, int w, int h)
        {
            // Crops from the preview-sized thumbnail, so x, y, w and h are preview coordinates;
            // Bitmap.CreateBitmap throws if the rectangle extends past the bitmap.
            return Bitmap.CreateBitmap(thumbnailBitmap1, x, y, w, h);
        }

        public void SendBitmap(int w, int h)
        {
            int x = Data.getX();
            int y = Data.getY();

            // The crop is in preview pixels and is then scaled to the display's own size, so at
            // scale 2 a 592-pixel-wide crop becomes 296 pixels wide.
            Bitmap bitmapDownload = getBitmap(x, y, w, h);
            thumbnailBitmap2 = ThumbnailUtils.ExtractThumbnail(bitmapDownload, width, height);
            // Dithering rewrites thumbnailBitmap2 pixel by pixel before it is PNG-encoded.
            thumbnailBitmap2 = FloydBitmapRed(thumbnailBitmap2, EPDmode);
            image_buffer = BitmapToArray(thumbnailBitmap2);
            Intent intent = new Intent();
            intent.SetClass(this, typeof(MainActivity));
            // The mode and chip values are sent as decimal strings rather than ints.
            intent.PutExtra("bitmap", image_buffer);
            intent.PutExtra("bitmap_R_OK", "data_OK");
            intent.PutExtra("EpdMode", EPDmode.ToString());
            intent.PutExtra("EpdIC", EPDic.ToString());
            // The activity is not finished here; the menu handler does that after a successful
            // return.
            this.StartActivity(intent);
        }

        /// <summary>
        /// Replaces the pixel with the closest allowed colour by summed per-channel distance and
        /// stores the signed error, original minus chosen, in error_r, error_g and error_b. Mode 3
        /// picks among black, white and red, and mode 2 picks between black and white; ties go to
        /// black, then white. For any other mode the pixel and the error fields are left as they
        /// were.
        /// </summary>
        private void findNearestColor(int i, int j, Bitmap bitmap, int mode)
        {
            //getPixel为原始颜色
            int pixel = bitmap.GetPixel(i, j);
            //解析原始像素 红绿蓝
            int R = (pixel & 0xff0000) >> 16;
            int G = (pixel & 0x00ff00) >> 8;
            int B = (pixel & 0x0000ff);
            // The distances of R, G and B from 255.
            int dRed255 = Math.Abs(R - 255);
            int dGreen255 = Math.Abs(G - 255);
            int dBlue255 = Math.Abs(B - 255);
            // The distances to black, white and red (255, 0, 0). For (200, 30, 40): disBlack = 270,
            // disWhite = 495, disRed = 55 + 30 + 40 = 125, so red wins.
            int disBlack = R + G + B;
            int disWhite = dRed255 + dGreen255 + dBlue255;
            int disRed = dRed255 + G + B;
            if (mode == 3)
            {
                int minnumber = disBlack < disWhite ? disBlack : disWhite;
                minnumber = minnumber < disRed ? minnumber : disRed;
                if (minnumber == disBlack)
                {
                    bitmap.SetPixel(i, j, Color.Black);
                    // A dark pixel (40, 40, 40) set to black passes +40 per channel on to its
                    // neighbours, brightening them.
                    error_r = R;
                    error_g = G;
                    error_b = B;
                }
                else if (minnumber == disWhite)
                {
                    bitmap.SetPixel(i, j, Color.White);
                    // Setting (200, 200, 200) to white gives -55 per channel, darkening the
                    // neighbours.
                    error_r = R - 255;
                    error_g = G - 255;
                    error_b = B - 255;
                }
                else if (minnumber == disRed)
                {
                    bitmap.SetPixel(i, j, Color.Red);
                    error_r = R - 255;
                    error_g = G;
                    error_b = B;
                }
            }
            if (mode == 2)
            {
                int minnumber = disBlack < disWhite ? disBlack : disWhite;
                if (minnumber == disBlack)
                {
                    bitmap.SetPixel(i, j, Color.Black);
                    error_r = R;
                    error_g = G;
                    error_b = B;
                }
                else if (minnumber == disWhite)
                {
                    bitmap.SetPixel(i, j, Color.White);
                    error_r = R - 255;
                    error_g = G - 255;
                    error_b = B - 255;
                }
            }
        }

        /// <summary>
        /// Adds b to a channel value and clamps the sum to 0..255; for example 200 + 70 gives 255
        /// and 100 - 44 gives 56. Callers pass a already masked to 0..255, so a &amp; 0xff equals
        /// a.
        /// </summary>
        private byte plus_truncate_uchar(int a, int b)
        {
            if ((a & 0xff) + b < 0)
                return 0;
            else if ((a & 0xff) + b > 255)
                return 255;

            return (byte)(a + b);
        }

        /// <summary>
        /// Spreads the error fields onto the right (7/16), lower (5/16) and lower-right (1/16)
        /// neighbours, none of which has been visited yet in FloydBitmapRed's column-by-column
        /// scan. A neighbour is updated only while i + 1 &lt; width - 1 or j + 1 &lt; height - 1,
        /// so the last column and row receive no error.
        /// </summary>
        public void floydSteinbergDither(int i, int j, Bitmap bitmap)
        {
            int red_d, green_d, blue_d;
            int width = bitmap.Width;
            int height = bitmap.Height;
            if (i + 1 < width - 1)
            {
                int pixel = bitmap.GetPixel(i + 1, j);
                // The masks drop the alpha byte, so transparency plays no part in the dithering.
                int R = (pixel & 0xff0000) >> 16;
                int G = (pixel & 0x00ff00) >> 8;
                int B = (pixel & 0x0000ff);
                // The shift rounds toward negative infinity: an error of -100 gives -700 >> 4 =
                // -44, not -43.
                red_d = plus_truncate_uchar(R, error_r * 7 >> 4);
                green_d = plus_truncate_uchar(G, error_g * 7 >> 4);
                blue_d = plus_truncate_uchar(B, error_b * 7 >> 4);
                bitmap.SetPixel(i + 1, j, Color.Rgb(red_d, green_d, blue_d));
            }
            if (j + 1 < height - 1)
            {
                int pixel = bitmap.GetPixel(i, j + 1);
                int R = (pixel & 0xff0000) >> 16;
                int G = (pixel & 0x00ff00) >> 8;
                int B = (pixel & 0x0000ff);
                red_d = plus_truncate_uchar(R, error_r * 5 >> 4);
                green_d = plus_truncate_uchar(G, error_g * 5 >> 4);
                blue_d = plus_truncate_uchar(B, error_b * 5 >> 4);
                bitmap.SetPixel(i, j + 1, Color.Rgb(red_d, green_d, blue_d));
            }
            if (j + 1 < height - 1 && i + 1 < width - 1)
            {
                int pixel = bitmap.GetPixel(i + 1, j + 1);
                int R = (pixel & 0xff0000) >> 16;
                int G = (pixel & 0x00ff00) >> 8;
                int B = (pixel & 0x0000ff);
                // error >> 4 is the 1/16 share; for example an error of 40 adds 2.
                red_d = plus_truncate_uchar(R, error_r >> 4);
                green_d = plus_truncate_uchar(G, error_g >> 4);
                blue_d = plus_truncate_uchar(B, error_b >> 4);
                bitmap.SetPixel(i + 1, j + 1, Color.Rgb(red_d, green_d, blue_d));
            }
        }


        /// <summary>
        /// Dithers in place and returns the same bitmap, scanning down each column before moving
        /// right. For each pixel, findNearestColor must run before floydSteinbergDither, because it
        /// sets the error that the second call spreads.
        /// </summary>
        public Bitmap FloydBitmapRed(Bitmap bitmap, int mode)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            //遍历像素
            for (int i = 0; i <= width - 1; i++)
            {
                for (int j = 0; j <= height - 1; j++)
                {
                    findNearestColor(i, j, bitmap, mode);
                    floydSteinbergDither(i, j, bitmap);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Dithers to black and white in place in two passes: first each pixel becomes the average
        /// of its channels, then a threshold of 128 picks black or white, and the error is spread
        /// row by row. The right neighbour's grey value is read, but across the four branches the
        /// pixel's own value decides; for example 180 becomes white with an error of 180 - 255 =
        /// -75.
        /// </summary>
        public Bitmap FloydBitmap(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            //𝑁为每⾏的像素数，𝑀为每列的像素数
            for (int m = 0; m <= height - 1; m++)
            {
                for (int n = 0; n <= width - 1; n++)
                {
                    //获取Bitmap上的原始像素
                    int pixel = bitmap.GetPixel(n, m); //1
                    //解析原始像素 红绿蓝
                    int R = (pixel & 0xff0000) >> 16;
                    int G = (pixel & 0x00ff00) >> 8;
                    int B = (pixel & 0x0000ff);
                    //转灰度计算 求平均灰度值(3)
                    int average = (R + G + B) / 3;
                    //设置像素颜色
                    bitmap.SetPixel(n, m, Color.Rgb(average, average, average));
                }
            }
            for (int m = 0; m <= height - 1; m++)
            {
                for (int n = 0; n <= width - 1; n++)
                {
                    //获取Bitmap上的原始像素
                    int pixel = bitmap.GetPixel(n, m); //1
                    //解析原始像素 红绿蓝
                    int R = (pixel & 0xff0000) >> 16;
                    int G = (pixel & 0x00ff00) >> 8;
                    int B = (pixel & 0x0000ff);
                    //为第0列或末列对应周边设置范围 防止越界
                    int rN = 0;
                    // Past the edge, rN falls back to column 0, so the last two columns compare
                    // against the row's first pixel.
                    if (n + 1 < width - 1)
                    {
                        rN = n + 1;
                    }
                    int pixelRight = bitmap.GetPixel(rN, m);
                    int rR = (pixelRight & 0xff0000) >> 16;
                    int rG = (pixelRight & 0x00ff00) >> 8;
                    int rB = (pixelRight & 0x0000ff);
                    //转灰度后颜色取值 只能是255或者0
                    int bW = 0xfF;
                    int bB = 0x00;
                    //阈值默认为128 灰度值小于该阈值适用于黑色 大于该阈值适用于白色
                    int threshold = 0x80;
                    //误差值默认为0
                    int error = 0;
                    //计算原始像素的灰度值 与上同理 除以3
                    int originalValue1 = (R + G + B) / 3;
                    int originalValue2 = (rR + rG + rB) / 3;
                    //原灰度值180>=128 选择白色255
                    //转灰度后像素颜色为白色时 设置像素颜色为白色并计算误差大小
                    if (originalValue1 >= threshold && originalValue2 >= threshold)
                    {
                        bitmap.SetPixel(n, m, Color.White);
                        error = originalValue1 - bW;//255
                    }
                    //转灰度后像素颜色为黑色时 设置像素颜色为黑色并计算误差大小
                    else if (originalValue1 < threshold && originalValue2 < threshold)
                    {
                        bitmap.SetPixel(n, m, Color.Black);
                        error = originalValue1 - bB;//0
                    }
                    //转灰度后像素颜色为白色或黑色时 设置对应像素颜色并计算误差大小
                    else if (originalValue1 >= threshold)
                    {
                        bitmap.SetPixel(n, m, Color.White);
                        error = originalValue1 - bW;//255
                    }
                    else if (originalValue1 < threshold)
                    {
                        bitmap.SetPixel(n, m, Color.Black);
                        error = originalValue1 - bB;//0
                    }

                    //根据算法弗洛伊德公式分配误差值
                    if (n + 1 < width - 1)
                    {
                        pixel = bitmap.GetPixel(n + 1, m);
                        R = (pixel & 0xff0000) >> 16;
                        G = (pixel & 0x00ff00) >> 8;
                        B = (pixel & 0x0000ff);
                        // Integer division rounds toward zero here, so -100 * 7 / 16 gives -43;
                        // plus_truncate_int then clamps to 0..255.
                        int resultError1 = plus_truncate_int(R, error * 7 / 16);
                        //确保RGB值不会超出255或者0 
                        if (resultError1 >= 0 && resultError1 <= 255)
                        {
                            bitmap.SetPixel(n + 1, m, Color.Rgb(resultError1, resultError1, resultError1));
                        }
                    }

                    // The down-left neighbour gets 3/16, but only from column 1 on, so that n - 1
                    // stays inside the bitmap.
                    if (m + 1 < height - 1 && n >= 1)
                    {
                        pixel = bitmap.GetPixel(n - 1, m + 1);
                        R = (pixel & 0xff0000) >> 16;
                        G = (pixel & 0x00ff00) >> 8;
                        B = (pixel & 0x0000ff);
                        int resultError2 = plus_truncate_int(R, error * 3 / 16);
                        if (resultError2 >= 0 && resultError2 <= 255)
                        {
                            bitmap.SetPixel(n - 1, m + 1, Color.Rgb(resultError2, resultError2, resultError2));
                        }
                    }

                    if (m + 1 < height - 1)
                    {
                        pixel = bitmap.GetPixel(n, m + 1);
                        R = (pixel & 0xff0000) >> 16;
                        G = (pixel & 0x00ff00) >> 8;
                        B = (pixel & 0x0000ff);
                        int resultError3 = plus_truncate_int(R, error * 5 / 16);
                        if (resultError3 >= 0 && resultError3 <= 255)
                        {
                            bitmap.SetPixel(n, m + 1, Color.Rgb(resultError3, resultError3, resultError3));
                        }
                    }

                    if (m + 1 < height - 1 && n + 1 < width - 1)
                    {
                        pixel = bitmap.GetPixel(n + 1, m + 1);
                        R = (pixel & 0xff0000) >> 16;
                        G = (pixel & 0x00ff00) >> 8;
                        B = (pixel & 0x0000ff);
                        // For an error of -75, -75 * 1 / 16 truncates to -4.
                        int resultError4 = plus_truncate_int(R, error * 1 / 16);
                        if (resultError4 >= 0 && resultError4 <= 255)
                        {
                            bitmap.SetPixel(n + 1, m + 1, Color.Rgb(resultError4, resultError4, resultError4));
                        }
                    }
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Same clamp as plus_truncate_uchar, but it returns an int; for example 180 + (-32) gives
        /// 148.
        /// </summary>
        private int plus_truncate_int(int a, int b)
        {
            if ((a & 0xff) + b < 0)
                return 0;
            else if ((a & 0xff) + b > 255)
                return 255;
            else
                return a + b;
        }

        /// <summary>
        /// Opens a chooser for any image type; the choice returns to OnActivityResult with request
        /// code PickImageId.
        /// </summary>
        private void selectPic()
        {
            Intent photoPickerIntent = new Intent();
            photoPickerIntent.SetType("image/*");
            //使用Action_Get_Content展示图片
            photoPickerIntent.SetAction(Intent.ActionGetContent);
            StartActivityForResult(Intent.CreateChooser(photoPickerIntent, "Select Picture"), PickImageId);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent intent)
        {
            base.OnActivityResult(requestCode, resultCode, intent);
            var imageView = FindViewById<ImageView>(Resource.Id.imageView1);
            // Cancelling the picker gives a non-Ok result, so nothing is loaded and the preview
            // stays empty.
            if ((requestCode == PickImageId) && (resultCode == Result.Ok) && (intent != null))
            {
                //从图库获取图片URI
                Uri uri = intent.Data;
                //从URI获取InputStream---->Bitmap
                stream = ContentResolver.OpenInputStream(uri);
                bitmap1 = BitmapFactory.DecodeStream(stream);
                stream.Close();
                // ExtractThumbnail scales and centre-crops to the preview view's current size, so
                // every later coordinate is in these preview pixels.
                thumbnailBitmap1 = ThumbnailUtils.ExtractThumbnail(bitmap1, imageView.Width, imageView.Height);
                // The full-size decode is released once the thumbnail exists, and only the
                // preview-sized copy is kept.
                bitmap1.Recycle();
                // View1 reads these bounds to keep the framing rectangle inside the preview.
                Data.setW(imageView.Width);
                Data.setH(imageView.Height);
                imageView.SetImageBitmap(thumbnailBitmap1);
                SupportActionBar.Title = "Please screenshot...";
                Toast.MakeText(this, "Please take a screenshot!", ToastLength.Short).Show();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwarded so that Xamarin.Essentials, initialised in OnCreate, can complete its own
            // permission requests.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
