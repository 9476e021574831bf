/*
 * Runs a dialog window for picking a colour, built around one shared value, selectedColor, which
 * the input handlers rewrite and then push out to the preview brushes, the decimal and hex text
 * fields and the dark slider. A colour can come from dragging over a palette image, typing hex
 * channel values, moving the alpha or dark slider, or clicking a swatch that replaces the palette
 * image. SetColour is the common refresh point: it forces full opacity, disables the alpha
 * controls, builds a cached pixel table from the palette image on first use and moves a marker to
 * the nearest sampled pixel. Boolean flags are raised around each programmatic update so that the
 * change handlers it sets off ignore it. After OK sets DialogResult, the caller reads the result
 * through GetSelectedColour.
 */
namespace VeldaTro.Britenix.Library {
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using VeldaTro.Britenix.Portable.Library;

    public partial class WpfColourPicker : Window, INotifyPropertyChanged {
        private ProjectDetailsPortable Pdp;
        private ProjectSettings psMain;
        private Color selectedColor;
        /// <summary>
        /// Baseline for the dark slider: the colour as it was when the slider was last positioned,
        /// so that each slider move is measured from this colour rather than added to the previous
        /// move.
        /// </summary>
        private Color selectedColorDark;
        /// <summary>
        /// Set by mouse down and cleared by mouse up on the palette canvas; mouse moves pick
        /// colours only while it is true.
        /// </summary>
        private bool IsMouseDown;
        private SolidColorBrush scbWhiteSmoke;
        /// <summary>
        /// One palette pixel, filled from a buffer laid out in blue, green, red, alpha byte order.
        /// </summary>
        private struct PixelColor {
            public byte Alpha { get; set; }
            public byte Red { get; set; }
            public byte Green { get; set; }
            public byte Blue { get; set; }
        }
        /// <summary>
        /// Cached palette pixels indexed as [row, column]; null means the table must be rebuilt
        /// from the current palette image.
        /// </summary>
        private PixelColor[,] coloursImage;
        /// <summary>
        /// Set by GetPixels and used both to bound mouse picks and to limit the nearest-colour
        /// search.
        /// </summary>
        private int imageWidth;
        private int imageHeight;
        /// <summary>
        /// Slider position computed from the baseline colour; the dark slider handler compares
        /// against it to choose lightening or darkening.
        /// </summary>
        private int keptDarkValue;
        /// <summary>
        /// Raised while UpdateTextBoxes writes the fields, so the StrHex*_Changed handlers, which
        /// check it, skip those writes.
        /// </summary>
        private bool drawingTextBoxes;
        private bool drawingAlphaSlider;
        private bool drawingDarkSlider;
        /// <summary>
        /// Raised while the dark slider handler runs, so the SetColour call it makes does not reset
        /// the baseline through UpdateDarkSlider.
        /// </summary>
        private bool movingDarkSlider;

        // Implements INotifyPropertyChanged interface
        public event PropertyChangedEventHandler PropertyChanged;

        private string _strHexA { get; set; }
        private string _strHexR { get; set; }
        private string _strHexG { get; set; }
        private string _strHexB { get; set; }

        public string StrHexA {
            get { return _strHexA; }
            // Raises PropertyChanged only when the text actually differs, which avoids repeated
            // notifications for identical values.
            set { if (value != _strHexA) { _strHexA = value; OnPropertyChanged("StrHexA"); } }
        }

        public string StrHexR {
            get { return _strHexR; }
            set { if (value != _strHexR) { _strHexR = value; OnPropertyChanged("StrHexR"); } }
        }
        public string StrHexG {
            get { return _strHexG; }
            set { if (value != _strHexG) { _strHexG = value; OnPropertyChanged("StrHexG"); } }
        }
        public string StrHexB {
            get { return _strHexB; }
            set { if (value != _strHexB) { _strHexB = value; OnPropertyChanged("StrHexB"); } }
        }

