/*
 * Shows one message thread in a pull-to-refresh list and lets the user reply to it. The thread
 * comes from a MsgModel carried as JSON in the intent, and its MsgId drives every load through the
 * presenter. The presenter reports back through the success and fail callbacks. A loaded list is
 * kept in tempList and handed to the adapter, and a successful reply is added to that same list
 * locally instead of reloading. The reply bar is shown for every thread type except OtherUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Contracts;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "MsgContentActivity")]
    public class MsgContentActivity : BaseActivity<Contracts.MsgContentListContract.IMsgContentListView, Presenter.MsgContentListPresenter>, Contracts.MsgContentListContract.IMsgContentListView, Contracts.MsgContentListContract.IReplyMsgCallBack, Contracts.MsgContentListContract.IGetMsgContentListCallBack, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        protected override string ToolbarTitle => "";

        protected override int LayoutResourceId => Resource.Layout.MsgContentActivity;

        SwipeRefreshLayout swipe;

        RecyclerView recyclerView;

        MsgContentAdapter adapter;

        View emptyView;

        View failView;

        /// <summary>
        /// The thread passed in by the caller: its MsgId keys every load and its ReceiveUserName
        /// becomes the toolbar title.
        /// </summary>
        MsgModel parameterMsgModel;

        LinearLayout llReply;

        EditText etMsg;

        Button btnSend;

        /// <summary>
        /// The target of a reply; it stays 0 until a list has loaded.
        /// </summary>
        int replyMsgId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter is built before InitActivityView, because the first load that method
            // posts calls into it.
            presenter = CreatePresenter(this);
            var bundle = this.Intent.GetBundleExtra("msgModel");
            // The model is read from the bundle extra named msgModel, under a key of the same name
            // inside it.
            parameterMsgModel = ObjectTypeConvert.GetJsonModel<MsgModel>(bundle, "msgModel");

            SetToolbarTitle(parameterMsgModel.ReceiveUserName);
            InitActivityView(savedInstanceState);
            if (parameterMsgModel.MsgType == MsgType.OtherUser)
            {
                llReply.Visibility = ViewStates.Gone;
            }
            else
            {
                llReply.Visibility = ViewStates.Visible;

            }

        }

        List<MsgContentModel> tempList;


        public void GetMsgContentListSuccess(List<MsgContentModel> list)
        {
            // Posted so the view changes run from the UI thread's queue; the swipe is re-enabled
            // in case it was turned off.
            recyclerView.Post(async () =>
            {
                if (!swipe.Enabled)
                {
                    swipe.Enabled = true;
                }

                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                tempList = list;
                // Replies are addressed by the first item's ReplyMsgId rather than by the thread's
                // MsgId. An empty thread has none, which leaves 0.
                replyMsgId = list.FirstOrDefault()?.ReplyMsgId ?? 0;
                adapter.SetNewData(tempList);
                adapter.NotifyDataSetChanged();
            });
          
            // RequestEnd runs straight after posting, without waiting for the posted block, so
            // both may try to stop the spinner. Each checks Refreshing first, so a second stop
            // does nothing.
            RequestEnd();
        }


        public void GetMsgContentListFail(string error)
        {
            recyclerView.Post(() =>
            {
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                ToastUtil.ToastShort(this, error);
            });
            RequestEnd();
        }
        /// <summary>
        /// Every reload goes through here: a pull, the first load, or a tap on the empty or fail
        /// view. Each one asks for the same thread's MsgId.
        /// </summary>
        public void OnRefresh()
        {
            recyclerView.Post(async () =>
            {
                await presenter.GetMsgContentListDataAsync(parameterMsgModel.MsgId, this);
            });
        }
        public void OnClick(View v)
        {
            int id = v.Id;
            // Tapping either placeholder retries the load.
            if (v == emptyView)
            {
                RequestStart();
            }
            if (v == failView)
            {
                RequestStart();
            }
            if (id == Resource.Id.btnSend)
            {
                var content = etMsg.Text;
                // An empty box gives a toast instead of a request; the text is not trimmed, so
                // spaces alone are still sent.
                if (!string.IsNullOrEmpty(content))
                {
                    ReplyMsgDto dto = new ReplyMsgDto();
                    // Uses the ReplyMsgId from the last loaded list, so a reply sent before any
                    // load goes out with 0.
                    dto.Id = replyMsgId;
                    dto.Content = content;
                    swipe.Post(async () => {
                       await presenter.ReplyMsgAsync(dto, this);
                    });
                }
                else
                {
                    ToastUtil.ToastShort(this, "回复消息不能为空");
                }
              
            }

        }
        public void RequestStart()
        {

            OnRefresh();
        }

        protected override void InitActivityView(Bundle savedInstanceState)
        {
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);

            btnSend = FindViewById<Button>(Resource.Id.btnSend);

            etMsg = FindViewById<EditText>(Resource.Id.etMsg);
            etMsg.Hint = "回复消息";
            btnSend.SetOnClickListener(this);

            recyclerView = FindViewById<RecyclerView>(Resource.Id.recycle_view);

            swipe.SetColorSchemeResources(new int[]
            {
                Resource.Color.colorPrimary
            });

            recyclerView.SetLayoutManager(new LinearLayoutManager(this));

            llReply = FindViewById<LinearLayout>(Resource.Id.llReply);



            adapter = new MsgContentAdapter(this,CurrentLoginUser.UserDisplayName);

            recyclerView.SetAdapter(adapter);
            // Both placeholders are inflated against the list's parent so their layout parameters
            // resolve, but they are not attached to it.
            emptyView = this.LayoutInflater.Inflate(Resource.Layout.LayoutNodata, (ViewGroup)recyclerView.Parent, false);
            failView = this.LayoutInflater.Inflate(Resource.Layout.LayoutFail, (ViewGroup)recyclerView.Parent, false);

            adapter.SetEmptyView(emptyView);


            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            // The first load is posted so it runs after OnCreate returns, once the views and the
            // presenter are in place.
            recyclerView.Post(() =>
            {
                SetLocalMsgContentList();
                RequestStart();

            });
        }
        public void RequestEnd()
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }

        public void SetLocalMsgContentList()
        {

        }

        protected override Presenter.MsgContentListPresenter CreatePresenter(Contracts.MsgContentListContract.IMsgContentListView v)
        {
            return new Presenter.MsgContentListPresenter(v);
        }

        public void ReplyMsgSuccess()
        {
            // Builds the new entry locally from the input box and the logged-in user, stamped with
            // the device's current time, instead of reloading the thread.
            var data = new MsgContentModel();
            data.MsgBody = etMsg.Text;
            data.UserAvatarUrl = CurrentLoginUser.UserAvatarUrl;
            data.UserDisplayName = CurrentLoginUser.UserDisplayName;
            data.UserId = CurrentLoginUser.UserId;
            data.PostDate = DateTime.Now;
            tempList.Add(data);
            adapter.NotifyDataSetChanged();
            ToastUtil.ToastShort(this, "回复成功");
            // The box is cleared only after its text has been copied into the entry above; doing
            // these in the other order would add an empty message.
            etMsg.Text = string.Empty;
        }

        public void ReplyMsgFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }
    }
}
