/*
 * Listener on LoadMoreWrapper; KnowledgeActivity answers it by requesting the next page.
 */
namespace taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore
{
   public interface IOnLoadMoreListener
    {
        void OnLoadMoreRequested();
    }
}
