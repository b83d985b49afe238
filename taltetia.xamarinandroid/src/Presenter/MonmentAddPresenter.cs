/*
 * Publishes one Monment from the given text through MonmentData and reports back through the
 * callback: a success call with no data, or a fail call carrying the result's Error.
 */
using static taltetia.xamarinandroid.Contracts.MonmentAddContract;
using pelvodex.spiders.HttpData;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class MonmentAddPresenter : BasePresenter<IMonmentAddView>, IMonmentAddModel
    {
        public MonmentAddPresenter(IMonmentAddView monmentView) : base(monmentView)
        {
            view = monmentView;
        }

        /// <summary>
        /// 发布闪存
        /// </summary>
        /// <param name="monmentContent"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task AddMonmentAsync(string monmentContent, IMonmentAddCallBack callBack)
        {
            // The content string is sent as given; no trimming or length check is done here.
            var modelResult = await MonmentData.AddMonmentAsync(monmentContent);
            if (modelResult.Success)
            {
                callBack.AddMonmentSuccess();
            }
            else
            {
                callBack.AddMonmentFail(modelResult.Error);
            }
        }
    }
}
