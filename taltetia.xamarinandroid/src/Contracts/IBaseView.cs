/*
 * Hooks a view gets when a request starts and ends, such as showing a refresh spinner.
 */
namespace taltetia.xamarinandroid.Contracts
{
   public interface IBaseView
    {
        void RequestStart();
        void RequestEnd();
    }
}
