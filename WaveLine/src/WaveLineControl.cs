/*
 * Draws a scrolling bar-graph view of a list of sample values on a WPF canvas. Callers pass in
 * data with SetData and move the visible window with SetDatPos, from any thread. Both calls run on
 * the UI thread, store the value and request a repaint unless DoNotVisualise is set. OnRender then
 * draws up to WAVE_VISIBLE_SAMPLES red vertical bars, starting at dataPos and spaced evenly across
 * the width. It also draws a black vertical marker at the window's middle.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace WaveLine
{
    public class WaveLineControl : Canvas
    {
        public static int WAVE_SAMPLES_SECOND = 10;

        /// <summary>
        /// How many bytes are required to visualize 1 second of wav?
        /// </summary>
        public static int WAVE_VISUAL_BYTES_PER_SEC = (8000 / WAVE_SAMPLES_SECOND);

        /// <summary>
        /// How many samples of wav data are visible at the same time?
        /// </summary>
        public static int WAVE_VISIBLE_SAMPLES = (WAVE_SAMPLES_SECOND * 10);

        /// <summary>
        /// Horizontal pixels per bar, recomputed on every render from the current width.
        /// </summary>
        public double step = 0.0;
        private bool _doNotVisualise;
        private List<double> _wavData;


        /// <summary>
        /// Եթե True նշանակում էր որ չի տեղի ունենալու կառուցվածքի փոփոխություն, առանց դրա նպատակահարմար չի նկարել
        /// </summary>
        public bool DoNotVisualise
        {
            get => _doNotVisualise;
            set
            {
                // Setting it back to false forces a repaint, so changes made while repainting was
                // suppressed appear.
                _doNotVisualise = value;
                if (!_doNotVisualise)
                {
                    InvalidateVisual();
                }
            }
        }

        public WaveLineControl()
        {
            Background = Brushes.White;
        }
        /// <summary>
        /// Collection of data samples to visualize as waveform.
        /// </summary>
        
        public void SetData(List<double> xList)
        {

            // Dispatcher.Invoke blocks the caller until the UI thread has run the call, so the
            // field write and the invalidation happen on the UI thread.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => SetData(xList));
                return;
            }
            // The list reference is kept, not copied, so later changes to the list show on the
            // next render.
            _wavData = xList;
            if (!_doNotVisualise)
            {
                InvalidateVisual();
            }
        }

        public int dataPos;
        public void SetDatPos(int pos)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => SetDatPos(pos));
                return;
            }
            // Index of the first sample drawn; the window covers dataPos up to dataPos + 99.
            dataPos = pos;
            if (!_doNotVisualise)
            {
                InvalidateVisual();
            }
        }

        public const double cPaddingLeft = 5;
        public const double cPaddingRight = 0;
        public const double cPaddingBottom = 2;
        public const double cMarkerLength = 10;

        protected override void OnRender(DrawingContext xDrawingContext)
        {
            base.OnRender(xDrawingContext);
            if (_doNotVisualise)
            {
                return;
            }
            if (_wavData == null || _wavData.Count == 0)
            {
                return;
            }

            const double x1 = cPaddingLeft;
            var x2 = ActualWidth - cPaddingRight;
            var y = ActualHeight - cPaddingBottom;

            var actWidth = ActualWidth - cPaddingLeft - cPaddingRight;

            var firstPoint = new Point(x1, y);
            var secondPoint = new Point(x2, y);
            // For example, ActualWidth 505 gives actWidth 500 and step 5.
            step = actWidth / WAVE_VISIBLE_SAMPLES;

            var blackPen = new Pen(Brushes.Black, 1);
            blackPen.DashStyle = DashStyles.Solid;

            // A pen width of step - 1 leaves a one-pixel gap between bars, so bars are 4 pixels
            // wide in that example.
            var pen = new Pen(Brushes.Red, step - 1);
            pen.DashStyle = DashStyles.Solid;

            var end = dataPos + WAVE_VISIBLE_SAMPLES;
            var stepIndex = 0;
            // The loop stops at the end of the data, so a window near the end draws fewer bars.
            for (var i = dataPos; i < _wavData.Count && i < end; ++i)
            {
                double xstep = step * stepIndex + x1;
                firstPoint = new Point(xstep, y);
                // Sample values are pixel heights measured up from the baseline, because y grows
                // downward in WPF.
                secondPoint = new Point(xstep, y - _wavData[i]);
                xDrawingContext.DrawLine(pen, firstPoint, secondPoint);
                stepIndex++;
            }

            // The marker sits half a window in, at 5 + 5 * 50 = 255 in the example, and runs from
            // the baseline to the top edge.
            firstPoint = new Point((step * WAVE_VISIBLE_SAMPLES / 2) + x1, y);
            secondPoint = new Point((step * WAVE_VISIBLE_SAMPLES / 2) + x1, 0);
            xDrawingContext.DrawLine(blackPen, firstPoint, secondPoint);
        }

        private void DrawLine(double x1, double x2, double y1, double y2)
        {
            // Unlike the drawing in OnRender, this adds a persistent Line child to the Canvas,
            // which stays until it is removed.
            var line = new Line();
            line.Stroke = Brushes.LightSteelBlue;

            line.X1 = x1;
            line.X2 = x2;
            line.Y1 = y1;
            line.Y2 = y2;
            line.HorizontalAlignment = HorizontalAlignment.Left;
            line.VerticalAlignment = VerticalAlignment.Center;
            line.StrokeThickness = 1;
            Children.Add(line);
        }
    }
}
