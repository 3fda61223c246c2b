// Stand-in for small parts of Mono.Android (Android.OS, Android.Net, Android.Runtime,
// Android.Util, Android.Resource) and the namespaces the app names in its usings but takes
// nothing from. Not Android: just what App2 calls.
using System;
using System.Diagnostics;

namespace Android.OS
{
    /// <summary>Saved instance state; the stand-in never saves any, so it is always null.</summary>
    public class Bundle
    {
    }

    public static class SystemClock
    {
        /// <summary>Milliseconds on a monotonic clock, as Android's uptime clock is.</summary>
        public static long UptimeMillis()
        {
            return Stopwatch.GetTimestamp() * 1000 / Stopwatch.Frequency;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly System.Uri uri;

        private Uri(System.Uri uri)
        {
            this.uri = uri;
        }

        public string Path => uri.LocalPath;

        public static Uri Parse(string uriString)
        {
            return new Uri(new System.Uri(uriString));
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>Names the app's Resource class, as Xamarin's generated designer file does.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }
}

namespace Android
{
    /// <summary>The framework's own resource ids, with Android's values.</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }

        public static class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}

// Each namespace below needs a type to exist for another assembly; none of them is used.
namespace Android.Database { internal class Unused { } }
namespace Android.Graphics.Drawables { internal class Unused { } }
namespace Android.Provider { internal class Unused { } }
namespace Android.Views.Animations { internal class Unused { } }
namespace Java.IO { internal class Unused { } }
namespace Java.Util { internal class Unused { } }
