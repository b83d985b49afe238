/*
 * Supplies a view pager with one page per tab title. Count and both title methods read the title
 * array, and GetItem builds a new fragment on each request. Position 0 gets a user detail fragment
 * and every other position gets a moment fragment. The latest instance of each is kept in a field,
 * and the two refresh methods forward data through those fields. They therefore reach a page only
 * after the pager has requested it, and do nothing before that.
 */
using Android.Support.V4.App;
using taltetia.xamarinandroid.Contracts;
using taltetia.xamarinandroid.Fragments;
using pelvodex.spiders.Model;
using Java.Lang;
using System.Collections.Generic;

namespace taltetia.xamarinandroid.Adapter
{
    public class UserBloggerHomeFragmentPagerAdapter : FragmentPagerAdapter
    {

        private FragmentManager fragmentManager;
        private string[] tabTitleArray;
        private BloggerHomeUserDetailFragment userDetailFragment;
        private BloggerHomeUserMonmentFragment userMonmentFragment;

        /// <summary>
        /// 获取Fragment的数量
        /// </summary>
        public override int Count => tabTitleArray.Length;

        public UserBloggerHomeFragmentPagerAdapter(FragmentManager fm, string[] tabTitles) : base(fm)
        {
            fragmentManager = fm;
            tabTitleArray = tabTitles;
        }

        public string GetPageTitle(int position)
        {
            return tabTitleArray[position];
        }

        /// <summary>
        /// 根据页面位置获取对应的Fragment
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override Fragment GetItem(int position)
        {
            // Any position other than 0 yields a moment fragment. With three titles, positions 1
            // and 2 would both get one, and the field would keep whichever was built last.
            if (position == 0)
            {
                userDetailFragment = BloggerHomeUserDetailFragment.GetFragment();
                return userDetailFragment;
            }
            else
            {
                userMonmentFragment = BloggerHomeUserMonmentFragment.GetFragment();
                return userMonmentFragment;
            }
               
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshUserDetailData(List<KeyValueModel> list)
        {
            // Data passed before the detail page exists is dropped, not queued.
            if (userDetailFragment != null)
            {
                userDetailFragment.RefreshData(list);
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshUserMonmentData()
        {
            if (userMonmentFragment != null)
            {
                userMonmentFragment.Refresh();
            }
        }

        /// <summary>
        /// The pager reads titles as a Java ICharSequence, so the .NET string is wrapped in a Java
        /// string.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(tabTitleArray[position]);
        }

       
    }
}
