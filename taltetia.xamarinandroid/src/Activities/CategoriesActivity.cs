/*
 * Lets the user choose which blog categories appear on the home screen and in what order, keeping
 * two grids in step with a list loaded from BlogCategorySharedPreferences. The lower grid's
 * adapter callback moves a card to the top grid through AddIndexCategory, and the top grid's
 * callback sends it back through DelIndexCategory; each move saves the full list at once. The edit
 * label turns edit state on or off for every selected card, and ItemTouchCallBack checks that
 * state before it allows dragging; leaving edit mode renumbers the order and saves it. On leaving
 * the screen, CheckModifyData compares the current selection with a snapshot taken in OnCreate and
 * returns the result to the caller under "isModify".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Shared;
using Java.Util;
using static Android.Support.V7.Widget.RecyclerView;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "CategoriesActivity")]
    public class CategoriesActivity : BaseHasToolbarActivity, Android.Views.View.IOnClickListener
    {
        RecyclerView selectedRecyclerView;
        RecyclerView recyclerViewAllCategory;
        CategoryAdapter selectedCategoryAdapter;
        CategoryAdapter unSelectedCategoryAdapter;
        /// <summary>
        /// The home-screen categories in display order; ItemTouchCallBack holds this same list and
        /// reorders it in place during drags.
        /// </summary>
        private List<pelvodex.spiders.Model.Request.BlogCategoryModel> selectedCategories;
        /// <summary>
        /// Categories not on the home screen, bound to the lower grid; cards removed from the top
        /// grid are inserted at its front.
        /// </summary>
        private List<pelvodex.spiders.Model.Request.BlogCategoryModel> unSelectedCategories;
        /// <summary>
        /// Full list read from and written back to BlogCategorySharedPreferences; every save in
        /// this class writes this list.
        /// </summary>
        private List<pelvodex.spiders.Model.Request.BlogCategoryModel> allCategories;
        /// <summary>
        /// Deep copy of the selection as it was on entry, read only by CheckModifyData, so later
        /// changes to the live models don't alter it.
        /// </summary>
        private List<pelvodex.spiders.Model.Request.BlogCategoryModel> originSelectedCategories;
        private TextView tvEdit;

        protected override int LayoutResourceId => Resource.Layout.activity_categories;

        protected override bool IsOverrideNavigationClick => true;

        protected override string ToolbarTitle => "所有分类";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            selectedRecyclerView = FindViewById<RecyclerView>(Resource.Id.rv_selected);
            recyclerViewAllCategory = FindViewById<RecyclerView>(Resource.Id.rv_allcategory);

            // The top grid's callback removes a card from the home screen, and the lower grid's
            // callback below adds one.
            selectedCategoryAdapter = new CategoryAdapter(this, categoryModel =>
            {
                DelIndexCategory(categoryModel);
            });
            unSelectedCategoryAdapter = new CategoryAdapter(this, categoryModel =>
            {
                AddIndexCategory(categoryModel);
            });
            var selectedGridLayoutManager = new GridLayoutManager(this, 2);
            // The top grid gets three columns, while the lower grid gets two.
            var selectedLayoutManager = new GridLayoutManager(this, 3);
            selectedRecyclerView.SetLayoutManager(selectedLayoutManager);
            recyclerViewAllCategory.SetLayoutManager(new GridLayoutManager(this, 2));
            allCategories = BlogCategorySharedPreferences.GetBlogCategory(this);
            selectedRecyclerView.SetAdapter(selectedCategoryAdapter);
            // Selected cards are sorted by their stored Position, while the lower grid keeps the
            // stored list order.
            selectedCategories = allCategories.Where(s => s.IsShowIndex).OrderBy(s => s.Position).ToList();
            // The snapshot is taken before IsEditState is cleared and before any edit, so
            // CheckModifyData compares against the state on entry.
            originSelectedCategories = DeepCopy(selectedCategories);
            selectedCategories.ForEach(f => f.IsEditState = false);
            selectedCategoryAdapter.SetNewData(selectedCategories);
            selectedCategoryAdapter.NotifyDataSetChanged();
            recyclerViewAllCategory.SetAdapter(unSelectedCategoryAdapter);
            unSelectedCategories = allCategories.Where(s => !s.IsShowIndex).ToList();
            if (unSelectedCategories == null)
            {
                unSelectedCategories = LocalSettting.BlogCategoryList.Where(s => !s.IsShowIndex).ToList();
                BlogCategorySharedPreferences.SaveBlogCategory(this, unSelectedCategories);
            }
            unSelectedCategoryAdapter.SetNewData(unSelectedCategories);
            unSelectedCategoryAdapter.NotifyDataSetChanged();
            // The drag helper gets the same selectedCategories list, so its swaps change the order
            // that OnClick later saves and CheckModifyData inspects.
            ItemTouchHelper itemHelper = new ItemTouchHelper(new ItemTouchCallBack(this, selectedCategoryAdapter, selectedCategories, selectedLayoutManager));
            itemHelper.AttachToRecyclerView(selectedRecyclerView);
            tvEdit = FindViewById<TextView>(Resource.Id.tv_edit);
            tvEdit.SetOnClickListener(this);

            // The toolbar's navigation button hands back the same isModify flag as the back key in
            // OnKeyDown.
            toolbar.NavigationClick += (s, e) =>
            {
                Intent intent = new Intent();
                intent.PutExtra("isModify", CheckModifyData());
                SetResult(Result.Ok, intent);
                Finish();
            };

        }

        /// <summary>
        /// 添加分类到首页
        /// </summary>
        private void AddIndexCategory(pelvodex.spiders.Model.Request.BlogCategoryModel categoryModel)
        {
            // While the label shows the edit-mode text, the new card joins edit mode too;
            // otherwise one card outside edit mode would make ItemTouchCallBack block dragging for
            // the whole grid.
            if (tvEdit.Text == "完成")
            {
                categoryModel.IsEditState = true;
            }
            categoryModel.IsShowIndex = true;
            // Position is the index the card takes at the end: with three cards selected it gets 3
            // and becomes the fourth.
            categoryModel.Position = selectedCategories.Count;
            selectedCategoryAdapter.NotifyItemInserted(selectedCategories.Count);
            selectedCategories.Add(categoryModel);
            // Finds the last lower-grid index whose name matches, staying 0 if none does, so the
            // removal animation targets that slot.
            int selectedModelIndex = 0;
            unSelectedCategories.ForEach(item =>
            {
                if (item.CategoryName == categoryModel.CategoryName)
                {
                    selectedModelIndex = unSelectedCategories.IndexOf(item);
                }
            });
            unSelectedCategories.Remove(categoryModel);
            unSelectedCategoryAdapter.NotifyItemRemoved(selectedModelIndex);
            // Marks the full-list entry of the same name as shown and copies its Position, so the
            // saved list reflects the move.
            allCategories.ForEach(item =>
            {
                if (item.CategoryName == categoryModel.CategoryName)
                {
                    item.IsShowIndex = true;
                    item.Position = categoryModel.Position;
                }
            });
            // Adding saves to preferences at once, as removing does.
            BlogCategorySharedPreferences.SaveBlogCategory(this, allCategories);
        }

        /// <summary>
        /// 从首页删除
        /// </summary>
        private void DelIndexCategory(pelvodex.spiders.Model.Request.BlogCategoryModel categoryModel)
        {
            // Does nothing when the card already sits in the lower grid.
            if (unSelectedCategories.Contains(categoryModel)) return;
            // Same name search as in AddIndexCategory, done before removal so the index still
            // points at the card.
            int selectedCategoryIndex = 0;
            selectedCategories.ForEach(item =>
            {
                if (item.CategoryName == categoryModel.CategoryName)
                {
                    selectedCategoryIndex = selectedCategories.IndexOf(item);
                }
            });
            selectedCategories.Remove(categoryModel);
            selectedCategoryAdapter.NotifyItemRemoved(selectedCategoryIndex);
            categoryModel.IsShowIndex = false;
            categoryModel.IsEditState = false;
            // Removed cards go to the front of the lower grid, and the whole grid is redrawn
            // because every index after the front shifts.
            unSelectedCategories.Insert(0, categoryModel);

            unSelectedCategoryAdapter.NotifyDataSetChanged();
            // Saves at once, like AddIndexCategory, without waiting for edit mode to end.
            BlogCategorySharedPreferences.SaveBlogCategory(this, allCategories);
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.tv_edit:
                    // The label text serves as the mode flag: its edit text means not editing, and
                    // any other text means editing.
                    if (tvEdit.Text == "编辑")
                    {
                        selectedCategories.ForEach(f => f.IsEditState = true);
                        selectedCategoryAdapter.NotifyDataSetChanged();
                        tvEdit.Text = "完成";
                    }
                    else
                    {
                        selectedCategories.ForEach(f => f.IsEditState = false);
                        selectedCategoryAdapter.NotifyDataSetChanged();
                        tvEdit.Text = "编辑";
                        // Leaving edit mode rebuilds the full list: every entry with a non-empty
                        // name is dropped, the selected cards are appended in display order with
                        // Position set to their index, and then the unselected cards follow.
                        // Example: selected [C, A] gives C Position 0 and A Position 1.
                        allCategories.RemoveAll(s => !string.IsNullOrEmpty( s.CategoryName));
                        selectedCategories.ForEach(item => {
                            item.Position = selectedCategories.IndexOf(item);
                            allCategories.Add(item);
                        });

                        unSelectedCategories.ForEach(item => {
                            allCategories.Add(item);
                        });
                        BlogCategorySharedPreferences.SaveBlogCategory(this, allCategories);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Numbers the items 0, 1, 2 and so on in list order.
        /// </summary>
        private void SortDataPosition(List<pelvodex.spiders.Model.Request.BlogCategoryModel> data)
        {
            int curIndex = 0;
            data.ForEach(item =>
            {
                item.Position = curIndex;
                curIndex++;
            });
        }

        /// <summary>
        /// On a back key press, hands the isModify flag back to the caller and finishes after any
        /// shared-element transition, then still passes the key to the base handler.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {

            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                Intent intent = new Intent();
                intent.PutExtra("isModify", CheckModifyData());
                SetResult(Result.Ok, intent);
                ActivityCompat.FinishAfterTransition(this);
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Reports a change when the counts differ, or when any pair at the same index differs in
        /// Position or name. Example: entry [A, B] now shown as [B, A] differs by name at index 0,
        /// so it returns true; a drag changes order without touching Position, and the name check
        /// catches it.
        /// </summary>
        private bool CheckModifyData()
        {
            bool isModify = false;
            if (originSelectedCategories.Count != selectedCategories.Count)
            {
                isModify = true;

            }
            else
            {
                int index = 0;
                foreach (var item in originSelectedCategories)
                {
                    var curData = selectedCategories[index];
                    if (item.Position != curData.Position || item.CategoryName != curData.CategoryName)
                    {
                        isModify = true;
                        break;
                    }
                    index++;
                }
            }
            return isModify;
        }

        /// <summary>
        /// Copies a list by writing it to XML in memory and reading it back; the as-cast gives null
        /// if the result isn't a List&lt;T&gt;.
        /// </summary>
        private static List<T> Clone<T>(object list)
        {
            using (Stream objectStream = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(list.GetType());
                serializer.Serialize(objectStream, list);
                objectStream.Seek(0, SeekOrigin.Begin);
                return serializer.Deserialize(objectStream) as List<T>;
            }
        }

        /// <summary>
        /// Same XML round trip as Clone, typed by T; XmlSerializer needs T to be serializable, and
        /// the result shares no objects with obj.
        /// </summary>
        private static T DeepCopy<T>(T obj)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                xmlSerializer.Serialize(memoryStream, obj);
                memoryStream.Seek(0, SeekOrigin.Begin);
                T result = (T)xmlSerializer.Deserialize(memoryStream);//形成了全新的对象，和原来的对象完全无关
                memoryStream.Close();
                return result;
            }
        }
    }

    /// <summary>
    /// Drag rules for the top grid: cards move only in edit mode, the first card stays fixed, and
    /// swiping is never enabled.
    /// </summary>
    public class ItemTouchCallBack : ItemTouchHelper.Callback
    {
        Android.Content.Context context;
        CategoryAdapter adapter;
        List<pelvodex.spiders.Model.Request.BlogCategoryModel> data;
        LayoutManager manager;

        public ItemTouchCallBack(Android.Content.Context context, CategoryAdapter adapter, List<pelvodex.spiders.Model.Request.BlogCategoryModel> data, LayoutManager manager)
        {
            this.context = context;
            this.adapter = adapter;
            this.data = data;
            this.manager = manager;
        }

        public override int GetMovementFlags(RecyclerView recyclerView, ViewHolder viewHolder)
        {
            int drag = 0;
            int swipe = 0;

            // If any card is out of edit mode, no card can be dragged; an empty list passes this
            // check.
            if (data.Any(s => s.IsEditState == false))
            {
                return ItemTouchHelper.Callback.MakeMovementFlags(drag, swipe);
            }

            // The top grid is set up with a GridLayoutManager, so it takes this branch.
            if (recyclerView.GetLayoutManager() is GridLayoutManager)
            {
                drag = ItemTouchHelper.Up | ItemTouchHelper.Down | ItemTouchHelper.Left | ItemTouchHelper.Right;//如果是GridView则支持上下左右的拖动
                swipe = 0;
            }
            else
            {
                drag = ItemTouchHelper.Up | ItemTouchHelper.Down;//如果是ListView则只支持上下的拖动
                swipe = 0;
            }

            return ItemTouchHelper.Callback.MakeMovementFlags(drag, swipe);
        }

        public override bool OnMove(RecyclerView recyclerView, ViewHolder viewHolder, ViewHolder target)
        {
            if (data.Any(s => s.IsEditState == false))
            {
                return false;
            }
            int fromPosition = viewHolder.AdapterPosition;
            int toPosition = target.AdapterPosition;
            // Position 0 is locked: the first card can't be moved, and nothing can be dropped onto
            // it.
            if (fromPosition == 0 || toPosition == 0) return false;
            // Swaps step by step so the cards in between shift by one. Example: moving from 1 to 3
            // swaps 1 with 2, then 2 with 3, leaving the moved card at 3 and the former cards 2
            // and 3 at 1 and 2.
            if (fromPosition < toPosition)
            {
                for (int i = fromPosition; i < toPosition; i++)
                {
                    Swap(data, i, i + 1);
                }
            }
            else
            {
                for (int i = fromPosition; i > toPosition; i--)
                {
                    Swap(data, i, i - 1);
                }
            }

            // Only the adapter is told of the move; Position values stay as they were until edit
            // mode ends in OnClick.
            adapter.NotifyItemMoved(fromPosition, toPosition);

            return true;
        }

        /// <summary>
        /// Swaps in place and returns the same list.
        /// </summary>
        private static List<pelvodex.spiders.Model.Request.BlogCategoryModel> Swap(List<pelvodex.spiders.Model.Request.BlogCategoryModel> list, int index1, int index2)
        {
            var tmp = list[index1];
            list[index1] = list[index2];
            list[index2] = tmp;
            return list;
        }

        /// <summary>
        /// Left empty because GetMovementFlags always passes a swipe flag of 0.
        /// </summary>
        public override void OnSwiped(ViewHolder viewHolder, int direction)
        {
        }

        public override void OnSelectedChanged(ViewHolder viewHolder, int actionState)
        {
            base.OnSelectedChanged(viewHolder, actionState);
        }
    }
}
