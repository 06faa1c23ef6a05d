/*
 * Extends PictureBox so that mouse positions on the control map back to pixel coordinates of the
 * displayed image, are reported through an event, and can drag out a selection rectangle. A
 * pseudo-color palette can also be applied to indexed images. CalculateScaleParameters derives one
 * fit-to-control scale and centering offsets, and the size, location, load and invalidate handlers
 * rerun it so ViewerToImagePoint and ImageToViewerRectangle use the current layout. Mouse down,
 * move and up drive the selection state, and each move also raises the information event.
 * UpdatePalette remaps an indexed image's palette through the lookup table between given bounds.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Garsania.Ui
{
    /// <summary>
    /// Establishes a <see cref="System.Windows.Forms.PictureBox"/> control with extended functionality.  Includes image
    /// mouse tracking and color palate.
    /// </summary>
    public sealed class GarsaniaPictureBox : System.Windows.Forms.PictureBox
    {
        #region Private Properties

        /// <summary>
        /// Working palette read from the image, edited, and written back in UpdatePalette; it is
        /// not used elsewhere.
        /// </summary>
        private System.Drawing.Imaging.ColorPalette _palette;

        /// <summary>
        /// Rows of red, green, blue triples filled once by the constructor; UpdatePalette reads row
        /// 0 and row 255 as the clamp colors and rows in between for in-bound values.
        /// </summary>
        private int[,] _lookupTable;

        /// <summary>
        /// Starts at 1 so that, with zero offsets, the point and rectangle conversions pass
        /// coordinates through unchanged until CalculateScaleParameters runs with an image.
        /// </summary>
        private float _imageScale = 1;

        // Public event arguments
        private GarsaniaPictureBoxEventArgs _args;
        
        // Indicates when user is selecting a region on the image.
        private bool _isSelecting;

        // Point begins and end when user drags the mouse across the image.
        private int _x0, _y0, _x1, _y1;

        /// <summary>
        /// Public struct field, so OnMouseMove can set its members in place; callers reading it get
        /// a copy, in control coordinates rather than image coordinates.
        /// </summary>
        public Rectangle Selection;

        // The control's fixed width and height - (via property).
        private float _fWidth, _fHeight;

        // The images fixed width and height - (via property).
        private float _fImageWidth, _fImageHeight;
        
        // The image control's width and height relative to the original image
        private float _imageX, _imageY;
        /// <summary>
        /// Per-axis ratios of control size to image size; the smaller one becomes _imageScale so
        /// the whole image fits.
        /// </summary>
        private float _imageScaleX, _imageScaleY;
        /// <summary>
        /// Margins that center the scaled image inside the control along each axis.
        /// </summary>
        private float _offsetX, _offsetY;
        /// <summary>
        /// Image size after scaling, in control pixels.
        /// </summary>
        private float _scaledWidth, _scaledHeight;

        #endregion
        
        #region Public Properties

        /// <summary>
        /// Public image information argument object.
        /// </summary>
        public GarsaniaPictureBoxEventArgs Args
        {
            // The same instance is reused for every event, so a subscriber keeping this reference
            // sees the values of later moves.
            get => _args; set => _args = value;
        }
        
        #endregion

        #region Public Events

        /// <summary>
        /// Creates a public facing delegate of custom event information types.
        /// <see cref="GarsaniaPictureBoxEventArgs"/>
        /// </summary>
        public event PictureBoxInformationEvent PictureBoxInformationEvent;

        #endregion
        
        #region Public Functions

        /// <summary>
        /// Hooks each layout-related event to CalculateScaleParameters so the mapping follows any
        /// resize, move, finished asynchronous load or repaint request.
        /// </summary>
        public GarsaniaPictureBox()
        {
            // Double buffering keeps the per-move Refresh calls during a drag from flickering.
            DoubleBuffered = true;
            CreateLookupTable();
            SizeChanged += GarsaniaPictureBox_SizeChanged;
            LoadCompleted += GarsaniaPictureBox_LoadCompleted;
            Invalidated += GarsaniaPictureBox_Invalidated;
            LocationChanged += GarsaniaPictureBox_LocationChanged;
            _args = new GarsaniaPictureBoxEventArgs();
            Selection = new Rectangle();
        }
       
        private void GarsaniaPictureBox_LocationChanged(object sender, System.EventArgs e)
        {
            CalculateScaleParameters();
        }

        /// <summary>
        /// Invalidated also fires from UpdatePalette and Refresh, so the mapping is recomputed on
        /// those repaints too.
        /// </summary>
        private void GarsaniaPictureBox_Invalidated(object sender, InvalidateEventArgs e)
        {
            CalculateScaleParameters();
        }

        private void GarsaniaPictureBox_LoadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            CalculateScaleParameters();
        }

        private void GarsaniaPictureBox_SizeChanged(object sender, System.EventArgs e)
        {
            CalculateScaleParameters();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The return value is ignored; the call is made for its side effect on _imageX and
            // _imageY. With no image those fields keep their previous values, so the event then
            // reports stale image coordinates.
            ViewerToImagePoint(e.X, e.Y);
            
            // Convert.ToInt32 on a float rounds to the nearest integer, with halves going to the
            // even neighbor, rather than truncating.
            _args.ImgX = System.Convert.ToInt32(_imageX);
            _args.ImgY = System.Convert.ToInt32(_imageY);
            _args.DispX = e.X;
            _args.DispY = e.Y;

            // Raised on every move, whether or not a selection is in progress.
            PictureBoxInformationEvent?.Invoke(this, _args);
            
            // Outside a drag the selection is cleared on each move, so it only holds a value while
            // the button is down.
            if (!_isSelecting)
            {
                Selection.X = 0;
                Selection.Y = 0;
                Selection.Width = 0;
                Selection.Height = 0;
            }
            else
            {
                _x1 = e.X;
                _y1 = e.Y;

                //-----------------------------------------------------------
                // Selection Rectangle: Points of Interest at left, top, & width of user selected region
                Selection.X = _x0;
                // Width and height become negative when the drag goes left or up from the press
                // point; they are stored as they are.
                Selection.Y = _y0;
                Selection.Width  = _x1 - _x0;
                Selection.Height = _y1 - _y0;

                /*
                 
                 *** Selecting a region in image ***



                 ^^^^^^^^^^^^^^^^^^^^^         
                 | X0,Y0              |
                 | Left                |
                 |  #########################
                 |  #                       #
                 |  #                       #
                 |  #                       #
                 |  #                       #
                 |  #                       #
                 |  #                   X1,Y1#
                 |  #########################
                 |  Width
                 |
                 |
                 

                 *** --------------------------------------------------- ***
                */
                Refresh();
            }

            // The base call raises the standard MouseMove event after the custom event has fired.
            base.OnMouseMove(e);
        }
        
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends the drag; the next move then clears Selection.
            _isSelecting = false;

            base.OnMouseUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _isSelecting = true;

            // The press point becomes the fixed corner of the selection, in control coordinates.
            _x0 = e.X;
            _y0 = e.Y;

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Calculates the image coordinates from a point clicked on the <see cref="PictureBox"/>.
        /// </summary>
        /// <param name="x">X coordinate location on the image.</param>
        /// <param name="y">Y coordinate location on the image.</param>
        /// <returns>New image point instance.</returns>
        public Point ViewerToImagePoint(int x, int y)
        {
            if (Image == null)
                return new Point();
           
            // Inverse of the fit mapping: remove the centering margin, then undo the scale. With a
            // 400x300 control and an 800x400 image, the scale is 0.5 and offsetY is 50, so control
            // point (200,150) becomes image point (400,200).
            _imageX = (x - _offsetX) / _imageScale;
            _imageY = (y - _offsetY) / _imageScale;

            return new Point(System.Convert.ToInt32(_imageX), System.Convert.ToInt32(_imageY));
        }

        /// <summary>
        /// Calculates a relative rectangle size of the <see cref="PictureBox"/> relative to the loaded image.
        /// </summary>
        /// <param name="rect">User defined rectangle.</param>
        /// <returns>One scaled rectangle.</returns>
        public RectangleF ImageToViewerRectangle(RectangleF rect)
        {
            // Forward mapping, the inverse of ViewerToImagePoint: scale from image pixels and then
            // add the centering margin. Using the same numbers, image rectangle (400,200,100,100)
            // becomes (200,150,50,50).
            float x = rect.Left   * _imageScale + _offsetX;
            float y = rect.Top    * _imageScale + _offsetY;
            float w = rect.Width  * _imageScale;
            float h = rect.Height * _imageScale;

            return new RectangleF(x, y, w, h);
        }

        /// <summary>
        /// Calculates several parameters used for mapping image points to <see cref="PictureBox"/> points.
        /// </summary>
        public void CalculateScaleParameters()
        {
            // Without an image the previous scale and offsets are kept.
            if (Image == null) return;

            _fWidth         = Width;
            _fHeight        = Height;
            _fImageWidth    = Image.Width;
            _fImageHeight   = Image.Height;
            _imageScaleX    = _fWidth / _fImageWidth;
            _imageScaleY    = _fHeight / _fImageHeight;
            // Taking the smaller ratio fits the whole image. For a 400x300 control and an 800x400
            // image, the ratios are 0.5 and 0.75, so the scale is 0.5 and the scaled size is
            // 400x200. That gives offsetX 0 and offsetY 50.
            _imageScale     = System.Math.Min(_imageScaleX, _imageScaleY);
            _scaledWidth    = _fImageWidth * _imageScale;
            _scaledHeight   = _fImageHeight * _imageScale;
            _offsetX        = (_fWidth - _scaledWidth) / 2;
            _offsetY        = (_fHeight - _scaledHeight) / 2;
        }

        private void CreateLookupTable()
        {
            _lookupTable = new int[,]{{0,0,31},{0,0,46},{0,0,77},{0,0,93},{0,0,124},{0,0,140},{0,0,171},
            {0,0,187},{0,0,218},{0,0,234},{0,1,255},{0,4,253},{0,10,250},{0,13,249},{0,19,246},{0,22,245},
            {0,28,242},{0,30,240},{0,36,237},{0,39,236},{0,45,233},{0,48,232},{0,51,230},{0,54,229},{0,57,227},
            {0,62,225},{0,65,223},{0,68,222},{0,74,219},{0,77,217},{0,83,215},{0,86,213},{0,91,210},{0,94,209},
            {0,100,206},{0,109,202},{0,112,200},{0,118,197},{0,120,196},{0,126,193},{0,128,190},{0,131,182},
            {0,133,175},{0,136,167},{0,137,163},{0,140,155},{0,141,151},{0,144,143},{0,148,131},{0,149,127},
            {0,152,120},{0,154,112},{0,156,108},{0,158,100},{0,160,96},{0,162,88},{0,164,84},{0,166,77},{0,170,65},
            {0,173,57},{0,174,53},{0,177,45},{0,178,41},{0,181,33},{0,182,30},{0,184,22},{0,186,18},{0,188,10},
            {0,190,6},{0,192,0},{2,192,0},{5,193,0},{7,193,0},{10,194,0},{15,195,0},{16,196,0},{20,196,0},
            {21,197,0},{26,198,0},{29,199,0},{31,199,0},{34,200,0},{36,200,0},{39,201,0},{40,202,0},{45,203,0},
            {48,204,0},{50,204,0},{53,205,0},{55,205,0},{58,206,0},{63,207,0},{64,207,0},{67,208,0},{69,209,0},
            {74,209,0},{75,210,0},{77,211,0},{80,211,0},{82,212,0},{85,213,0},{87,213,0},{90,214,0},{91,214,0},
            {94,215,0},{99,216,0},{101,217,0},{104,217,0},{106,218,0},{109,219,0},{114,220,0},{115,220,0},
            {118,221,0},{120,221,0},{123,222,0},{128,223,0},{130,224,0},{133,224,0},{134,225,0},{137,226,0},
            {139,226,0},{142,227,0},{147,228,0},{149,228,0},{152,229,0},{153,230,0},{157,230,0},{158,231,0},
            {161,232,0},{166,233,0},{168,233,0},{171,234,0},{173,234,0},{176,235,0},{181,236,0},{182,237,0},
            {185,237,0},{187,238,0},{190,239,0},{195,240,0},{196,240,0},{200,241,0},{204,242,0},{206,243,0},
            {209,243,0},{211,244,0},{214,244,0},{216,245,0},{219,246,0},{220,246,0},{224,246,0},{224,247,0},
            {227,248,0},{232,249,0},{232,249,0},{236,250,0},{238,250,0},{241,251,0},{243,252,0},{246,252,0},
            {247,253,0},{251,254,0},{252,254,0},{255,254,0},{255,248,0},{255,246,0},{255,242,0},{255,240,0},
            {255,235,0},{255,233,0},{255,227,0},{255,225,0},{255,221,0},{255,218,0},{255,210,0},{255,206,0},
            {255,204,0},{255,199,0},{255,197,0},{255,193,0},{255,191,0},{255,187,0},{255,185,0},{255,180,0},
            {255,178,0},{255,174,0},{255,172,0},{255,168,0},{255,166,0},{255,162,0},{255,159,0},{255,155,0},
            {255,153,0},{255,149,0},{255,147,0},{255,143,0},{255,140,0},{255,136,0},{255,134,0},{255,130,0},
            {255,128,0},{255,121,0},{255,117,0},{255,115,0},{255,111,0},{255,109,0},{255,105,0},{255,102,0},
            {255,98,0},{255,96,0},{255,92,0},{255,86,0},{255,83,0},{255,79,0},{255,77,0},{255,73,0},{255,69,0},
            {255,65,0},{255,62,0},{255,58,0},{255,56,0},{255,52,0},{255,50,0},{255,46,0},{255,43,0},{255,39,0},
            {255,37,0},{255,33,0},{255,31,0},{255,24,0},{255,20,0},{255,18,0},{255,14,0},{255,12,0},{255,8,0},
            {255,5,0},{255,1,0},{255,5,5},{255,24,24},{255,33,33},{255,52,52},{255,61,61},{255,79,79},
            {255,88,88},{255,107,107},{255,116,116},{255,144,144},{255,153,153},{255,171,171},{255,181,181},
            {255,199,199},{255,208,208},{251,218,217},{231,211,207},{236,232,228},{255,254,254}};
        }
        
        /// <summary>
        /// Sets the pseudo color table and shifts cubed images based on supplied min and max bounds.
        /// </summary>
        /// <param name="lower">Image minimum clip value.</param>
        /// <param name="upper">Image maximum clip value.</param>
        public void UpdatePalette(int lower, int upper)
        {
            // Nothing to recolor without an image.
            if (Image == null) return;

            // Image.Palette hands back a copy, which is why the edited palette is assigned back at
            // the end.
            _palette = Image.Palette;
            // Images whose palette has fewer than 256 entries, including non-indexed images with
            // no entries, are left unchanged.
            if (_palette.Entries.Length < 256) return;

            // 255 / (the difference between upper and lower) = shift factor
            float shift = 255.0f / (upper - lower);  
            // The accumulator is advanced before each use, so the first in-bound entry takes row
            // (int)shift and not row 0.
            float shiftIndex = 0.0f;

            // Walks all 256 palette indices. For lower 50 and upper 100, shift is 5.1: index 51
            // uses row 5, index 99 uses row 249 (49 steps give 249.9), indices up to 50 use row 0,
            // and indices from 100 use row 255.
            for (int i = 0; i < 256; i++)
            {
                // The bounds themselves are excluded here and fall to the clamp branches below.
                if (i > lower && i < upper) // In bounds
                {
                    shiftIndex += shift;

                    _palette.Entries[i] = Color.FromArgb( _lookupTable[(int)shiftIndex, 0], 
                                                          _lookupTable[(int)shiftIndex, 1], 
                                                          _lookupTable[(int)shiftIndex, 2] );
                }
                else if (i <= lower) // Under lower limit
                {
                    _palette.Entries[i] = Color.FromArgb( _lookupTable[0, 0], 
                                                          _lookupTable[0, 1], 
                                                          _lookupTable[0, 2] );
                }
                else if (i >= upper) // Over upper limit
                {
                    _palette.Entries[i] =  Color.FromArgb( _lookupTable[255, 0], 
                                                           _lookupTable[255, 1], 
                                                           _lookupTable[255, 2] );
                }
            }
            
            // Writing the palette back is what applies the edits to the image.
            Image.Palette = _palette;

            // Requests a repaint so the new colors show; the Invalidated handler also recomputes
            // the scale parameters.
            Invalidate();
        }
        #endregion

    }
}
