/*
 * Presenter base keeping a view, an Android context and that context's application context;
 * derived classes can override Start and Destory, and Destory drops the view and context
 * references.
 */
using Android.Content;

namespace taltetia.xamarinandroid.Presenter {
    public abstract class BasePresenter2<V> where V : class {
        private string _tag;

        protected Context context;

        protected Context applicationContext;

        protected V view;

        public BasePresenter2(Context context, V view) {
            _tag = GetType().Name;
            this.view = view;
            this.context = context;
            // ApplicationContext is read here at once, so context must not be null.
            this.applicationContext = context.ApplicationContext;
        }

        public virtual void Start() {
        }

        public virtual void Destory() {
            view = null;
            context = null;
        }

        protected bool IsLoginUser() {
            return true;
        }
    }
}
