/*
 * Base class for AppCompat activities. Each subclass supplies a layout id and a toolbar title.
 * OnCreate loads that layout and, if it contains a back button with id ib_back, makes that button
 * finish the activity with its exit transition.
 */
using Android.App;
using System;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Widgets;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "BaseNormalActivity")]
    public abstract class BaseAppCompatActivity : AppCompatActivity
    {
        private Android.Support.V7.Widget.Toolbar toolbar;
        protected ImageButton ibBack { get; set; }

        protected abstract int LayoutResourceId { get; }
        protected abstract string ToolbarTitle { get; }
        protected void SetToolbarTitle(string title)
        {
            // Writes through SupportActionBar, so a support action bar must already be set on this
            // activity.
            SupportActionBar.Title = title;
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(LayoutResourceId);
                ibBack = FindViewById<ImageButton>(Resource.Id.ib_back);
                // Layouts without a back button are allowed, and no handler is wired for them.
                if (ibBack != null)
                {
                    ibBack.Click += (s, e) =>
                    {
                        ActivityCompat.FinishAfterTransition(this);
                    };
                }
            }
            catch (Exception)
            {
            }


        }

        public virtual bool OnMenuItemClick(IMenuItem item)
        {
            // Every menu click is reported as handled. Subclasses override this to react to a
            // specific item.
            return true;
        }

    }

}
