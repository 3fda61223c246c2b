// Stand-in for Mono.Android's Android.Content, Android.Content.Res and Android.Content.PM. Not
// Android: just what App2 and the stand-in host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    public class Context
    {
        /// <summary>The phone this context runs on; the stand-in host sets it.</summary>
        internal Stubs.Phone Phone { get; set; }

        public ContentResolver ContentResolver => new ContentResolver();
        public Res.Resources Resources => Phone.Resources;
    }

    public class ContentResolver
    {
        /// <summary>Opens the file that a file Uri names.</summary>
        public Stream OpenInputStream(Uri uri)
        {
            // Only file Uris work here, since the path is opened as a local file; Android also
            // resolves content Uris through their providers.
            return File.OpenRead(uri.Path);
        }
    }

    public class Intent
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";

        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Type Component { get; private set; }
        public string Action { get; private set; }
        public string Type { get; private set; }
        public Uri Data { get; set; }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = type;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>The chooser that the phone answers with a picture or a cancel.</summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            // The target and the title are dropped, unlike Android, which stores them as the
            // chooser's extras.
            return new Intent().SetAction(ActionChooser);
        }

        public Intent PutExtra(string name, byte[] value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public byte[] GetByteArrayExtra(string name)
        {
            return extras.TryGetValue(name, out object value) ? value as byte[] : null;
        }

        public string GetStringExtra(string name)
        {
            return extras.TryGetValue(name, out object value) ? value as string : null;
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's resources, read from the Resources folder shipped beside its assembly; ids are
    /// those of the Resource class its ResourceDesignerAttribute names.
    /// </summary>
    public class Resources
    {
        private readonly Type resource;
        private readonly string folder;

        internal Resources(Assembly app)
        {
            string name = app.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>().FullName;
            resource = app.GetType(name, true);
            folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(app.Location), "Resources");
        }

        /// <summary>The name of the resource with this id in the nested class (Id, Layout, ...).</summary>
        internal string NameOf(string kind, int id)
        {
            FieldInfo field = resource.GetNestedType(kind)?.GetFields().FirstOrDefault(f => (int)f.GetRawConstantValue() == id);
            if (field == null)
                throw new NotFoundException($"no {kind} resource 0x{id:X8}");
            return field.Name;
        }

        internal int IdOf(string kind, string name)
        {
            FieldInfo field = resource.GetNestedType(kind)?.GetField(name);
            if (field == null)
                throw new NotFoundException($"no {kind} resource {name}");
            return (int)field.GetRawConstantValue();
        }

        internal XElement Layout(int id)
        {
            return XElement.Load(System.IO.Path.Combine(folder, "layout", NameOf("Layout", id) + ".xml"));
        }

        private XElement Value(string element, string name)
        {
            // Only the plain values folder is read; Android would also pick qualified folders such
            // as values-fr for the device's configuration.
            XElement found = Directory.GetFiles(System.IO.Path.Combine(folder, "values"), "*.xml")
                .SelectMany(file => XElement.Load(file).Elements(element))
                .FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (found == null)
                throw new NotFoundException($"no {element} {name}");
            return found;
        }

        public string GetString(int id)
        {
            return Value("string", NameOf("String", id)).Value;
        }

        public string[] GetStringArray(int id)
        {
            return Value("string-array", NameOf("Array", id)).Elements("item").Select(e => e.Value).ToArray();
        }

        /// <summary>A "@string/name" reference resolved, any other text as it is.</summary>
        internal string Resolve(string text)
        {
            return text != null && text.StartsWith("@string/") ? GetString(IdOf("String", text.Substring(8))) : text;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}
