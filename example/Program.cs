// The start command: launches App2 on the stand-in phone (stubs/Phone.cs), then runs the steps
// given on the command line and prints, after each, the foreground activity, its action bar
// title, the model chosen on the main screen and the toast it showed, if any.
//   dotnet run --project example -- model GDEH0154Z90 open pick picture.png confirm screen result.png
using System;
using System.Linq;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Stubs;

class Program
{
    static int Main(string[] args)
    {
        Phone phone = Phone.Launch(typeof(App2.MainActivity).Assembly);
        Print(phone, "start", 0);
        for (int i = 0; i < args.Length; i++)
        {
            int first = i;
            int toasts = phone.Toasts.Count;
            try
            {
                if (!Run(phone, args, ref i))
                {
                    Console.Error.WriteLine($"unknown step {args[first]}: model NAME, open, pick FILE, cancel, tap X Y, drag X Y, confirm, home, back, screen FILE");
                    return 2;
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is IndexOutOfRangeException)
            {
                Console.Error.WriteLine($"{args[first]}: {(e is InvalidOperationException ? e.Message : "missing argument")}");
                return 1;
            }
            Print(phone, string.Join(" ", args.Skip(first).Take(i - first + 1)), toasts);
        }
        return 0;
    }

    static bool Run(Phone phone, string[] args, ref int i)
    {
        switch (args[i])
        {
            case "model": phone.ChooseItem(args[++i]); break;
            case "open": phone.PressButton(); break;
            case "pick": phone.Pick(args[++i]); break;
            case "cancel": phone.Cancel(); break;
            case "tap": phone.Tap(float.Parse(args[++i]), float.Parse(args[++i])); break;
            case "drag": phone.Drag(float.Parse(args[++i]), float.Parse(args[++i])); break;
            case "confirm": phone.SelectMenuItem(1); break;
            case "home": phone.SelectMenuItem(Android.Resource.Id.Home); break;
            case "back": phone.KeyDown(Keycode.Back); break;
            case "screen": phone.SaveScreen(args[++i]); break;
            default: return false;
        }
        return true;
    }

    static void Print(Phone phone, string step, int toastsBefore)
    {
        string title = (phone.Foreground as AppCompatActivity)?.SupportActionBar.Title;
        Spinner models = phone.Find<Spinner>();
        string model = models == null ? "" : $", model \"{models.Adapter.GetItem(models.SelectedItemPosition)}\"";
        string toast = string.Join(" / ", phone.Toasts.Skip(toastsBefore));
        Console.WriteLine($"{step}: {phone.Foreground?.GetType().Name}, title \"{title}\"{model}" + (toast.Length > 0 ? $", toast \"{toast}\"" : ""));
    }
}
