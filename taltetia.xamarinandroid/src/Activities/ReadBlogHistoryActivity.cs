/*
 * Builds a pull-to-refresh list of reading history from the local database. The first load, the
 * swipe gesture and the reload button all go through OnRefresh, which reads every history row and
 * replaces the adapter's data. The clear menu item opens a confirm dialog; confirming removes all
 * rows, then reloads the list through the same OnRefresh path. All database work runs inside
 * posted lambdas, and any exception is reported rather than thrown.
 */
using System;

using Android.OS;

using Android.Views;
using Android.Widget;
using Android.Content;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Widgets;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using taltetia.xamarinandroid.Models;
using taltetia.xamarinandroid.Utils;

namespace taltetia.xamarinandroid.Activities
{
    /// <summary>
    /// Reading history from the local database, with a toolbar action to clear it all.
    /// </summary>
    [Android.App.ActivityAttribute(Label = "ReadBlogHistoryActivity")]
    public class ReadBlogHistoryActivity : BaseHasToolbarActivity, View.IOnClickListener, SwipeRefreshLayout.IOnRefreshListener
    {
        private SwipeRefreshLayout srlBlog;
        private RecyclerView recyclerview_blog;
        private View emptyView;
        private View failView;
        private HistoryBlogAdapter adapter;
        /// <summary>
        /// Kept in a field because the dialog's own callbacks need it to dismiss it; they run only
        /// after the assignment below, so the field is set by then.
        /// </summary>
        private CommonDialog commonDialog;

        protected override int LayoutResourceId => Resource.Layout.activity_read_history_list;
        protected override string ToolbarTitle => "浏览历史";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            srlBlog = FindViewById<SwipeRefreshLayout>(Resource.Id.srlBlog);
            recyclerview_blog = FindViewById<RecyclerView>(Resource.Id.recyclerview_history);
            srlBlog.SetColorSchemeResources(Resource.Color.schemeColor);
            recyclerview_blog.SetLayoutManager(new LinearLayoutManager(this));
            emptyView = LayoutInflater.Inflate(Resource.Layout.blog_empty_view, (ViewGroup)
                recyclerview_blog.Parent, false);
            failView = LayoutInflater.Inflate(Resource.Layout.blog_fail_view, (ViewGroup)
                recyclerview_blog.Parent, false);
            adapter = new HistoryBlogAdapter(this);
            // When the loaded list is empty, the adapter shows this view in place of rows.
            adapter.SetEmptyView(emptyView);
            recyclerview_blog.SetAdapter(adapter);
            srlBlog.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            // Posted so the first load runs from the UI message queue after OnCreate has finished
            // wiring the views and listeners.
            recyclerview_blog.Post(() => {
                OnRefresh();
            });
        }

        public void OnClick(View v)
        {
            if (v.Id==Resource.Id.btn_reload)
            {
                OnRefresh();
            }
        }


        /// <summary>
        /// The spinner is turned off as soon as the posted work starts, before the database read
        /// finishes.
        /// </summary>
        public void OnRefresh()
        {
            // A swipe gesture has already set Refreshing, so it is set here only for the reload
            // button and the first load.
            if (!srlBlog.Refreshing)
                srlBlog.Refreshing = true;
            srlBlog.Post(async () => {
                try
                {
                    srlBlog.Refreshing = false;
                    // If this read throws, SetNewData is skipped, the previous rows stay on screen
                    // and the error is only reported.
                    var list =await SqliteDatabase.Instance().GetReadStatisList();
                    // Replaces the whole list rather than appending, so repeated refreshes never
                    // duplicate rows.
                    adapter.SetNewData(list);
                }
                catch (Exception ex)
                {
                    BuglyUtil.PostException(ex);
                }
            });
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_reading_history,menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // action_clear reaches OnMenuItemClick through the base, which asks first.
            return base.OnOptionsItemSelected(item);
        }

        public override bool OnMenuItemClick(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.action_clear)
            {
                // The refresh waits for the clear to finish, and the dialog closes even if the
                // clear failed.
                commonDialog = new CommonDialog(this, "清除提示", "你确定要清除所有浏览历史", "确定", "取消",
                    ()=> { srlBlog.Post(async () => {
                        try {
                            // Awaited so the reload below sees the table after the delete.
                            await SqliteDatabase.Instance().RemoveAllReadStatisAsync();
                        }
                        catch (Exception ex)
                         {
                             BuglyUtil.PostException(ex);
                         }
                        // Runs whether or not the clear succeeded, so the list shows whatever rows
                        // are still stored.
                        this.OnRefresh();
                        commonDialog.Dismiss();
                    }); },
                    ()=> {
                        
                        commonDialog.Dismiss();
                    });
                commonDialog.Show();
            }
            // The base handler still receives every item, including action_clear.
            return base.OnMenuItemClick(item);
        }
    }
}
