// Stand-in for the Android Support v4 library's Android.Support.V4.App and Android.Support.V4.Content: fragments, their manager and transactions, FragmentActivity, FragmentPagerAdapter, ActivityCompat, ContextCompat.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using AndroidDevice;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        FragmentManager childManager;

        public Fragment() { }

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public Bundle Arguments { get; set; }

        public FragmentManager FragmentManager { get; internal set; }

        public FragmentManager ChildFragmentManager => childManager ?? (childManager = new FragmentManager(Activity, this));

        public bool HasOptionsMenu { get; set; }

        public Android.Views.View View { get; internal set; }

        public string Tag { get; internal set; }

        public bool IsAdded { get; internal set; }

        public bool IsHidden { get; internal set; }

        public LayoutInflater LayoutInflater => new LayoutInflater(Activity);

        public Resources Resources => Activity.Resources;

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual bool OnContextItemSelected(IMenuItem item) => false;
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager manager;

        public FragmentActivity() { }

        public FragmentManager SupportFragmentManager => manager ?? (manager = new FragmentManager(this, null));

        internal FragmentManager ManagerIfAny => manager;
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly List<Fragment> fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            this.activity = activity;
            ParentFragment = parent;
        }

        internal Fragment ParentFragment { get; }

        public IList<Fragment> Fragments => fragments.ToList();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) => fragments.FirstOrDefault(f => f.Tag == tag);

        ViewGroup Container(int containerViewId)
        {
            var root = ParentFragment != null ? ParentFragment.View : activity.Content;
            return root?.FindViewById(containerViewId) as ViewGroup
                ?? throw new InvalidOperationException("no container view '" + Device.Res.NameOf(containerViewId) + "' for fragment");
        }

        internal void Add(Fragment f, int containerViewId, string tag) => Add(f, containerViewId == 0 ? null : Container(containerViewId), tag);

        /// <summary>Attaches the fragment and runs it up to resumed: attach, create, create view (placed in the container), view created, start, resume.</summary>
        internal void Add(Fragment f, ViewGroup container, string tag)
        {
            var host = ParentFragment?.Activity ?? activity;
            f.Activity = host;
            f.FragmentManager = this;
            f.Tag = tag;
            f.IsAdded = true;
            fragments.Add(f);
            f.OnAttach(host);
            f.OnCreate(null);
            var view = f.OnCreateView(new LayoutInflater(host), container, null);
            f.View = view;
            if (view != null)
            {
                container?.AddView(view);
                f.OnViewCreated(view, null);
            }
            f.OnStart();
            f.OnResume();
            if (f.HasOptionsMenu)
                Device.Activities.CreateOptionsMenu(host);
        }

        /// <summary>
        /// Only takes the view out of its parent and keeps it, with no lifecycle callbacks, so
        /// Attach puts the same view back later; Android's detach destroys the fragment's view
        /// hierarchy, and the fragment builds a new one when it is attached again.
        /// </summary>
        internal void Detach(Fragment f)
        {
            if (f.View?.Parent is ViewGroup parent)
                parent.RemoveView(f.View);
        }

        internal void Attach(Fragment f, ViewGroup container)
        {
            if (f.View != null && f.View.Parent == null)
                container.AddView(f.View);
        }

        internal void SetHidden(Fragment f, bool hidden)
        {
            if (f.IsHidden == hidden)
                return;
            f.IsHidden = hidden;
            if (f.View != null)
                f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            f.OnHiddenChanged(hidden);
            if (f.HasOptionsMenu && f.Activity != null)
                Device.Activities.CreateOptionsMenu(f.Activity);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> ops = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            ops.Add(() => manager.Add(fragment, containerViewId, tag));
            return this;
        }

        public FragmentTransaction Hide(Fragment fragment)
        {
            ops.Add(() => manager.SetHidden(fragment, true));
            return this;
        }

        public FragmentTransaction Show(Fragment fragment)
        {
            ops.Add(() => manager.SetHidden(fragment, false));
            return this;
        }

        /// <summary>Runs the transaction on the main loop after the current message, as on a phone.</summary>
        public int Commit()
        {
            Device.Post(CommitNow);
            // Always 0; Android's commit returns a negative number when the transaction was not
            // added to the back stack, and this transaction has no way to add itself to one.
            return 0;
        }

        void CommitNow()
        {
            foreach (var op in ops)
                op();
            ops.Clear();
        }
    }

    public abstract class FragmentPagerAdapter : PagerAdapter
    {
        readonly FragmentManager manager;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            manager = fm;
        }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var name = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var fragment = manager.FindFragmentByTag(name);
            if (fragment != null)
                manager.Attach(fragment, container);
            else
            {
                fragment = GetItem(position);
                manager.Add(fragment, container, name);
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => manager.Detach((Fragment)@object);

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public class ActivityCompat : Java.Lang.Object
    {
        public static void FinishAfterTransition(Android.App.Activity activity) => activity.Finish();

        // Every permission is granted on the device.
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) =>
            Device.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));

        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;
    }
}

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        /// <summary>
        /// Always reports granted, whatever the permission; Android returns denied for a permission
        /// the app does not hold.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;

        public static Android.Graphics.Color GetColor(Context context, int id) => context.Resources.GetColor(id);
    }
}
