using System;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using App2;
using SkiaSharp;
using Stubs;
using Xunit;

// Data is static and shared by every screen, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App2.Tests
{
    /// <summary>What the app does, driven through the stand-in phone as a user would.</summary>
    public class AppTests
    {
        /// <summary>
        /// Opaque colours as ARGB ints, the form Bitmap.GetPixel returns. The hex literals exceed
        /// int.MaxValue, so they need unchecked casts to become negative ints.
        /// </summary>
        private const int Black = unchecked((int)0xFF000000);
        private const int White = unchecked((int)0xFFFFFFFF);
        private const int Red = unchecked((int)0xFFFF0000);

        /// <summary>A PNG file of the given size, coloured pixel by pixel.</summary>
        private static string Picture(int width, int height, Func<int, int, SKColor> colour)
        {
            // A fresh Guid in "N" form (32 hex digits) gives every picture its own file, so
            // repeated calls never overwrite each other.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"app2-{Guid.NewGuid():N}.png");
            using (SKBitmap bitmap = new SKBitmap(width, height))
            {
                // Every pixel is set from the colour callback. PNG is lossless, so the decoded
                // pixels match the colours asked for exactly.
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < height; y++)
                        bitmap.SetPixel(x, y, colour(x, y));
                using (FileStream stream = File.Create(file))
                    bitmap.Encode(stream, SKEncodedImageFormat.Png, 100);
            }
            return file;
        }

        /// <summary>Black on the left third, white in the middle, red on the right.</summary>
        private static string Stripes()
        {
            // Each stripe is 100 pixels wide, so any pixel's colour follows from its x alone.
            return Picture(300, 400, (x, y) => x < 100 ? SKColors.Black : x < 200 ? SKColors.White : SKColors.Red);
        }

        private static Phone Open(string model)
        {
            // Precondition for most tests: choosing a real model and pressing the button leaves
            // SecondActivity in front, waiting for a picture.
            Phone phone = Phone.Launch(typeof(MainActivity).Assembly);
            phone.ChooseItem(model);
            phone.PressButton();
            return phone;
        }

        private static Phone OpenAndPick(string model)
        {
            Phone phone = Open(model);
            // The file path answers the picture chooser that SecondActivity left waiting (see
            // ChooserWaiting).
            phone.Pick(Stripes());
            return phone;
        }

        private static string Title(Phone phone)
        {
            return ((AppCompatActivity)phone.Foreground).SupportActionBar.Title;
        }

        private static string SelectedModel(Phone phone)
        {
            Spinner spinner = phone.Find<Spinner>();
            // With nothing selected the position is -1, and GetItem then throws, because the stub
            // adapter indexes its array directly.
            return (string)spinner.Adapter.GetItem(spinner.SelectedItemPosition);
        }

        private static Bitmap Decode(string file)
        {
            using (FileStream stream = File.OpenRead(file))
                return BitmapFactory.DecodeStream(stream);
        }

        [Fact]
        public void Start_ShowsTheModelListWithTheModelHeldInData()
        {
            // Set before launch, so the spinner's starting selection can only come from Data.
            Data.setEpdString("GDEY029T94");
            Phone phone = Phone.Launch(typeof(MainActivity).Assembly);

            Assert.IsType<MainActivity>(phone.Foreground);
            Spinner spinner = phone.Find<Spinner>();
            // Sixteen entries: the "Please Select" prompt at index 0 and fifteen models after it.
            Assert.Equal(16, spinner.Adapter.Count);
            Assert.Equal("Please Select", spinner.Adapter.GetItem(0));
            Assert.Equal("GDEY029T94", SelectedModel(phone));
        }

        [Fact]
        public void Open_StartsThePictureScreenWithThePanelsEpdArray()
        {
            Phone phone = Open("GDEH0154Z90");

            SecondActivity second = Assert.IsType<SecondActivity>(phone.Foreground);
            // The extra is compared byte for byte with the array the app sends for this model.
            Assert.Equal(new byte[] { 0, 200, 0, 200, 3, 0x12 }, second.Intent.GetByteArrayExtra("epdArray"));
            Assert.Equal("GDEH0154Z90", Data.getEpdString());
            Assert.True(phone.ChooserWaiting);
        }

        [Fact]
        public void Open_WithPleaseSelect_ShowsAToastAndOpensNothing()
        {
            Phone phone = Open("Please Select");

            Assert.Equal(new[] { "Please select a model!" }, phone.Toasts);
            // No second screen was pushed, so MainActivity is the only activity.
            Assert.IsType<MainActivity>(Assert.Single(phone.Activities));
        }

        [Fact]
        public void Pick_ShowsThePictureAtTheImageViewsSize()
        {
            Phone phone = OpenAndPick("GDEH0154Z90");

            // The ImageView fills the screen, so the width and height it records in Data are the
            // screen's.
            Assert.Equal((Phone.ScreenWidth, Phone.ScreenHeight), (Data.getW(), Data.getH()));
            Assert.Equal("Please screenshot...", Title(phone));
            Assert.Equal(new[] { "Please take a screenshot!" }, phone.Toasts);
            // The 300 x 400 picture is scaled to cover 1080 x 1920 (x 4.8) and cropped at the
            // centre, so its thirds start at x = 0, 480 and 960 minus the 180 cut off the left.
            Assert.Equal(Black, phone.Screen.GetPixel(100, 100));
            // Worked through: cover scale is max(1080 / 300, 1920 / 400) = 4.8, so the picture is
            // 1440 wide and (1440 - 1080) / 2 = 180 is cut from each side. Screen x = 100, 500 and
            // 1000 map to picture x = 58, 142 and 246, which fall in the black, white and red
            // thirds.
            Assert.Equal(White, phone.Screen.GetPixel(500, 100));
            Assert.Equal(Red, phone.Screen.GetPixel(1000, 100));
        }

        [Fact]
        public void Pick_Cancelled_ChangesNothing()
        {
            Phone phone = Open("GDEH0154Z90");
            // 7 is a value nothing else sets, so it shows whether cancelling wrote to Data.
            Data.setW(7);

            phone.Cancel();

            Assert.Equal(7, Data.getW());
            // The title is not switched to the "Please screenshot..." prompt that a picked picture
            // brings.
            Assert.Equal("返回", Title(phone));
            Assert.Empty(phone.Toasts);
        }

        /// <summary>
        /// The frame is the panel size times the scale, centred on the 1080 x 1920 screen. A 200 x
        /// 200 panel at 4 gives 800 x 800, so x = (1080 - 800) / 2 = 140 and y = (1920 - 800) / 2 =
        /// 560. A 400 x 300 panel at 2 gives 800 x 600, so x = 140 and y = (1920 - 600) / 2 = 660.
        /// </summary>
        [Theory]
        [InlineData("GDEH0154Z90", 4.0f, 140, 560)]
        [InlineData("GDEW042T2", 2.0f, 140, 660)]
        public void Frame_StartsCentredAtTheModelsScale(string model, float scale, int x, int y)
        {
            OpenAndPick(model);

            Assert.Equal((x, y, scale), (Data.getX(), Data.getY(), Data.getS()));
        }

        /// <summary>
        /// The expected values put the frame's top left at the finger, not moved by the finger's
        /// travel from 500, 500, then clamped to the picture. For the 800 x 800 frame that means x
        /// in 0..280 (1080 - 800) and y in 0..1120 (1920 - 800).
        /// </summary>
        [Theory]
        [InlineData(50, 60, 50, 60)]         // inside: where the finger is
        [InlineData(1000, 100, 280, 100)]    // right edge
        [InlineData(100, 1900, 100, 1120)]   // bottom edge
        [InlineData(1000, 1900, 280, 1120)]  // both
        [InlineData(100, -50, 100, 0)]       // top, a finger slid up past the view
        [InlineData(1000, -50, 280, 0)]      // top and right
        [InlineData(-50, 100, 0, 100)]       // left, a finger slid left past the view
        public void Frame_Drag_StaysInsideThePicture(float fingerX, float fingerY, int x, int y)
        {
            Phone phone = OpenAndPick("GDEH0154Z90");

            phone.Touch(MotionEventActions.Down, 500, 500);
            phone.Touch(MotionEventActions.Move, fingerX, fingerY);
            phone.Touch(MotionEventActions.Up, fingerX, fingerY);

            Assert.Equal((x, y), (Data.getX(), Data.getY()));
        }

        [Fact]
        public void Frame_DoubleTap_GrowsByHalfAndFallsBackWhenItNoLongerFits()
        {
            Phone phone = OpenAndPick("GDEH0154Z90");

            // After the 600 ms pause, the tap at the next step only starts a new pair with the tap
            // after it. The pairs then take the scale 4.0 to 4.5, then 5.0 (200 × 5 = 1000 wide),
            // then to 5.5, which would be 1100 wide and wider than the 1080 screen, so it drops
            // back to the starting 4.0.
            phone.Tap(500, 500);
            System.Threading.Thread.Sleep(600);
            phone.Tap(500, 500);
            Assert.Equal(4.0f, Data.getS());    // too slow for a double tap
            phone.Tap(500, 500);
            Assert.Equal(4.5f, Data.getS());
            phone.Tap(500, 500);
            phone.Tap(500, 500);
            Assert.Equal(5.0f, Data.getS());    // 1000 wide, still inside 1080
            phone.Tap(500, 500);
            phone.Tap(500, 500);
            Assert.Equal(4.0f, Data.getS());    // 1100 wide no longer fits
        }

        /// <summary>
        /// Width and height are the panel's pixel size. Mode "3" allows red as well as black and
        /// white, and the mode and IC strings are compared as the app sends them.
        /// </summary>
        [Theory]
        [InlineData("GDEH0154Z90", 200, 200, "3", "18")]
        [InlineData("GDEW042T2", 400, 300, "2", "3")]
        public void Confirm_SendsTheDitheredPanelImageToTheMainScreen(string model, int width, int height, string mode, string ic)
        {
            Phone phone = OpenAndPick(model);

            // Menu item 1 confirms the frame: SecondActivity closes and MainActivity receives the
            // image as PNG bytes together with the flags checked below.
            phone.SelectMenuItem(1);

            MainActivity main = Assert.IsType<MainActivity>(phone.Foreground);
            Assert.DoesNotContain(phone.Activities, a => a is SecondActivity);
            Assert.Equal("data_OK", main.Intent.GetStringExtra("bitmap_R_OK"));
            Assert.Equal((mode, ic), (main.Intent.GetStringExtra("EpdMode"), main.Intent.GetStringExtra("EpdIC")));
            byte[] png = main.Intent.GetByteArrayExtra("bitmap");
            Bitmap image = BitmapFactory.DecodeByteArray(png, 0, png.Length);
            Assert.Equal((width, height), (image.Width, image.Height));
            int[] allowed = mode == "3" ? new[] { Black, White, Red } : new[] { Black, White };
            // Every pixel of the panel image is checked against the palette and against the same
            // position on the screen.
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                {
                    Assert.Contains(image.GetPixel(x, y), allowed);
                    // The main screen shows it at its top left.
                    Assert.Equal(image.GetPixel(x, y), phone.Screen.GetPixel(x, y));
                }
        }

        [Fact]
        public void Confirm_BeforeAPicture_ShowsAToastAndStays()
        {
            Phone phone = Open("GDEH0154Z90");
            // Cancelling the chooser leaves no picture, so confirming has nothing to send.
            phone.Cancel();

            phone.SelectMenuItem(1);

            Assert.IsType<SecondActivity>(phone.Foreground);
            Assert.Equal(new[] { "Please select a screenshot area!" }, phone.Toasts);
        }

        [Theory]
        [InlineData("back")]
        [InlineData("home")]
        public void BackAndHome_LeadToTheMainScreenAndCloseThePictureScreen(string step)
        {
            Phone phone = Open("GDEY029T94");

            // Back key and the action bar's Home item are expected to end in the same state.
            if (step == "back")
                phone.KeyDown(Keycode.Back);
            else
                phone.SelectMenuItem(Android.Resource.Id.Home);

            Assert.IsType<MainActivity>(phone.Foreground);
            Assert.DoesNotContain(phone.Activities, a => a is SecondActivity);
            // Returning keeps the model that was chosen before opening.
            Assert.Equal("GDEY029T94", SelectedModel(phone));
        }

        [Fact]
        public void FloydBitmap_LeavesOnlyBlackAndWhiteByThe128Threshold()
        {
            SecondActivity second = (SecondActivity)Open("GDEH0154Z90").Foreground;
            // Red runs 0 to 252 across the picture and green 0 to 240 down it, so the picture
            // mixes dark and light areas.
            Bitmap gradient = Decode(Picture(64, 16, (x, y) => new SKColor((byte)(x * 4), (byte)(y * 16), 90)));
            // The first pixel gets no error from a neighbour: averages 128 and 127.
            Bitmap bright = Decode(Picture(1, 1, (x, y) => new SKColor(255, 129, 0)));
            Bitmap dark = Decode(Picture(1, 1, (x, y) => new SKColor(255, 126, 0)));

            second.FloydBitmap(gradient);

            for (int x = 0; x < 64; x++)
                for (int y = 0; y < 16; y++)
                    Assert.Contains(gradient.GetPixel(x, y), new[] { Black, White });
            // 128 comes out white and 127 black, so the cut lies between them.
            Assert.Equal(White, second.FloydBitmap(bright).GetPixel(0, 0));
            Assert.Equal(Black, second.FloydBitmap(dark).GetPixel(0, 0));
        }

        [Theory]
        [InlineData(200, 30, 40, 3, Red)]
        [InlineData(200, 30, 40, 2, Black)]       // mode 2 never gives red
        [InlineData(100, 100, 100, 3, Black)]
        [InlineData(200, 255, 0, 3, White)]       // as near to white as to red: white wins
        [InlineData(200, 30, 40, 1, unchecked((int)0xFFC81E28))]  // other modes leave it
        public void NearestColour_ByModeWithTiesToBlackThenWhite(byte r, byte g, byte b, int mode, int expected)
        {
            SecondActivity second = (SecondActivity)Open("GDEH0154Z90").Foreground;
            Bitmap pixel = Decode(Picture(1, 1, (x, y) => new SKColor(r, g, b)));

            Assert.Equal(expected, second.FloydBitmapRed(pixel, mode).GetPixel(0, 0));
        }

        [Fact]
        public void GetEpdInit_GivesTheModelsCommands_AndTenNullsForAnUnknownName()
        {
            string[] s = Data.getEpdInit("GDEH0154Z90");

            Assert.Equal("F0DB000063" + "A006123000C800C8" + "A4010CA502000AA40108A502000AA4010CA502000AA40102" + "A10112A40102"
                + "A10401C70001" + "A1021101" + "A103440018A10545C7000000" + "A1023C05" + "A1021880" + "A1024E00A1034FC700"
                + "A3022426" + "A20222F7A20120A40102" + "A2021001A502000A", s[0]);
            Assert.Equal("F0DA000003F01230", s[1]);
            // xUnit compares arrays element by element, so this asserts ten entries, all null.
            Assert.Equal(new string[10], Data.getEpdInit("GDEH0154"));
        }

        [Fact]
        public void GetEpdInit_ForEveryModelInTheList_HeaderLengthCountsTheBytesThatFollow()
        {
            Spinner spinner = Phone.Launch(typeof(MainActivity).Assembly).Find<Spinner>();

            // Starts at 1 to skip the "Please Select" prompt.
            for (int i = 1; i < spinner.Adapter.Count; i++)
            {
                string s0 = Data.getEpdInit((string)spinner.Adapter.GetItem(i))[0];
                // Hex characters 8 and 9 are the fifth byte, and it must equal the number of bytes
                // after the five-byte header. In s[1] above, "F0DA000003F01230" is 8 bytes, 8 - 5
                // = 3, and its fifth byte is 03.
                Assert.Equal(s0.Length / 2 - 5, Convert.ToInt32(s0.Substring(8, 2), 16));
            }
        }
    }
}
