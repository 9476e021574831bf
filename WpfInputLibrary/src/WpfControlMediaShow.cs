/*
 * Plays a media file from a path or URI in MediaShowArea; whether stopped by StopMedia or at its
 * natural end, playback stops, the source is cleared and OnMediaShowEnded is raised, so listeners
 * get one signal for both cases.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VeldaTro.Britenix.Library
{
    public partial class WpfControlMediaShow : UserControl
    {
        #region Events

        public delegate void MediaShowEnded(object sender, EventArgs e);
        public event MediaShowEnded OnMediaShowEnded;

        #endregion

        public WpfControlMediaShow()
        {
            InitializeComponent();
        }

        public WpfControlMediaShow(string strImage) : this()
        {
            MediaShowArea.Source = new Uri(strImage, UriKind.RelativeOrAbsolute);
        }

        public void PlayMedia()
        {
            MediaShowArea.Play();
        }

        public void StopMedia()
        {
            MediaShowArea.Stop();
            // With Source cleared, PlayMedia has nothing to play until a new source is set.
            MediaShowArea.Source = null;
            OnMediaShowEnded?.Invoke(this, new EventArgs());
        }

        private void Element_MediaEnded(object sender, EventArgs e)
        {
            MediaShowArea.Stop();
            MediaShowArea.Source = null;
            OnMediaShowEnded?.Invoke(this, new EventArgs());
        }
    }
}
