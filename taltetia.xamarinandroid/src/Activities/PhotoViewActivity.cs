/*
 * Shows a swipeable full-screen set of images whose URLs and start index come from the intent's
 * "photoView" bundle. The adapter raises LoadPhoto for each page, and Glide fills the page's view.
 * OnPageSelected keeps the "n/total" label and currentImgUrl in step with the visible page. The
 * download button checks storage permission and saves the current image to the public Pictures
 * folder, unless a file with that name is already there.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter;
using taltetia.xamarinandroid.Utils;
using System;
using System.Linq;
using System.Net;

using static Android.Support.Design.Widget.TabLayout;
using IOnPageChangeListener = Android.Support.V4.View.ViewPager.IOnPageChangeListener;

namespace taltetia.xamarinandroid.Activities
{
    [Android.App.Activity(Label = "PhotoViewActivity")]
    public class PhotoViewActivity : BaseAppCompatActivity, IOnPageChangeListener, View.IOnClickListener
    {
        private ViewPager viewPagerPhoto;
        private PhotoViewPageAdapter photoAdapter;
        private TextView tvIndex;
        private int photoCount;
        private String[] imgUrls;
        private int currentImgIndex;
        /// <summary>
        /// URL the download button saves; set from the start index and updated on every page
        /// change.
        /// </summary>
        private String currentImgUrl;
        private ImageButton ibDownload;

        protected override int LayoutResourceId => Resource.Layout.activity_photoview;

        protected override string ToolbarTitle => string.Empty;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            viewPagerPhoto = FindViewById<ViewPager>(Resource.Id.viewPagerPhoto);
            tvIndex = FindViewById<TextView>(Resource.Id.tvIndex);
            ibDownload = FindViewById<ImageButton>(Resource.Id.ibDownload);
            StatusBarUtil.SetColorStatusBar(this,Resource.Color.black);
            // The bundle must hold imgUrls, and currentImgIndex must fall inside it; a missing
            // index reads as 0.
            Bundle bundle = Intent.GetBundleExtra("photoView");
            imgUrls = bundle.GetStringArray("imgUrls");
            currentImgIndex = bundle.GetInt("currentImgIndex");
            currentImgUrl = imgUrls[currentImgIndex];
            photoCount = imgUrls.Length;
            // A limit equal to the photo count keeps every page's view alive after it is created,
            // so pages are not rebuilt when swiped back to.
            viewPagerPhoto.OffscreenPageLimit = photoCount;
            photoAdapter = new PhotoViewPageAdapter(imgUrls.ToList());
            // The adapter supplies the page's view and position, and the URL is looked up by that
            // position.
            photoAdapter.LoadPhoto += (photoview,position)=> {
                var photoUrl = imgUrls[position];
                // Only URLs containing "?" are cut, at the "?", so the query is dropped. Only the
                // loaded URL is cut; the download still uses the full entry from imgUrls.
                if (photoUrl.Contains("?")) // 去掉? //assets.pelvodex.com/
                {
                    // For example, "x/pic.jpg?w=200" loads as "x/pic.jpg".
                    photoUrl = photoUrl.Substring(0, photoUrl.IndexOf('?'));
                }
                // Shows the app icon while loading and img_load_fail if loading fails.
                Glide.With(this).Load(photoUrl).Error(Resource.Drawable.img_load_fail).Placeholder(Resource.Drawable.app_icon)
                                    .Into(photoview);
            };
            ibDownload.SetOnClickListener(this);
            viewPagerPhoto.Adapter = photoAdapter;
            viewPagerPhoto.AddOnPageChangeListener(this);
            viewPagerPhoto.SetCurrentItem(currentImgIndex, false);
            // The index is zero-based, so start index 2 of 5 images shows "3/5".
            tvIndex.Text = string.Format("{0}/{1}", currentImgIndex + 1, photoCount);
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageSelected(int position)
        {
            // Converts the zero-based position for display, as OnCreate does.
            this.tvIndex.Text = string.Format("{0}/{1}", position + 1, photoCount);
            currentImgUrl = imgUrls[position];
        }

        private void RequestPermission()
        {
            // Both branches send the same request with code 100; the second also tells the user
            // how to enable the permission in settings.
            if (ContextCompat.CheckSelfPermission(this.ApplicationContext,
                         Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
                if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.WriteExternalStorage))
                {
                    ActivityCompat.RequestPermissions(this, new[] { Android.Manifest.Permission.WriteExternalStorage }, 100);
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, new[] { Android.Manifest.Permission.WriteExternalStorage }, 100);
                    ToastUtil.ToastLong(this, "你已经禁止访问设备存储的权限,请在设置》应用》权限打开权限");
                }
            }
        }

        private async void DownloadImage(string imgUrl)
        {
            try
            {
                RequestPermission();
                // The permission request is asynchronous, so this check passes only if the
                // permission was already granted; a new grant takes effect on the next tap.
                if (ContextCompat.CheckSelfPermission(this.ApplicationContext,
                             Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                {
                    // The name keeps its leading slash, for example "/pic.jpg"; a URL with no
                    // slash makes Substring throw, and the catch block reports it.
                    string fileName = imgUrl.Substring(imgUrl.LastIndexOf("/"));
                    string path = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath + "/" + fileName;
                    // An existing file is never overwritten; the user is told instead.
                    if (!System.IO.File.Exists(path))
                    {
                        WebClient webClient = new WebClient();
                        // Awaited, so the UI thread is not blocked while the picture downloads; the file is
                        // written only once its bytes have arrived, so a failed download leaves none behind.
                        System.IO.File.WriteAllBytes(path, await webClient.DownloadDataTaskAsync(new Uri(pelvodex.spiders.ClientRequest.RequestClient.SiteUrl(imgUrl))));
                        ToastUtil.ToastLong(this, "已保存 " + path);
                    }
                    else
                    {
                        ToastUtil.ToastLong(this, imgUrl + "已存在");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, from permission to download to writing the file, ends as a toast
                // with the exception message.
                ToastUtil.ToastLong(this, ex.Message);
            }
        }

        public void OnClick(View v)
        {
            if (v.Id== Resource.Id.ibDownload)
            {
                // Downloads the full imgUrls entry, with its query, not the shortened URL Glide
                // loaded.
                DownloadImage(this.currentImgUrl);
            }
        }
    }
}
