/*
 * Hosts the moments screen: a ViewPager of category pages with a sliding tab strip above it, plus
 * a button that opens posts about the current user. Tab titles come from
 * LocalSettting.MonmentCategoryDict. The pages are served by TalkCategoryFragmentPagerAdapter
 * through the child fragment manager, so activity results reaching this fragment are passed on to
 * those children.
 */
using System.Collections.Generic;

using Android.OS;
using Com.Flyco.Tablayout;
using Android.Support.V4.View;
using Android.Runtime;
using Android.Views;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using taltetia.xamarinandroid.Adapter;
using Android.Widget;
using Android.Content;
using System.Linq;

namespace taltetia.xamarinandroid.Fragments
{
    public class MonmentFragment : BaseFragment,
                                      TabLayout.IOnTabSelectedListener,
                                      View.IOnClickListener
    {
        private ViewPager vpIndex;
        private SlidingTabLayout slidingTabLayout;
        private TalkCategoryFragmentPagerAdapter adapter;

        private ImageButton ibReplyMe;
        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_index_content_talk;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            ((AppCompatActivity)Activity).SetSupportActionBar(null);

        }
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // A result without an Intent returns here, so neither the base class nor any child
            // page sees it.
            if (data == null)
            {
                return;
            }
            base.OnActivityResult(requestCode, resultCode, data);
            IList<Android.Support.V4.App.Fragment> fragments = ChildFragmentManager.Fragments;
            if (fragments != null && fragments.Count > 0)
            {
                // Every child fragment receives the same request code, result code and data,
                // whichever fragment started the request.
                foreach (Android.Support.V4.App.Fragment fragment in fragments)
                {
                    fragment.OnActivityResult(requestCode, resultCode, data);
                }
            }
        }



        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnContextItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            return base.OnContextItemSelected(item);
        }

        protected override void InitView()
        {
            HasOptionsMenu = true;
            this.vpIndex = this.rootView.FindViewById<ViewPager>(Resource.Id.vpIndex);
            ibReplyMe = FindViewById<ImageButton>(Resource.Id.ibReplyMe);
            ibReplyMe.SetOnClickListener(this);
            this.slidingTabLayout = rootView.FindViewById<SlidingTabLayout>(Resource.Id.slidingTabLayout);
            // Entries are sorted ascending by key before their values are taken, so tab order
            // follows key order. For example, keys 2, 0, 1 give titles in the order of 0, 1, 2.
            var titleArray = LocalSettting.MonmentCategoryDict.OrderBy(s => s.Key).Select(s => s.Value).ToArray();
            // The child fragment manager scopes the page fragments to this fragment, which is what
            // lets OnActivityResult find them in ChildFragmentManager.Fragments.
            adapter = new TalkCategoryFragmentPagerAdapter(ChildFragmentManager, titleArray);
            this.vpIndex.Adapter = adapter;
            slidingTabLayout.SetViewPager(vpIndex);
        }
        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            // Moves the pager to the page matching the selected tab's position.
            this.vpIndex.CurrentItem = tab.Position;
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.ibReplyMe:
                    {
                        // Without a login, the dialog is shown and the route below is skipped.
                        if (IsLogin == false)
                        {
                            this.loginDialog.Show();
                            return;
                        }
                        ActivityRoute.GotoMonmentAboutMeActivity(Activity);
                    }
                    break;
            }


        }
    }
}
