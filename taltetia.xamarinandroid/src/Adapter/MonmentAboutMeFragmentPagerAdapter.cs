using System.Collections.Generic;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Fragments;

namespace taltetia.xamarinandroid.Adapter
{
    /// <summary>
    /// Tabs of the "about me" short-post screen: replies, mentions and my own posts.
    /// </summary>
    public class MonmentAboutMeFragmentPagerAdapter : FragmentPagerAdapter
    {
        private string[] tabTitleArray;

        public override int Count => tabTitleArray.Length;

        public MonmentAboutMeFragmentPagerAdapter(FragmentManager fm, string[] tabTitles) : base(fm)
        {
            tabTitleArray = tabTitles;
        }

        public override Fragment GetItem(int position)
        {
            switch (position)
            {
                case 0:
                case 1:
                    // 0 = replies to me, 1 = mentions of me.
                    return MonmentReplyMeFragment.GetFragment(position);
                default:
                    // Position 3 of the short-post lists is the user's own posts.
                    return MonmentCategoryFragment.GetFragment(3);
            }
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(tabTitleArray[position]);
        }
    }
}
