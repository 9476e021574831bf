/*
 * Shows one picture in PictureShowArea, loaded either from a path or URI string or from a
 * System.Drawing bitmap converted to a WPF source through a GDI bitmap handle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace VeldaTro.Britenix.Library
{
    public partial class WpfControlPictureShow : UserControl
    {
        /// <summary>
        /// Releases the GDI bitmap handle created by GetHbitmap.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public WpfControlPictureShow()
        {
            InitializeComponent();
        }

        public WpfControlPictureShow(string strImage) : this()
        {
            Uri myUri = new Uri(strImage, UriKind.RelativeOrAbsolute);
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.UriSource = myUri;
            bi.EndInit();
            PictureShowArea.Source = bi;
        }

        public WpfControlPictureShow(Bitmap bitmapImage) : this()
        {
            // GetHbitmap allocates a GDI object that the garbage collector does not free, so the
            // finally deletes it even if the conversion throws.
            IntPtr hBitmap = bitmapImage.GetHbitmap();
            try
            {
                BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                PictureShowArea.Source = bs;
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }
    }
}
