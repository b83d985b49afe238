// The device's input: one command a line, as a person taps (click, longclick, type, refresh, more, tab, menu, back, web, js, push, screen).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Com.Flyco.Tablayout;

namespace AndroidDevice
{
    sealed class Commands
    {
        public void Execute(string line)
        {
            var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var rest = parts.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
            var top = Device.Activities.Top;
            if (top == null && parts[0] != "push")
            {
                Device.Print("! no activity is running");
                return;
            }
            switch (parts[0])
            {
                case "click":
                    WithView(parts, v =>
                    {
                        if (v is Android.Support.V7.Widget.Toolbar toolbar)
                            toolbar.ClickNavigation();
                        else
                        {
                            if (v is CompoundButton box)
                                box.Checked = !box.Checked;
                            if (!v.PerformClick() && !(v is CompoundButton))
                                Device.Print("! nothing happens: " + Name(v) + " has no click listener");
                        }
                    });
                    break;
                case "longclick":
                    WithView(parts, v =>
                    {
                        if (!v.HasLongClickListener)
                            Device.Print("! nothing happens: " + Name(v) + " has no long-click listener");
                        else
                            v.PerformLongClick();
                    });
                    break;
                case "type":
                    {
                        var text = rest.Contains(' ') ? rest.Substring(rest.IndexOf(' ') + 1) : "";
                        WithView(new[] { "type", parts.Length > 1 ? parts[1] : "" }, v =>
                        {
                            if (!(v is TextView tv))
                            {
                                Device.Print("! " + Name(v) + " is not a text field");
                                return;
                            }
                            bool action = text.EndsWith("\\n");
                            tv.Text = action ? text.Substring(0, text.Length - 2) : text;
                            if (action)
                                tv.OnEditorAction(tv.ImeOptions);
                        });
                        break;
                    }
                case "refresh":
                    WithView(parts, v =>
                    {
                        var swipe = v as SwipeRefreshLayout ?? Ancestors(v).OfType<SwipeRefreshLayout>().FirstOrDefault();
                        if (swipe != null)
                            swipe.Pull();
                        else if (v is WebView web)
                            web.Reload();
                        else
                            Device.Print("! " + Name(v) + " cannot be pulled to refresh");
                    });
                    break;
                case "more":
                    WithView(parts, v =>
                    {
                        var list = v as RecyclerView ?? Tree(v).OfType<RecyclerView>().FirstOrDefault();
                        if (list != null)
                            list.ScrollToEnd();
                        else
                            Device.Print("! " + Name(v) + " does not scroll");
                    });
                    break;
                case "tab":
                    WithView(new[] { "tab", parts.Length > 1 ? parts[1] : "" }, v =>
                    {
                        if (parts.Length < 3 || !int.TryParse(parts[2], out var n))
                            Device.Print("! usage: tab ID N");
                        else if (v is TabLayout tabs)
                            tabs.Select(n);
                        else if (v is SlidingTabLayout sliding)
                            sliding.CurrentTab = n;
                        else if (v is ViewPager pager)
                            pager.CurrentItem = n;
                        else
                            Device.Print("! " + Name(v) + " has no tabs");
                    });
                    break;
                case "menu":
                    Menu(top, parts.Length > 1 ? parts[1] : "");
                    break;
                case "back":
                    {
                        var dialog = Device.Dialogs.Top(top);
                        if (dialog != null)
                        {
                            if (dialog.Cancelable)
                                dialog.Cancel();
                            else
                                Device.Print("! the dialog stays: it cannot be cancelled");
                        }
                        else
                            top.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back));
                        break;
                    }
                case "web":
                    {
                        var web = Tree(Root(top)).OfType<WebView>().FirstOrDefault(Shown);
                        if (web == null)
                            Device.Print("! no web page is shown");
                        else
                            Device.Web.Navigate(web, rest);
                        break;
                    }
                case "js":
                    {
                        var web = Tree(Root(top)).OfType<WebView>().FirstOrDefault(w => Shown(w) && w.JsInterfaces.Count > 0);
                        if (web == null || parts.Length < 2)
                            Device.Print("! no web page with a JS interface is shown");
                        else
                            Device.Web.CallScript(web, parts[1], parts.Skip(2).ToArray());
                        break;
                    }
                case "push":
                    Push(rest);
                    break;
                case "screen":
                    Screen(top);
                    break;
                default:
                    Device.Print("! unknown command: " + parts[0]);
                    break;
            }
        }

        static View Root(Activity top)
        {
            var dialog = Device.Dialogs.Top(top);
            return dialog != null ? (View)dialog.Content : top.Content;
        }

        /// <summary>Finds the N-th view (0-based, in screen order) with the id named by parts[1] on the top screen or dialog and hands it over if a person could reach it.</summary>
        static void WithView(string[] parts, Action<View> action)
        {
            if (parts.Length < 2)
            {
                Device.Print("! usage: " + parts[0] + " ID [N]");
                return;
            }
            int id = Device.Res.Find("Id", parts[1]);
            if (id == -1)
            {
                Device.Print("! no id '" + parts[1] + "' in Resource.Id");
                return;
            }
            int n = parts.Length > 2 && int.TryParse(parts[2], out var k) ? k : 0;
            var matches = Tree(Root(Device.Activities.Top)).Where(v => v.Id == id).ToList();
            if (n >= matches.Count)
            {
                Device.Print("! no view #" + parts[1] + (n > 0 ? " [" + n + "]" : "") + " on the screen (" + matches.Count + " there)");
                return;
            }
            var view = matches[n];
            if (!Shown(view))
                Device.Print("! #" + parts[1] + " is not visible");
            else if (!view.Enabled)
                Device.Print("! #" + parts[1] + " is disabled");
            else
                action(view);
        }

        static bool Shown(View v) => v.Visibility == ViewStates.Visible && Ancestors(v).All(a => a.Visibility == ViewStates.Visible);

        static IEnumerable<View> Ancestors(View v)
        {
            for (var p = v.Parent as View; p != null; p = p.Parent as View)
                yield return p;
        }

        /// <summary>The views on screen, depth first; a pager contributes only its current page.</summary>
        static IEnumerable<View> Tree(View root)
        {
            yield return root;
            if (root is ViewGroup g)
                foreach (var c in g.ShownChildren.ToList())
                    foreach (var v in Tree(c))
                        yield return v;
        }

        static string Name(View v) => v.Id == -1 ? v.GetType().Name : "#" + Device.Res.NameOf(v.Id);

        void Menu(Activity top, string name)
        {
            int id = Device.Res.Find("Id", name);
            if (id == -1)
            {
                Device.Print("! no id '" + name + "' in Resource.Id");
                return;
            }
            if (top.OptionsMenu == null)
                Device.Activities.CreateOptionsMenu(top);
            var item = top.OptionsMenu.FindItem(id);
            if (item == null || !item.IsVisible)
            {
                Device.Print("! no menu item #" + name + " on this screen");
                return;
            }
            if (top.OnOptionsItemSelected(item))
                return;
            foreach (var f in ActivityStack.MenuFragments(top))
                if (f.OnOptionsItemSelected(item))
                    return;
        }

        /// <summary>A tap on a push notification: the receivers get JPush's "notification opened" broadcast with the title, alert and extras of the JSON.</summary>
        static void Push(string json)
        {
            JsonElement doc;
            try
            {
                doc = JsonDocument.Parse(json).RootElement;
            }
            catch (JsonException e)
            {
                Device.Print("! push needs a JSON object: " + e.Message);
                return;
            }
            string Get(string key) => doc.TryGetProperty(key, out var v) ? (v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText()) : null;
            var intent = new Intent("cn.jpush.android.intent.NOTIFICATION_OPENED");
            intent.PutExtra("cn.jpush.android.NOTIFICATION_CONTENT_TITLE", Get("title"));
            intent.PutExtra("cn.jpush.android.ALERT", Get("content") ?? Get("alert"));
            intent.PutExtra("cn.jpush.android.EXTRA", Get("extras") ?? "{}");
            intent.PutExtra("cn.jpush.android.NOTIFICATION_ID", 1);
            Device.SendBroadcast(Device.App, intent);
        }

        static void Screen(Activity top)
        {
            var dialog = Device.Dialogs.Top(top);
            Device.Print("== " + top.GetType().Name + (dialog != null ? " / dialog " + dialog.GetType().Name : ""));
            if (dialog is ProgressDialog progress)
                Device.Print("  \"" + progress.DialogTitle + "\" \"" + progress.DialogMessage + "\"");
            foreach (var child in (dialog != null ? dialog.Content : top.Content).ShownChildren)
                Print(child, 1, null);
            if (dialog == null)
            {
                if (top.OptionsMenu == null)
                    Device.Activities.CreateOptionsMenu(top);
                if (top.OptionsMenu is DeviceMenu menu && menu.Size() > 0)
                    Device.Print("  menu: " + menu.Describe());
            }
        }

        static void Print(View v, int depth, string prefix)
        {
            var text = v.Describe();
            // A plain layout box with no id adds nothing to read: its children stand in its place.
            if (prefix == null && v.Id == -1 && text == null && v.Enabled && v.Visibility == ViewStates.Visible
                && (v.GetType() == typeof(LinearLayout) || v.GetType() == typeof(FrameLayout) || v.GetType() == typeof(RelativeLayout)))
            {
                foreach (var c in ((ViewGroup)v).ShownChildren.ToList())
                    Print(c, depth, null);
                return;
            }
            var line = new string(' ', depth * 2) + prefix + v.GetType().Name;
            if (v.Id != -1)
                line += " #" + Device.Res.NameOf(v.Id);
            if (text != null)
                line += " " + Clip(text);
            if (v.Visibility != ViewStates.Visible)
                line += " (" + v.Visibility.ToString().ToLowerInvariant() + ")";
            if (!v.Enabled)
                line += " [disabled]";
            Device.Print(line);
            if (v.Visibility != ViewStates.Visible || !(v is ViewGroup g))
                return;
            int first = v is RecyclerView list ? list.FirstShown : 0;
            int i = 0;
            foreach (var c in g.ShownChildren.ToList())
                Print(c, depth + 1, v is RecyclerView ? "[" + (first + i++) + "] " : null);
        }

        static string Clip(string s)
        {
            s = s.Replace("\r", "").Replace("\n", "\\n");
            return s.Length > 300 ? s.Substring(0, 300) + "…" : s;
        }
    }
}
