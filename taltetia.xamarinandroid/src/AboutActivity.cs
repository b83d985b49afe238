/*
 * Shows the app's About screen. After the base class sets up the layout and toolbar, the version
 * label is filled from a string resource. The launcher icon is then loaded into the logo view
 * through Glide with rounded corners.
 */
using System;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using taltetia.xamarinandroid.Activities;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using Bumptech.Glide;
using Bumptech.Glide.Load.Resource.Bitmap;
using Bumptech.Glide.Request;

namespace taltetia.xamarinandroid
{
    [Activity(Label = "AboutActivity")]
    public class AboutActivity : BaseHasToolbarActivity, View.IOnClickListener
    {
        private TextView tvVersion;
        private ImageView ivLogo;

        protected override int LayoutResourceId => Resource.Layout.content_about;
        protected override string ToolbarTitle => "关于";

        public void OnClick(View v)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            InitActivityView();
        }
        
        /// <summary>
        /// 初始化布局
        /// </summary>
        private void InitActivityView()
        {
            this.tvVersion = this.FindViewById<TextView>(Resource.Id.tvVersion);

            // The label text is the fixed prefix followed by the app_version string resource, so
            // changing the shown version only needs that resource.
            tvVersion.Text = "版本" + Resources.GetString(Resource.String.app_version);

            this.ivLogo = this.FindViewById<ImageView>(Resource.Id.ivLogo);

            // If loading fails, Glide falls back to the same launcher icon, and RoundedCorners(30)
            // rounds each corner with a radius of 30 pixels.
            var options = new RequestOptions()
              .Error(Resource.Mipmap.ic_launcher)
              .Transform(new RoundedCorners(30));
            
            Glide.With(this)
                .Load(Resource.Mipmap.ic_launcher)
                .Apply(options)
                .Into(this.ivLogo);
        }
    }
}
