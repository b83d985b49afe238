using System.Collections.Generic;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Fragments;

namespace taltetia.xamarinandroid.Adapter
{
    /// <summary>
    /// Question category tabs (unsolved, high reward, solved), or the user's own questions.
    /// </summary>
    public class QuestionCategoryFragmentPagerAdapter : FragmentPagerAdapter
    {
        private string[] tabTitleArray;
        private Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment>();
        private bool isMyQuestion;

        public override int Count => tabTitleArray.Length;

        public QuestionCategoryFragmentPagerAdapter(FragmentManager fm, string[] tabTitles, bool isMyQuestion) : base(fm)
        {
            tabTitleArray = tabTitles;
            this.isMyQuestion = isMyQuestion;
        }

        public override Fragment GetItem(int position)
        {
            // The user's own questions are category 3, otherwise the position is the category.
            var fragment = QuestionFragment.GetFragment(isMyQuestion ? 3 : position);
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
                (fragment as QuestionFragment).OnRefresh();
            }
        }
    }
}
