using System.Collections.Generic;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Fragments;

namespace taltetia.xamarinandroid.Adapter
{
    /// <summary>
    /// News category tabs (newest, hot, recommended), one NewsFragment per position.
    /// </summary>
    public class NewsCategoryFragmentPagerAdapter : FragmentPagerAdapter
    {
        private string[] tabTitleArray;
        private Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment>();

        public override int Count => tabTitleArray.Length;

        public NewsCategoryFragmentPagerAdapter(FragmentManager fm, string[] tabTitles) : base(fm)
        {
            tabTitleArray = tabTitles;
        }

        public override Fragment GetItem(int position)
        {
            var fragment = NewsFragment.GetFragment(position);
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
                (fragment as NewsFragment).OnRefresh();
            }
        }
    }
}
