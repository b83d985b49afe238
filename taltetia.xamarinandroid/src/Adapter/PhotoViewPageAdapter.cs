/*
 * Shows a swipeable set of images, one page per entry in the URL list. InstantiateItem adds a
 * full-size ImageView to the container and returns that same view as the page's key, so
 * IsViewFromObject compares by reference and DestroyItem removes that view again.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace taltetia.xamarinandroid.Adapter
{
    /// <summary>
    /// One image page per URL. The page only creates the ImageView; the host loads the picture
    /// into it through LoadPhoto.
    /// </summary>
    public class PhotoViewPageAdapter : PagerAdapter
    {
        private List<string> urls;

        public event Action<ImageView, int> LoadPhoto;

        public PhotoViewPageAdapter(List<string> urls)
        {
            this.urls = urls;
        }

        public override int Count => urls.Count;

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var photoView = new ImageView(container.Context);
            photoView.SetScaleType(ImageView.ScaleType.FitCenter);
            container.AddView(photoView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // Raised after the view is added to the container, so the handler gets a view that is
            // already attached; with no handler the page stays blank.
            LoadPhoto?.Invoke(photoView, position);
            return photoView;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView(@object as View);
        }
    }
}
