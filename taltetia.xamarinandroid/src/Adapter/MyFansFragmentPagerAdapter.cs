using System.Collections.Generic;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Fragments;

namespace taltetia.xamarinandroid.Adapter
{
    /// <summary>
    /// Follows and fans tabs, one FolloerFocusUserFragment per position.
    /// </summary>
    public class MyFansFragmentPagerAdapter : FragmentPagerAdapter
    {
        private string[] tabTitleArray;
        private Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment>();

        public override int Count => tabTitleArray.Length;

        public MyFansFragmentPagerAdapter(FragmentManager fm, string[] tabTitles) : base(fm)
        {
            tabTitleArray = tabTitles;
        }

        public override Fragment GetItem(int position)
        {
            // 0 = the users followed, 1 = the followers.
            var fragment = FolloerFocusUserFragment.GetFragment(position);
            fragments[position] = fragment;
            return fragment;
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(tabTitleArray[position]);
        }

        /// <summary>
        /// Reloads the page at this position; a page not created yet loads by itself when it is.
        /// </summary>
        public void OnRefresh(int position)
        {
            Fragment fragment;
            if (fragments.TryGetValue(position, out fragment))
            {
                (fragment as FolloerFocusUserFragment).OnRefresh();
            }
        }
    }
}
