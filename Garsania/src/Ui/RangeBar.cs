/*
 * Draws a horizontal bar, two handles and an optional tick scale. Values are turned into pixels by
 * ValueToPosition and back by PositionToValue, so painting and mouse input share one scale. The
 * drag state lives in _draggedHandle: OnMouseDown picks a handle, OnMouseMove moves it while one
 * is set, and OnMouseUp clears it. MoveHandle is the only place where input changes the range; it
 * keeps the minimum at or below the maximum and raises RangeChanging only when a value actually
 * changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garsania.Ui
{
    /// <summary>
    /// A bar over the scale TotalMinimum..TotalMaximum with two handles that mark the selected
    /// range RangeMinimum..RangeMaximum. Dragging a handle changes the range and raises
    /// RangeChanging on every step.
    /// </summary>
    public class RangeBar : UserControl
    {
        public enum RangeBarOrientation
        {
            Horizontal
        }

        public enum TopBottomOrientation
        {
            Bottom
        }

        public delegate void RangeChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised once per changed value while a handle moves, after the repaint is requested; no
        /// separate event marks the end of a drag.
        /// </summary>
        public event RangeChangedEventHandler RangeChanging;

        /// <summary>
        /// The defaults give a range of 0..10 on a 0..100 scale with 10 divisions, so there is a
        /// tick every 10.
        /// </summary>
        private int _rangeMinimum;
        private int _rangeMaximum = 10;
        private int _totalMinimum;
        private int _totalMaximum = 100;
        private int _divisionNum = 10;
        /// <summary>
        /// Heights are in pixels. The mark height sets the handle height and where the scale
        /// starts, and the bar is centered within it.
        /// </summary>
        private int _heightOfBar = 8;
        private int _heightOfMark = 20;
        private int _heightOfTick = 3;
        private Color _innerColor = Color.LightBlue;
        private RangeBarOrientation _orientation = RangeBarOrientation.Horizontal;
        private TopBottomOrientation _scaleOrientation = TopBottomOrientation.Bottom;

        // 0 = no handle dragged, 1 = minimum handle, 2 = maximum handle
        private int _draggedHandle;

        public RangeBar()
        {
            // Double buffering with all painting in WM_PAINT keeps dragging free of flicker, and
            // ResizeRedraw repaints on resize because every position depends on Width.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The setters store the value as given and do not clamp, because the designer sets the
        /// range before the total scale. Dragging keeps the range inside the scale.
        /// </summary>
        public int RangeMinimum
        {
            get => _rangeMinimum;
            set { _rangeMinimum = value; Invalidate(); }
        }

        public int RangeMaximum
        {
            get => _rangeMaximum;
            set { _rangeMaximum = value; Invalidate(); }
        }

        public int TotalMinimum
        {
            get => _totalMinimum;
            set { _totalMinimum = value; Invalidate(); }
        }

        public int TotalMaximum
        {
            get => _totalMaximum;
            set { _totalMaximum = value; Invalidate(); }
        }

        /// <summary>
        /// Number of scale divisions; the scale shows DivisionNum + 1 ticks with their values.
        /// </summary>
        public int DivisionNum
        {
            get => _divisionNum;
            set { _divisionNum = value; Invalidate(); }
        }

        public int HeightOfBar
        {
            get => _heightOfBar;
            set { _heightOfBar = value; Invalidate(); }
        }

        public int HeightOfMark
        {
            get => _heightOfMark;
            set { _heightOfMark = value; Invalidate(); }
        }

        public int HeightOfTick
        {
            get => _heightOfTick;
            set { _heightOfTick = value; Invalidate(); }
        }

        public Color InnerColor
        {
            get => _innerColor;
            set { _innerColor = value; Invalidate(); }
        }

        public RangeBarOrientation Orientation
        {
            get => _orientation;
            set { _orientation = value; Invalidate(); }
        }

        public TopBottomOrientation ScaleOrientation
        {
            get => _scaleOrientation;
            set { _scaleOrientation = value; Invalidate(); }
        }

        /// <summary>
        /// The handles are half a mark wide, so the bar leaves that much room at both ends.
        /// </summary>
        private int MarkWidth => Math.Max(4, _heightOfMark / 2);

        /// <summary>
        /// The bar is inset by half a mark on each side, so a handle at either end stays fully
        /// visible. For example, HeightOfMark 20 gives MarkWidth 10, so the bar starts at x=5 and
        /// is 200 pixels long on a control 210 pixels wide.
        /// </summary>
        private int BarStart => MarkWidth / 2;

        private int BarLength => Math.Max(1, Width - MarkWidth);

        /// <summary>
        /// Held to at least 1 so an empty or inverted scale cannot divide by zero in the mappings.
        /// </summary>
        private int TotalSpan => Math.Max(1, _totalMaximum - _totalMinimum);

        /// <summary>
        /// Linear map rounded to the nearest pixel. With a scale of 0..100, BarStart 5 and
        /// BarLength 200, the value 25 lands at 5 + 25*200/100 = 55.
        /// </summary>
        private int ValueToPosition(int value)
        {
            return BarStart + (int)Math.Round((double)(value - _totalMinimum) * BarLength / TotalSpan);
        }

        /// <summary>
        /// The inverse of ValueToPosition, clamped to the total scale. Pixel 55 gives
        /// round((55-5)*100/200) = 25, and a pointer left of the bar gives TotalMinimum.
        /// </summary>
        private int PositionToValue(int position)
        {
            var value = _totalMinimum + (int)Math.Round((double)(position - BarStart) * TotalSpan / BarLength);
            return Math.Max(_totalMinimum, Math.Min(_totalMaximum, value));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;

            // Centers the bar in the mark height: a mark of 20 and a bar of 8 put its top at y=6.
            var barTop = (_heightOfMark - _heightOfBar) / 2;
            var minPosition = ValueToPosition(_rangeMinimum);
            var maxPosition = ValueToPosition(_rangeMaximum);

            // bar, then the selected part of it
            using (var outerBrush = new SolidBrush(ForeColor))
            using (var innerBrush = new SolidBrush(_innerColor))
            {
                g.FillRectangle(outerBrush, BarStart, barTop, BarLength, _heightOfBar);
                // The selected part spans from the minimum handle to the maximum one. A negative
                // width, as when the setters put RangeMinimum above RangeMaximum, is drawn as
                // nothing.
                g.FillRectangle(innerBrush, minPosition, barTop, Math.Max(0, maxPosition - minPosition), _heightOfBar);
            }
            g.DrawRectangle(SystemPens.ControlDarkDark, BarStart, barTop, BarLength, _heightOfBar);

            // handles
            foreach (var position in new[] { minPosition, maxPosition })
            {
                // Each handle is centered on its position and is one pixel shorter than the mark,
                // so its outline ends within the mark height.
                var mark = new Rectangle(position - MarkWidth / 2, 0, MarkWidth, _heightOfMark - 1);
                g.FillRectangle(SystemBrushes.Control, mark);
                g.DrawRectangle(SystemPens.ControlDarkDark, mark);
            }

            // scale below the bar: ticks and their values
            if (_divisionNum <= 0)
            {
                // Zero or fewer divisions draw no scale, which also keeps the loop below from
                // dividing by zero.
                return;
            }

            var tickTop = _heightOfMark + 1;
            using (var pen = new Pen(ForeColor))
            using (var textBrush = new SolidBrush(ForeColor))
            {
                for (var i = 0; i <= _divisionNum; i++)
                {
                    // Tick values are spread evenly and rounded: a scale of 0..100 with 3
                    // divisions gives 0, 33, 67 and 100, each placed by the same mapping as the
                    // handles.
                    var value = _totalMinimum + (int)Math.Round((double)TotalSpan * i / _divisionNum);
                    var position = ValueToPosition(value);
                    g.DrawLine(pen, position, tickTop, position, tickTop + _heightOfTick);

                    var text = value.ToString();
                    var textWidth = g.MeasureString(text, Font).Width;
                    // Each label is centered under its tick but kept inside the control, so the
                    // end labels shift inward instead of being cut off.
                    var textLeft = Math.Max(0, Math.Min(Width - textWidth, position - textWidth / 2));
                    g.DrawString(text, Font, textBrush, textLeft, tickTop + _heightOfTick + 1);
                }
            }
        }

        /// <summary>
        /// A press grabs the nearer handle and moves it to the pointer; with both handles at the
        /// same place, a press before them grabs the minimum and one after them the maximum.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            var position = e.X;
            var minDistance = Math.Abs(position - ValueToPosition(_rangeMinimum));
            var maxDistance = Math.Abs(position - ValueToPosition(_rangeMaximum));
            // Equal distances occur when both handles share a spot and also exactly midway between
            // two separate handles. In the midway case the press is not before the minimum, so the
            // maximum is taken.
            if (minDistance == maxDistance)
            {
                _draggedHandle = position < ValueToPosition(_rangeMinimum) ? 1 : 2;
            }
            else
            {
                _draggedHandle = minDistance < maxDistance ? 1 : 2;
            }

            // The grabbed handle jumps to the press point at once, so a single click can change
            // the range and raise RangeChanging.
            MoveHandle(position);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_draggedHandle != 0)
            {
                MoveHandle(e.X);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing any mouse button ends the drag, not only the left one.
            _draggedHandle = 0;
        }

        /// <summary>
        /// The minimum is capped at the current maximum and the maximum is floored at the current
        /// minimum, so the handles can meet but never cross. For example, with a range of 20..40,
        /// dragging the minimum to 60 stops it at 40. An unchanged value returns early, so small
        /// moves within one value step neither repaint nor raise the event.
        /// </summary>
        private void MoveHandle(int position)
        {
            var value = PositionToValue(position);
            if (_draggedHandle == 1)
            {
                value = Math.Min(value, _rangeMaximum);
                if (value == _rangeMinimum)
                {
                    return;
                }
                _rangeMinimum = value;
            }
            else
            {
                value = Math.Max(value, _rangeMinimum);
                if (value == _rangeMaximum)
                {
                    return;
                }
                _rangeMaximum = value;
            }

            Invalidate();
            RangeChanging?.Invoke(this, EventArgs.Empty);
        }
    }
}
