// The device's layout and menu inflater: a view per element of the app's Resources/layout XML, items from Resources/menu.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace AndroidDevice
{
    sealed class Inflation
    {
        static readonly string[] PlainNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };
        readonly Dictionary<string, Type> types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public View Inflate(Context context, int layoutId, ViewGroup root, bool attachToRoot)
        {
            var element = XDocument.Load(Device.Res.LayoutFile(layoutId)).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a root ViewGroup and attachToRoot=true");
                AddChildren(context, root, element);
                return root;
            }
            var view = Create(context, element);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        View Create(Context context, XElement element)
        {
            if (element.Name.LocalName == "include")
            {
                var layout = (string)element.Attribute("layout");
                var included = Inflate(context, Device.Res.Find("Layout", layout.Substring(layout.IndexOf('/') + 1)), null, false);
                Apply(included, element);
                return included;
            }
            var view = Construct(context, element);
            Apply(view, element);
            if (view is ViewGroup group)
                AddChildren(context, group, element);
            return view;
        }

        void AddChildren(Context context, ViewGroup group, XElement element)
        {
            foreach (var child in element.Elements())
            {
                // A <fragment> element is dropped here and gets no view in its place, whereas
                // Android's inflater creates the named fragment and puts its view there.
                if (child.Name.LocalName == "requestFocus" || child.Name.LocalName == "fragment")
                    continue;
                if (child.Name.LocalName == "include")
                {
                    var layout = (string)child.Attribute("layout");
                    var file = Device.Res.LayoutFile(Device.Res.Find("Layout", layout.Substring(layout.IndexOf('/') + 1)));
                    if (XDocument.Load(file).Root.Name.LocalName == "merge")
                    {
                        AddChildren(context, group, XDocument.Load(file).Root);
                        continue;
                    }
                }
                group.AddView(Create(context, child));
            }
        }

        /// <summary>Tag → type: a plain name is looked up in Android.Widget, Android.Views, Android.Webkit; a dotted name is a full type name (any case) in the loaded assemblies; an unknown tag becomes a FrameLayout (with children) or a View.</summary>
        View Construct(Context context, XElement element)
        {
            var tag = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            // An unknown tag still gives a view here; Android's inflater throws an
            // InflateException when no class matches the tag.
            var type = Resolve(tag) ?? (element.HasElements ? typeof(FrameLayout) : typeof(View));
            // This set is empty, so a view's constructor reads none of the element's XML
            // attributes from it. On Android the constructor gets every attribute of the element.
            var attrs = new AttributeSet();
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttrs != null)
                return (View)Invoke(withAttrs, context, attrs);
            // Android's inflater needs the (Context, AttributeSet) constructor and fails without
            // it; here a (Context) constructor is enough.
            var plain = type.GetConstructor(new[] { typeof(Context) });
            if (plain != null)
                return (View)Invoke(plain, context);
            throw new InflateException("view class " + type.FullName + " has no (Context, IAttributeSet) or (Context) constructor");
        }

        static object Invoke(ConstructorInfo ctor, params object[] args)
        {
            try
            {
                return ctor.Invoke(args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        Type Resolve(string tag)
        {
            if (types.TryGetValue(tag, out var cached))
                return cached;
            Type found = null;
            var views = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes).Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition);
            if (!tag.Contains('.'))
            {
                var own = typeof(View).Assembly.GetTypes();
                foreach (var ns in PlainNamespaces)
                    found = found ?? own.FirstOrDefault(t => t.FullName == ns + "." + tag);
            }
            else
                found = views.FirstOrDefault(t => string.Equals(t.FullName, tag, StringComparison.OrdinalIgnoreCase));
            return types[tag] = found;
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static string Attr(XElement e, string name) => (string)e.Attribute(ResourceMap.AndroidNs + name);

        /// <summary>The attributes the device keeps: id, tag, text, hint, visibility, enabled, checked, imeOptions, src, title.</summary>
        static void Apply(View view, XElement e)
        {
            var id = Attr(e, "id");
            if (id != null)
                view.Id = Device.Res.IdFor(id.Substring(id.IndexOf('/') + 1));
            if (Attr(e, "tag") is string tag)
                view.Tag = new Java.Lang.String(tag);
            switch (Attr(e, "visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
                case "visible": view.Visibility = ViewStates.Visible; break;
            }
            if (Attr(e, "enabled") == "false")
                view.Enabled = false;
            if (view is TextView text)
            {
                if (Attr(e, "text") is string t)
                    text.Text = Device.Res.Text(t);
                if (Attr(e, "hint") is string h)
                    text.Hint = Device.Res.Text(h);
                if (Attr(e, "imeOptions") is string ime && Enum.TryParse<ImeAction>(ime.Replace("action", ""), true, out var action))
                    text.ImeOptions = action;
                if (view is CompoundButton button && Attr(e, "checked") == "true")
                    button.Checked = true;
            }
            if (view is ImageView image && Attr(e, "src") is string src)
                image.ImageSource = src;
            if (view is Android.Support.V7.Widget.Toolbar toolbar && e.Attributes().FirstOrDefault(a => a.Name.LocalName == "title") is XAttribute title)
                toolbar.Title = Device.Res.Text(title.Value);
        }

        public void InflateMenu(int menuRes, IMenu menu)
        {
            var root = XDocument.Load(Device.Res.MenuFile(menuRes)).Root;
            // Items nested in a submenu are added flat to the top menu here, while Android's
            // MenuInflater puts them in a SubMenu under their parent item.
            foreach (var item in root.Descendants().Where(x => x.Name.LocalName == "item"))
            {
                var id = Attr(item, "id");
                var added = menu.Add(0, id == null ? 0 : Device.Res.IdFor(id.Substring(id.IndexOf('/') + 1)), 0, Device.Res.Text(Attr(item, "title")));
                if (Attr(item, "visible") == "false")
                    added.SetVisible(false);
            }
        }

        sealed class AttributeSet : Java.Lang.Object, IAttributeSet
        {
        }
    }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message) { }
    }

    sealed class DeviceMenu : Java.Lang.Object, IMenu
    {
        readonly List<DeviceMenuItem> items = new List<DeviceMenuItem>();

        public int Size() => items.Count;

        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);

        /// <summary>
        /// groupId and order are ignored here, so items keep the order they were added in; Android
        /// places menu items by their order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new DeviceMenuItem(itemId, title);
            items.Add(item);
            return item;
        }

        public void Clear() => items.Clear();

        public string Describe() => string.Join(", ", items.Where(i => i.IsVisible).Select(i => "#" + Device.Res.NameOf(i.ItemId) + " \"" + i.TitleFormatted + "\""));
    }

    sealed class DeviceMenuItem : Java.Lang.Object, IMenuItem
    {
        public DeviceMenuItem(int id, string title)
        {
            ItemId = id;
            TitleFormatted = title;
        }

        public int ItemId { get; }

        public string TitleFormatted { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }
    }
}