        private DrawingAttributes drawingAttributes = new DrawingAttributes();
        public WpfColourPicker(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, Color colorIn) {
            this.InitializeComponent();
            this.Pdp = pdpIn;
            this.psMain = psMainIn;
            this.selectedColor = colorIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(this.psMain);
            // Applying the colour waits until Loaded, because SetColour relies on the brush
            // created there.
            this.Loaded += this.WpfColourPicker_Loaded;
        }

        private void WpfColourPicker_Loaded(object sender, RoutedEventArgs e) {
            // Raised so that slider ValueChanged events firing during set-up are ignored.
            this.drawingAlphaSlider = true;
            this.drawingDarkSlider = true;
            this.InitializeComponent();
            this.DataContext = this;
            this.TextsGrid.DataContext = this;
            this.AlphaHex.DataContext = this;
            this.RedHex.DataContext = this;
            this.BlueHex.DataContext = this;
            this.GreenHex.DataContext = this;
            this.drawingAttributes = new DrawingAttributes();
            this.drawingAlphaSlider = false;
            this.drawingDarkSlider = false;
            // Created before SetColour, which paints the read-only alpha box with this brush.
            this.scbWhiteSmoke = new SolidColorBrush(Colors.WhiteSmoke);
            this.SetColour(this.selectedColor);
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e) {
            // Setting DialogResult gives the caller true; the caller then reads GetSelectedColour.
            this.DialogResult = true;
            this.Close();
        }

        public Color GetSelectedColour() {
            return this.selectedColor;
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs erea) {
            this.Pdp.DoHelpCall("colour_picker");
            // Marking the command handled stops it from routing further up the element tree.
            erea.Handled = true;
        }

        public void SetColour(Color colour) {
            this.selectedColor = colour;
            // Every path through SetColour yields a fully opaque colour, whatever alpha the input
            // had.
            this.selectedColor.A = 255;
            this.AlphaHex.IsReadOnly = true;
            this.AlphaHexBorder.Background = this.scbWhiteSmoke;
            this.AlphaHexBorder.BorderThickness = new Thickness(1);
            this.AlphaHex.Background = this.scbWhiteSmoke;
            this.AlphaSlider.IsEnabled = false;
            this.AlphaSet.Visibility = System.Windows.Visibility.Hidden;
            try {
                // The pixel table is read from the image once per image and then kept.
                if (this.coloursImage == null) {
                    // If the source is not a BitmapSource, the cast throws and the catch leaves
                    // the table null; ShowSelectedColourPos then returns without moving the
                    // marker.
                    this.coloursImage = this.GetPixels((BitmapSource)this.ColorImage.Source);
                }
            } catch {
            }
            this.ShowSelectedColourPos();
            this.UpdateInk();
            this.UpdateTextBoxes();
            this.UpdateTransparencySlider();
            this.UpdateDarkSlider();
        }

        private void StrHexA_Changed(object sender, TextChangedEventArgs e) {
            if (!this.drawingTextBoxes) {
                int candidateByte;
                // The text is parsed as hex, so "C8" gives 200; the byte cast keeps only the low
                // eight bits, so "100" (256) gives 0.
                if (int.TryParse(this.StrHexA, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out candidateByte)) {
                    if (this.selectedColor.A != (byte)candidateByte) {
                        // Unlike the red, green and blue handlers, this one does not call
                        // SetColour, so a typed alpha is kept instead of being reset to 255.
                        this.selectedColor.A = (byte)candidateByte;
                        this.UpdateTransparencySlider();
                        this.UpdateInk();
                        this.UpdateTextBoxes();
                    }
                }
            }
        }

        private void StrHexR_Changed(object sender, TextChangedEventArgs e) {
            if (!this.drawingTextBoxes) {
                int candidateByte;
                if (int.TryParse(this.StrHexR, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out candidateByte)) {
                    if (this.selectedColor.R != (byte)candidateByte) {
                        this.selectedColor.R = (byte)candidateByte;
                        // SetColour also moves the marker and refreshes every other field, and it
                        // forces alpha back to 255.
                        this.SetColour(selectedColor);
                    }
                }
            }
        }

