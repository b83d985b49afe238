// Stand-in for the Glide image loader binding (Bumptech.Glide): With(...).AsBitmap().Load(...)
// .Error/Placeholder/Apply(...).Into(ImageView), DownloadOnly(w, h).Get(), Get(ctx).ClearDiskCache/
// ClearMemory (the disk cache is the cache folder's image_manager_disk_cache), RequestOptions and
// RoundedCorners. Nothing is fetched: Into records on the ImageView
// the URL (or drawable) it was asked to show, which the device's `screen` prints.
using Android.App;
using Android.Content;
using Android.Widget;
using Bumptech.Glide.Load;
using Bumptech.Glide.Request;
using Java.Util.Concurrent;

namespace Bumptech.Glide
{
    public class Glide : Java.Lang.Object
    {
        public static RequestManager With(Context context) => new RequestManager();

        public static RequestManager With(Activity activity) => new RequestManager();

        public static RequestManager With(Android.Support.V4.App.Fragment fragment) => new RequestManager();

        Context context;

        public static Glide Get(Context context) => new Glide { context = context };

        // Glide's disk cache is the folder image_manager_disk_cache in the app's cache folder.
        public void ClearDiskCache()
        {
            var dir = System.IO.Path.Combine(context.CacheDir.Path, "image_manager_disk_cache");
            if (System.IO.Directory.Exists(dir))
                System.IO.Directory.Delete(dir, true);
        }

        public void ClearMemory() { }
    }

    public class RequestManager : Java.Lang.Object
    {
        public RequestBuilder AsBitmap() => new RequestBuilder();

        public RequestBuilder Load(string url) => new RequestBuilder().Load(url);

        public RequestBuilder Load(int resourceId) => new RequestBuilder().Load(resourceId);
    }

    public class RequestBuilder : Java.Lang.Object
    {
        string model;

        public RequestBuilder Load(string url)
        {
            model = url;
            return this;
        }

        public RequestBuilder Load(int resourceId)
        {
            model = "@" + AndroidDevice.Device.Res.NameOf(resourceId);
            return this;
        }

        public RequestBuilder Error(int resourceId) => this;

        public RequestBuilder Placeholder(int resourceId) => this;

        public RequestBuilder Apply(BaseRequestOptions options) => this;

        public void Into(ImageView view) => view.ImageSource = model;

        // Nothing is downloaded: the file named is the URL itself, which is not on disk.
        public IFuture DownloadOnly(int width, int height) => new FileFuture(model);

        class FileFuture : Java.Lang.Object, IFuture
        {
            readonly string path;

            public FileFuture(string path)
            {
                this.path = path;
            }

            public Java.Lang.Object Get() => new Java.IO.File(path);
        }
    }
}

namespace Bumptech.Glide.Request
{
    public abstract class BaseRequestOptions : Java.Lang.Object
    {
    }

    public class RequestOptions : BaseRequestOptions
    {
        public RequestOptions Error(int resourceId) => this;

        public RequestOptions Transform(ITransformation transformation) => this;
    }
}

namespace Bumptech.Glide.Load
{
    public interface ITransformation
    {
    }
}

namespace Bumptech.Glide.Load.Resource.Bitmap
{
    public class RoundedCorners : Java.Lang.Object, ITransformation
    {
        public RoundedCorners(int roundingRadius) { }
    }
}

namespace Com.Bumptech.Glide.Request
{
    // Only named by a `using` in two adapters; it needs a type to exist.
    internal static class NamespacePlaceholder
    {
    }
}
