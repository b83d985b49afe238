/*
 * Supplies a user's blog pages: position 0 is a UserAllBlogFragment and every other position a
 * UserBlogCategoryFragment, with the title array giving each tab label and the page count.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Fragments;

namespace taltetia.xamarinandroid.Adapter
{
    /// <summary>
    /// A user's blog: all posts, then the post categories.
    /// </summary>
    public class UserBlogCategoryFragmentPagerAdapter : FragmentPagerAdapter
    {
        private string[] tabTitleArray;

        public override int Count => tabTitleArray.Length;

        public UserBlogCategoryFragmentPagerAdapter(FragmentManager fm, string[] tabTitles) : base(fm)
        {
            tabTitleArray = tabTitles;
        }

        public override Fragment GetItem(int position)
        {
            if (position == 0)
            {
                // The all-posts page is always given 0, so category pages receive their pager
                // position unchanged, starting at 1; for example, the third tab passes 2.
                return UserAllBlogFragment.GetFragment(0);
            }
            return UserBlogCategoryFragment.GetFragment(position);
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(tabTitleArray[position]);
        }
    }
}
