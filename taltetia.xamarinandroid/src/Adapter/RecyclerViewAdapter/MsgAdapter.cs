/*
 * Lists private messages and opens one when its card is tapped. Convert writes the post time,
 * ReceiveUserName and title into the row and stores the item on the card as its tag, and OnClick
 * casts that tag back and passes the model to ActivityRoute.
 */
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using pelvodex.spiders.Model;
using taltetia.xamarinandroid.Widgets;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    /// <summary>
    /// Private message list. A tap opens the tagged message.
    /// </summary>
    public class MsgAdapter : BaseQuickAdapter<MsgModel>, View.IOnClickListener
    {
        /// <summary>
        /// Kept from the constructor and used only to start the message screen.
        /// </summary>
        private Context context;

        public void OnClick(View v)
        {
            if (v.Tag != null && v.Id == Resource.Id.cardViewItemMsgParentLayout)
            {
                MsgModel model = v.Tag.Cast<MsgModel>();
                ActivityRoute.GotoMsgContentActivity(context, model);
            }
        }

        public MsgAdapter(Context context)
            : base(Resource.Layout.Recycler_Msg_Item)
        {
            this.context = context;
        }
        protected override void Convert(RecyclerView.ViewHolder helper, MsgModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.textViewMsgPostTime) as TextView).Text = item.PostDate.ToCommonString();
            (viewHolder.GetView(Resource.Id.textViewMsgAuthor) as TextView).Text = item.ReceiveUserName;
            (viewHolder.GetView(Resource.Id.textViewItemMsgTitle) as TextView).Text = item.Title;

            View cardViewItemMsgParentLayout = viewHolder.GetView(Resource.Id.cardViewItemMsgParentLayout);
            // The tag is overwritten on each bind, so a recycled card always opens the message it
            // now shows.
            cardViewItemMsgParentLayout.Tag = item.CastToJavaObject();
            cardViewItemMsgParentLayout.SetOnClickListener(this);

        }
    }
}
