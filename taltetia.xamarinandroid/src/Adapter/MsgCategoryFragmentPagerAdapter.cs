/*
 * Gives a view pager its message pages: the number of titles passed in sets the page count, and
 * each position picks both a MsgFragment and its tab title.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Fragments;

namespace taltetia.xamarinandroid.Adapter
{
    /// <summary>
    /// Message tabs: official messages, inbox and unread, one MsgFragment per position.
    /// </summary>
    public class MsgCategoryFragmentPagerAdapter : FragmentPagerAdapter
    {
        private string[] tabTitleArray;

        public override int Count => tabTitleArray.Length;

        public MsgCategoryFragmentPagerAdapter(FragmentManager fm, string[] tabTitles) : base(fm)
        {
            tabTitleArray = tabTitles;
        }

        public override Fragment GetItem(int position)
        {
            // FragmentPagerAdapter calls this only when it holds no fragment yet for the position;
            // later visits reuse the one it keeps.
            return MsgFragment.GetFragment(position);
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(tabTitleArray[position]);
        }
    }
}