        private void StrHexG_Changed(object sender, TextChangedEventArgs e) {
            if (!this.drawingTextBoxes) {
                int candidateByte;
                if (int.TryParse(this.StrHexG,
                    NumberStyles.HexNumber, CultureInfo.CurrentCulture,
                    out candidateByte)) {
                    if (this.selectedColor.G != (byte)candidateByte) {
                        this.selectedColor.G = (byte)candidateByte;
                        this.SetColour(selectedColor);
                    }
                }
            }
        }

        private void StrHexB_Changed(object sender, TextChangedEventArgs e) {
            if (!this.drawingTextBoxes) {
                int candidateByte;
                if (int.TryParse(this.StrHexB, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out candidateByte)) {
                    if (this.selectedColor.B != (byte)candidateByte) {
                        this.selectedColor.B = (byte)candidateByte;
                        this.SetColour(selectedColor);
                    }
                }
            }
        }

        private void Swatch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            Image im = sender as Image;
            // Uses the clicked swatch's image as the new palette; the current selected colour is
            // kept.
            this.ColorImage.Source = im.Source;
            // Clearing the cache makes SetColour rebuild the pixel table and sizes from the new
            // image before it searches for the nearest colour.
            this.coloursImage = null;
            this.SetColour(this.selectedColor);
        }

