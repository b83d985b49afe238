/*
 * Shows the detail tab of a blogger's home page as a list of key/value rows in a RecyclerView.
 * InitView seeds four fixed rows: three clickable link rows, whose labels depend on whether the
 * viewed user is the logged-in user, then a non-clickable blog row holding a link built from the
 * user's id. RefreshData later merges profile rows fetched elsewhere into that same list and
 * rebinds the adapter. The host activity must be a BloggerHomeActivity, since both the adapter and
 * the labels read its user fields.
 */
using System.Collections.Generic;

using Android.OS;
using Android.Widget;
using Android.Support.V7.Widget;

using static taltetia.xamarinandroid.Contracts.UserHomeContract;
using taltetia.xamarinandroid.Presenter;
using pelvodex.spiders.Model;
using Android.Content;
using Android.App;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using Android.Views;
using pelvodex.spiders;
using taltetia.xamarinandroid.Utils;
using System.Linq;
using taltetia.xamarinandroid.Activities;

namespace taltetia.xamarinandroid.Fragments
{
    public class BloggerHomeUserDetailFragment : BaseFragment
    {
        /// <summary>
        /// Owned by this fragment and handed to the adapter. RefreshData keeps growing it rather
        /// than replacing it, so the row order set in InitView is kept.
        /// </summary>
        private List<KeyValueModel> dataSource;
        private View emptyView;
        private View failView;
        private RecyclerView recyclerView;
        private UserInfoDetailAdapter adapter;
        protected override int GetLayoutId()
        {
            return Resource.Layout.include_xamarinandroid_list_view;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        protected override void InitView()
        {
            recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);

            recyclerView.SetLayoutManager(new LinearLayoutManager(this.Activity));

            // The cast yields null for any other host activity, and the uses below would then
            // throw.
            var activity = this.Activity as BloggerHomeActivity;

            adapter = new UserInfoDetailAdapter(Context, activity.parameterBaseUserModel);
            recyclerView.SetAdapter(adapter);

            emptyView = this.Activity.LayoutInflater.Inflate(Resource.Layout.list_empty_view, (ViewGroup)recyclerView.Parent, false);
            failView = this.Activity.LayoutInflater.Inflate(Resource.Layout.list_fail_view, (ViewGroup)recyclerView.Parent, false);
            dataSource = new List<KeyValueModel>();

            // Comparing user ids decides whether the rows read as the current user's own or as
            // another user's.
            if (activity.CurrentLoginUser.UserId == activity.parameterBaseUserModel.UserId)
            {
                dataSource.Add(new KeyValueModel { Key = "我的博客", IsEnableClick = true});
                dataSource.Add(new KeyValueModel { Key = "我的闪存", IsEnableClick = true });
                dataSource.Add(new KeyValueModel { Key = "我的博问", IsEnableClick = true });
            }
            else
            {
                dataSource.Add(new KeyValueModel { Key = "Ta的博客", IsEnableClick = true });
                dataSource.Add(new KeyValueModel { Key = "Ta的闪存", IsEnableClick = true });
                dataSource.Add(new KeyValueModel { Key = "Ta的博问", IsEnableClick = true });
            }
            dataSource.Add(new KeyValueModel { Key = "博客", IsEnableClick = false , Value= "https://www.pelvodex.com/"+ activity.parameterBaseUserModel.UserId + "/" });
            adapter.AddData(dataSource);
            adapter.NotifyDataSetChanged();
        }
        public void RefreshData(List<KeyValueModel> list) {
            // Keys already present are skipped, and dataSource grows inside the loop, so a key
            // repeated in list is added only once. For example, incoming keys A, 园龄, A append A
            // once; then 园龄 goes to index 3, which pushes the blog row to index 4.
            var siteAgeItem = list.FirstOrDefault(s => s.Key == "园龄");
            list.ForEach(item => {
                if (dataSource.FirstOrDefault(s=>s.Key==item.Key)==null && item.Key!= "园龄") {
                    dataSource.Add(item);
                }
            });
            // Inserted only once, when the list has it, at index 3, between the three link rows and
            // the blog row. This index relies on InitView having already added those four rows.
            if (siteAgeItem != null && dataSource.FirstOrDefault(s => s.Key == "园龄") == null)
            {
                dataSource.Insert(3, siteAgeItem);
            }
            adapter.SetNewData(dataSource);
            adapter.NotifyDataSetChanged();
        }
        public static BloggerHomeUserDetailFragment GetFragment() {
            return new BloggerHomeUserDetailFragment();
        }
    }
}
