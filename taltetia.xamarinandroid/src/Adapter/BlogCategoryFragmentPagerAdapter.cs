/*
 * Supplies the blog view pager with one fragment per category model, choosing a ranking fragment
 * or a generic category fragment by the category's name. Fragments are looked up by each model's
 * Position property, while titles index the list directly, so the two agree only when every
 * model's Position equals its list index. Stable ids and the POSITION_NONE answer let the pager
 * rebuild its pages when the category list changes.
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
using pelvodex.spiders.Model.Request;

namespace taltetia.xamarinandroid.Adapter
{
    public class BlogCategoryFragmentPagerAdapter : Android.Support.V4.App.FragmentPagerAdapter
    {
        private Android.Support.V4.App.FragmentManager fragmentManager;
        private List<BlogCategoryFragment> fragmentList;
        private List<BlogCategoryModel> list;

        public override int Count { get => list.Count(); }

        public BlogCategoryFragmentPagerAdapter(Android.Support.V4.App.FragmentManager fm, List<BlogCategoryModel> list) : base(fm)
        {
            this.fragmentManager = fm;
            this.fragmentList = new List<BlogCategoryFragment>();
            this.list = list;
        }

        public string GetPageTitle(int position)
        {
            return list[position].CategoryName;
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // If no model has this Position, model is null and the switch throws a
            // NullReferenceException.
            var model = this.list.FirstOrDefault(f => f.Position == position);
            switch (model.CategoryName)
            {
                // Only these two names get a ranking fragment built from the whole model; every
                // other category gets a generic fragment keyed by position alone.
                case "阅读榜":
                case "推荐榜":
                    return TopBlogFragment.GetFragment(model);
                default:
                    return BlogCategoryFragment.GetFragment(position);
            }
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(list[position].CategoryName);
        }

        public override long GetItemId(int position)
        {
            // The two ranking categories share CategoryId 0, so the type is part of the id.
            var model = list.FirstOrDefault(s => s.Position == position);
            // FragmentPagerAdapter tags cached fragments by this id, so a category keeps its
            // fragment even when its position moves.
            return (model.CategoryType + "/" + model.CategoryId).GetHashCode();
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            // Every page counts as changed after NotifyDataSetChanged, so the pager rebuilds all
            // visible pages, not just the moved ones.
            return POSITION_NONE;
        }

    }
}