        private void CanvImage_MouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
            if (this.IsMouseDown) {
                try {
                    // Positions are truncated to whole pixels; the bounds check below uses the
                    // sizes recorded by GetPixels.
                    int x = (int)Mouse.GetPosition(this.CanvImage).X;
                    int y = (int)Mouse.GetPosition(this.CanvImage).Y;
                    // Check we clicked outside pixels
                    if (x < 0 || y < 0 || x >= this.imageWidth || y >= this.imageHeight) {
                        return;
                    }
                    CroppedBitmap cb = new CroppedBitmap(this.ColorImage.Source as BitmapSource, new Int32Rect(x, y, 1, 1));
                    byte[] pixel = new byte[4];
                    // A stride of 4 reads the single pixel as four bytes in blue, green, red,
                    // alpha order, so index 2 is red and index 0 is blue.
                    cb.CopyPixels(pixel, 4, 0);
                    // The marker is shifted up and left by 5 so that it sits around the picked
                    // point rather than below and to its right.
                    this.ellipsePixel.SetValue(Canvas.LeftProperty, ((double)x) - 5);
                    this.ellipsePixel.SetValue(Canvas.TopProperty, ((double)y) - 5);
                    this.CanvImage.InvalidateVisual();
                    // New colour OK
                    this.selectedColor = Color.FromArgb((byte)this.AlphaSlider.Value, pixel[2], pixel[1], pixel[0]);
                    this.UpdateInk();
                    this.UpdateTextBoxes();
                    this.UpdateTransparencySlider();
                    this.UpdateDarkSlider();
                } catch (Exception fault) {
                    _ = MessageBox.Show(fault.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void UpdateTextBoxes() {
            this.drawingTextBoxes = true;
            try {
                Color currentColoursWpf = this.selectedColor;
                // Decimal fields show unpadded values, for example 30 stays "30".
                this.txtAlpha.Text = currentColoursWpf.A.ToString();
                this.txtRed.Text = currentColoursWpf.R.ToString();
                this.txtGreen.Text = currentColoursWpf.G.ToString();
                this.txtBlue.Text = currentColoursWpf.B.ToString();
                //
                this.StrHexA = currentColoursWpf.A.ToString("X");
                this.StrHexR = currentColoursWpf.R.ToString("X");
                this.StrHexG = currentColoursWpf.G.ToString("X");
                this.StrHexB = currentColoursWpf.B.ToString("X");
                //
                this.txtAll.Text = string.Format("#{0}{1}{2}{3}",
                    currentColoursWpf.A.ToString("X2"),
                    currentColoursWpf.R.ToString("X2"),
                    currentColoursWpf.G.ToString("X2"),
                    currentColoursWpf.B.ToString("X2")
                    );
            } catch {
            }
            // Cleared outside the try so that a failed write cannot leave the text handlers
            // disabled.
            this.drawingTextBoxes = false;
        }

        private void UpdateInk() {
            // One brush is shared by all six previews; three take it as text colour and three as
            // background.
            var brush = new SolidColorBrush(this.selectedColor);
            this.Preview1.Foreground = brush;
            this.Preview2.Foreground = brush;
            this.Preview3.Foreground = brush;
            this.Preview4.Background = brush;
            this.Preview5.Background = brush;
            this.Preview6.Background = brush;
        }

        private void UpdateTransparencySlider() {
        }

        private void AlphaSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (!this.drawingAlphaSlider) {
                // Show transparency
                this.selectedColor = Color.FromArgb((byte)this.AlphaSlider.Value,
                    this.selectedColor.R, this.selectedColor.G, this.selectedColor.B);
                this.UpdateInk();
                this.UpdateTextBoxes();
            }
        }

        private void UpdateDarkSlider() {
            // Skipped while the dark slider itself is moving, so the baseline stays fixed during a
            // drag.
            if (!this.movingDarkSlider) {
                this.drawingDarkSlider = true;
                try {
                    //Need to hold picked colour as original and modified
                    int newValue = 255 - ((this.selectedColor.R + this.selectedColor.G + this.selectedColor.B) / 3);
                    this.DarkSlider.Value = newValue;
                    this.keptDarkValue = newValue;
                    // The current colour becomes the new baseline for later slider moves.
                    this.selectedColorDark = this.selectedColor;
                } catch {
                }
                this.drawingDarkSlider = false;
            }
        }

        private void DarkSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (!this.drawingDarkSlider) {
                // Change colour dark
                movingDarkSlider = true;
                try {
                    // Below the baseline the colour is lightened, above it the colour is darkened,
                    // and at exactly the baseline nothing changes.
                    if (this.DarkSlider.Value < this.keptDarkValue) {
                        //Increase stronger
                        double delLevel = (((double)keptDarkValue - this.DarkSlider.Value) / (double)keptDarkValue); // From 0 to +1;
                        // Moves each channel that fraction of the way towards 255; from
                        // (200,100,30) at 0.31, red becomes 200+17=217, green 100+48=148 and blue
                        // 30+69=99.
                        int levelChannel = (int)(((double)(255 - selectedColorDark.R) * delLevel)) + selectedColorDark.R;
                        if (levelChannel > 255) {
                            levelChannel = 255;
                        }
                        this.selectedColor.R = (byte)levelChannel;
                        levelChannel = (int)(((double)(255 - selectedColorDark.G) * delLevel)) + selectedColorDark.G;
                        if (levelChannel > 255) {
                            levelChannel = 255;
                        }
                        this.selectedColor.G = (byte)levelChannel;
                        levelChannel = (int)(((double)(255 - selectedColorDark.B) * delLevel)) + selectedColorDark.B;
                        if (levelChannel > 255) {
                            levelChannel = 255;
                        }
                        this.selectedColor.B = (byte)levelChannel;
                        // Raising the flag ignores any slider change that SetColour triggers; the
                        // movingDarkSlider flag already keeps the baseline unchanged.
                        this.drawingDarkSlider = true;
                        this.SetColour(this.selectedColor);
                        this.drawingDarkSlider = false;
                    } else if (this.DarkSlider.Value > this.keptDarkValue) {
                        // The fraction of the way from the baseline towards 255; with a baseline
                        // of 145 and the slider at 200 it is 55/110=0.5.
                        double delLevel = (this.DarkSlider.Value - (double)this.keptDarkValue) / ((double)255 - (double)this.keptDarkValue); // From 0 to +1;
                        // Scales each channel down towards 0 by that fraction; at 0.5,
                        // (200,100,30) becomes (100,50,15).
                        int levelChannel = (int)selectedColorDark.R - (int)(((double)selectedColorDark.R) * delLevel);
                        if (levelChannel < 0) {
                            levelChannel = 0;
                        }
                        this.selectedColor.R = (byte)levelChannel;
                        levelChannel = (int)selectedColorDark.G - (int)(((double)selectedColorDark.G) * delLevel);
                        if (levelChannel < 0) {
                            levelChannel = 0;
                        }
                        this.selectedColor.G = (byte)levelChannel;
                        levelChannel = (int)selectedColorDark.B - (int)(((double)selectedColorDark.B) * delLevel);
                        if (levelChannel < 0) {
                            levelChannel = 0;
                        }
                        this.selectedColor.B = (byte)levelChannel;
                        this.drawingDarkSlider = true;
                        this.SetColour(this.selectedColor);
                        this.drawingDarkSlider = false;
                    }
                } catch {
                }
                // Cleared outside the try so that a failure inside cannot leave UpdateDarkSlider
                // permanently skipped.
                movingDarkSlider = false;
            }
        }

        private void CanvImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.IsMouseDown = true;
        }

