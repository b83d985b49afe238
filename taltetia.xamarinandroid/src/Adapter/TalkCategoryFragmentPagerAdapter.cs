/*
 * Supplies the short-post category pages; the page count is the title count, and each position is
 * both the index of its tab label and the value passed to MonmentCategoryFragment.GetFragment.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Fragments;

namespace taltetia.xamarinandroid.Adapter
{
    /// <summary>
    /// Short-post category tabs of the 闪存 tab, one MonmentCategoryFragment per position.
    /// </summary>
    public class TalkCategoryFragmentPagerAdapter : FragmentPagerAdapter
    {
        private string[] tabTitleArray;

        public override int Count => tabTitleArray.Length;

        public TalkCategoryFragmentPagerAdapter(FragmentManager fm, string[] tabTitles) : base(fm)
        {
            tabTitleArray = tabTitles;
        }

        public override Fragment GetItem(int position)
        {
            // No created page is kept here, so unlike the news, question and ranking adapters this
            // one cannot refresh a single page.
            return MonmentCategoryFragment.GetFragment(position);
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(tabTitleArray[position]);
        }
    }
}
