/*
 * Builds the search result tabs: position 4 holds a followed-user fragment, and every other
 * position holds a content search fragment for that tab index. Each fragment handed to the pager
 * is recorded in fragmentList, and Search then reaches each recorded fragment: content fragments
 * receive the keywords, and the user fragment is only refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using taltetia.xamarinandroid.Fragments;

namespace taltetia.xamarinandroid.Adapter
{
    public class SearchAllContentFragmentPagerAdapter : Android.Support.V4.App.FragmentPagerAdapter
    {
        private Android.Support.V4.App.FragmentManager fragmentManager;
        private List<Android.Support.V4.App.Fragment> fragmentList;
        private string[] tabTitleArray;

        /// <summary>
        /// The tab count comes from the titles array, so the array must have at least five entries
        /// for the user tab at position 4 to appear.
        /// </summary>
        public override int Count => tabTitleArray.Length;

        public SearchAllContentFragmentPagerAdapter(Android.Support.V4.App.FragmentManager fm, string[] tabTitles) : base(fm)
        {
            this.fragmentManager = fm;            
            this.fragmentList = new List<Android.Support.V4.App.Fragment>();
            this.tabTitleArray = tabTitles;
        }

        public string GetPageTitle(int position)
        {
            return tabTitleArray[position];
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            if (position == 4)
            {
                var fragment = FolloerFocusUserFragment.GetFragment(0);
                // The Contains check keeps a fragment from being recorded twice when GetFragment
                // returns an instance that is already listed.
                if (!fragmentList.Contains(fragment))
                {
                    fragmentList.Add(fragment);
                }
                return fragment;
            }
            else
            {
                var fragment = SearchAllContentFragment.GetFragment(position);
                if (!fragmentList.Contains(fragment))
                {
                    fragmentList.Add(fragment);
                }
                return fragment;
            }
        }

        /// <summary>
        /// Only fragments the pager has already requested through GetItem get the keywords, and
        /// pages it has not built yet are skipped.
        /// </summary>
        public void Search(string keywords)
        {
            fragmentList.ForEach(item => {
                if (item != null)
                {
                    var child = item as SearchAllContentFragment;
                    if (child != null)
                    {
                        child.Search(keywords);
                    }
                    else
                    {
                        (item as FolloerFocusUserFragment).OnRefresh();
                    }
                }
                });
        }

        /// <summary>
        /// The pager and tab strip read titles through this override, while GetPageTitle returns
        /// the same text as a plain string.
        /// </summary>
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(tabTitleArray[position]);
        }
    }
}