        private void CanvImage_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.IsMouseDown = false;
        }

        private void ShowSelectedColourPos() {
            if (this.coloursImage == null) {
                return;
            }
            try {
                Color currentColoursWpf = this.selectedColor;
                // The starting value of 1000 exceeds the largest possible distance of 3×255=765,
                // so the first sampled pixel always replaces it.
                int minNorm = 1000; int xMin = -1; int yMin = -1;
                //Limit no. x2 pixels as wpf purges
                for (int y = 0; y < this.imageHeight; y += 2) {
                    for (int x = 0; x < this.imageWidth; x += 2) {
                        PixelColor pc = this.coloursImage[y, x];
                        // Distance is the sum of absolute channel differences; for the selected
                        // colour (200,100,30) against the pixel (190,110,30) it is 10+10+0=20.
                        int norm = Math.Abs(currentColoursWpf.R - pc.Red) + Math.Abs(currentColoursWpf.G - pc.Green)
                            + Math.Abs(currentColoursWpf.B - pc.Blue);
                        if (norm == 0) {
                            minNorm = 0;
                            xMin = x;
                            yMin = y;
                            // The break leaves only the current row, so an exact match in a later
                            // sampled row replaces this position.
                            break;
                        }
                        if (norm < minNorm) {
                            minNorm = norm; xMin = x; yMin = y;
                        }
                    }
                }
                // When nothing was sampled, the coordinates stay at -1 and the marker is placed at
                // -6.
                this.ellipsePixel.SetValue(Canvas.LeftProperty, ((double)xMin) - 5);
                this.ellipsePixel.SetValue(Canvas.TopProperty, ((double)yMin) - 5);
                this.CanvImage.InvalidateVisual();
            } catch {
            }
        }

        private PixelColor[,] GetPixels(BitmapSource bs) {
            // The sizes are recorded even when the copy below fails, and the mouse bounds check
            // relies on them.
            this.imageWidth = bs.PixelWidth;
            this.imageHeight = bs.PixelHeight;
            // The buffer assumes four bytes per pixel.
            byte[] pixels = new byte[this.imageWidth * this.imageHeight * 4];
            try {
                //Blue Green Red Alpha byte order
                int stride = bs.PixelWidth * ((bs.Format.BitsPerPixel + 7) / 8);
                bs.CopyPixels(pixels, stride, 0);
            } catch {
                // A failed copy returns null, so SetColour tries again on its next call.
                return null;
            }
            //Convert 1D array to 2D
            PixelColor[,] pca = new PixelColor[this.imageHeight, this.imageWidth];
            int k = 0;
            for (int ih = 0; ih < this.imageHeight; ih++) {
                for (int iw = 0; iw < this.imageWidth; iw++) {
                    // Consumes four consecutive bytes per pixel in blue, green, red, alpha order,
                    // row after row.
                    PixelColor pc = new PixelColor {
                        Blue = pixels[k++],
                        Green = pixels[k++],
                        Red = pixels[k++],
                        Alpha = pixels[k++]
                    };
                    pca[ih, iw] = pc;
                }
            }
            return pca;
        }

        /// <summary>
        /// Every setter in this class passes its name explicitly, so the caller-name default is
        /// only used by calls that omit the argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null) {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
