using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;

namespace App2
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme", MainLauncher = true)]
    public class MainActivity : AppCompatActivity
    {
        private Spinner spinner1;    //屏幕型号
        private Button button1;
        private ImageView image1;    //处理后的图片
        private string[] models;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.activity_main);

            spinner1 = FindViewById<Spinner>(Resource.Id.spinner1);
            button1 = FindViewById<Button>(Resource.Id.button1);
            image1 = FindViewById<ImageView>(Resource.Id.imageView1);

            // "Please Select" and the models that Data.getEpdInit knows. This screen is created
            // anew each time the picture screen returns, so it shows the model held in Data.
            models = Resources.GetStringArray(Resource.Array.epd_models);
            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, models);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner1.Adapter = adapter;
            spinner1.SetSelection(Array.IndexOf(models, Data.getEpdString()));
            spinner1.ItemSelected += Spinner1_ItemSelected;
            button1.Click += Button1_Click;

            // SecondActivity sends the dithered picture back as PNG bytes.
            if (Intent.GetStringExtra("bitmap_R_OK") == "data_OK")
            {
                byte[] bytes = Intent.GetByteArrayExtra("bitmap");
                image1.SetImageBitmap(BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length));
            }
        }

        private void Spinner1_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Data.setEpdString(models[e.Position]);
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            string[] s = Data.getEpdInit(Data.getEpdString());
            if (s[0] == null)
            {
                Toast.MakeText(this, "Please select a model!", ToastLength.Short).Show();
                return;
            }
            Intent intent = new Intent();
            intent.SetClass(this, typeof(SecondActivity));
            intent.PutExtra("epdArray", getEpdArray(s[0]));
            this.StartActivity(intent);
        }

        /// <summary>
        /// The BSTI segment follows the 5-byte header of the start-up commands: A0 06, the
        /// controller byte, the colour byte (0x20 for 2 colours, 0x30 for 3), the width and the
        /// height, high byte first. It gives the epdArray that SecondActivity reads: width high,
        /// width low, height high, height low, colours (2 or 3), controller; A006123000C800C8 gives
        /// {0, 200, 0, 200, 3, 0x12}.
        /// </summary>
        private byte[] getEpdArray(string init)
        {
            byte[] bsti = new byte[8];
            for (int i = 0; i < bsti.Length; i++)
                bsti[i] = Convert.ToByte(init.Substring(10 + i * 2, 2), 16);
            return new byte[] { bsti[4], bsti[5], bsti[6], bsti[7], (byte)(bsti[3] == 0x30 ? 3 : 2), bsti[2] };
        }
    }
}
