/*
 * Stores the constructor's view in a public field shared with derived presenters.
 */
using taltetia.xamarinandroid.Contracts;

namespace taltetia.xamarinandroid.Presenter {
    public abstract class BasePresenter<V> where V : IBaseView {
        public V view;

        public BasePresenter(V view) {
            this.view = view;
        }
    }
}
