/*
 * Draws a horizontal timeline of tick marks on a canvas and lets callers add, remove, select and
 * hit-test them by time. Events live in one list that Add keeps sorted. OnRender scales each
 * visible event between the smallest and largest time in the list, so invisible events still
 * stretch the scale. OnRender also writes each visible marker's hit rectangle, which Get reads, so
 * Get only finds markers after a render. Add, Remove, Select and SetTimeSeries call
 * InvalidateVisual to schedule a redraw, and SetTimeSeries first moves itself onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace TimeLine
{
    public class TimeLineControl : Canvas
    {
        /// <summary>
        /// Add and SetTimeSeries reassign this list rather than edit it, so an outside reference to
        /// the old list stops tracking the control.
        /// </summary>
        List<TimeEvent> _TimeSeries;
        /// <summary>
        /// Stays zero until SetMaxTime sets it, so the constructor's Clear puts its upper anchor at
        /// zero.
        /// </summary>
        TimeSpan maxTime;
        Pen lPen = new Pen(Brushes.Black, 5);

        /// <summary>
        /// Replaces lPen for unselected markers from the sixth visible one onward while demo is
        /// set.
        /// </summary>
        Pen lPendemo = new Pen(Brushes.DarkGray, 5);
        Pen selPen = new Pen(Brushes.Red, 5);
        private bool demo { get; set; }
        const double cPaddingLeft = 5;
        const double cPaddingRight = 5;
        const double cPaddingBottom = 2;
        const double cMarkerLength = 10;

        public TimeLineControl()
        {
            this.Background = Brushes.White;
            demo = false;
            lPen.DashStyle = DashStyles.Solid;
            lPendemo.DashStyle = DashStyles.Solid;
            selPen.DashStyle = DashStyles.Solid;
            Clear();
        }
    
        public void Clear()
        {
            // The two invisible anchors at zero and maxTime fix the ends of the scale in OnRender
            // without drawing marks.
            _TimeSeries = new List<TimeEvent>() { new TimeEvent() { selected = false, visible = false, time = TimeSpan.Zero }, new TimeEvent() { selected = false, visible = false, time = maxTime } };
        }
        public void Add(TimeSpan ts)
        {
            
            // Adding clears any selection, so a newly added event never appears selected.
            foreach (var x in _TimeSeries)
            {
                    x.selected = false ;
            }
            _TimeSeries.Add(new TimeEvent() { selected = false, visible = true, time = ts });
            // OrderBy is stable, so events with equal times keep insertion order, and the result
            // is a new list.
            _TimeSeries = _TimeSeries.OrderBy(f => f.time).ToList();
            this.InvalidateVisual();
        }
        public void Remove(TimeSpan ts)
        {
            // Scanning from the end and stopping at the first match removes only the last event
            // with that time, and an invisible anchor with the same time can be removed too.
            for (int i = _TimeSeries.Count - 1; i >= 0; i--)
            {
                if (_TimeSeries[i].time == ts)
                {
                    try
                    {
                        _TimeSeries.RemoveAt(i);
                    }
                    catch
                    {

                    }
                    break;
                }
            }
            this.InvalidateVisual();
        }
        public TimeSpan Get(MouseButtonEventArgs e)
        {
            TimeSpan ts = new TimeSpan();
            Point mp = e.GetPosition(this);
            // Hit rectangles come from the last render, and zero is returned when no marker
            // contains the point, which Select then treats as no selection.
            foreach (TimeEvent x in _TimeSeries)
            {
                if (x.rc.Contains(mp))
                {
                    ts = x.time;
                    break;
                }
            }
            return ts;
        }

        public void SetMaxTime(TimeSpan ts)
        {
            this.maxTime = ts;
            // The anchor is appended unsorted, which does not affect scaling because OnRender uses
            // Min and Max, and no redraw is requested.
            _TimeSeries.Add(new TimeEvent() { selected = false, visible= false, time = ts });

        }


        public void SetDemo(bool IsDemo)
        {
            // Redraws only when the mode actually changes.
            if(demo!=IsDemo)
            {
                demo = IsDemo;
                this.InvalidateVisual();
            }

        }

        public void Select(TimeSpan ts)
        {
            foreach (var x in _TimeSeries)
            {
                x.selected = false;
                // Every event with an equal time becomes selected, but zero never does, which
                // matches Get's no-hit result.
                if ((x.time == ts)&&(ts!=TimeSpan.Zero))
                {
                    x.selected = true;
                }
            }
            this.InvalidateVisual();
        }
        public void SetTimeSeries(List<TimeEvent> xList)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // Invoke blocks until the UI thread has run the recursive call, which then passes
                // the access check.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    SetTimeSeries(xList);
                }));

                return;
            }
            // Only the caller's list reference is stored, so later changes the caller makes to
            // that list show up on the next render.
            _TimeSeries = xList;
            this.InvalidateVisual();
        }
        protected override void OnRender(DrawingContext xDrawingContext)
        {
            base.OnRender(xDrawingContext);

            double x1 = TimeLineControl.cPaddingLeft;
            double x2 = this.ActualWidth - TimeLineControl.cPaddingRight;
            double y = this.ActualHeight - TimeLineControl.cPaddingBottom;
            double lineWidht = this.ActualWidth - TimeLineControl.cPaddingRight - TimeLineControl.cPaddingLeft;

            Point p1 = new Point(x1, y);
            Point p2 = new Point(x2, y);

            // ----- Calc Timestep in pixels -----
            // An empty series, as SetTimeSeries or Remove can leave, has no scale and no marks.
            if (_TimeSeries.Count == 0)
            {
                return;
            }
            TimeSpan min = _TimeSeries.Min(x => x.time);
            TimeSpan max = _TimeSeries.Max(x => x.time);
            // If all times are equal, range is zero and every mark is drawn at the left end. Example:
            // times 0s, 30s, 60s on width 210 give lineWidht 200, so 30s lands at x = 105.
            double range = max.Subtract(min).TotalSeconds;

            // ----- Draw Markers -----
            int zz = 0;
            foreach (var z in _TimeSeries)
            {
                if (z.visible)
                {
                    double pX = range > 0 ? z.time.Subtract(min).TotalSeconds / range * lineWidht + x1 : x1;
                    p1 = new Point(pX, y);
                    p2 = new Point(pX, y - TimeLineControl.cMarkerLength);
                    if (z.selected)
                    {
                        xDrawingContext.DrawLine(selPen, p1, p2);
                    }
                    else
                    {
                        // zz counts the visible markers drawn so far, so with demo on, the sixth
                        // and later unselected markers use the gray pen.
                        xDrawingContext.DrawLine((zz > 4) && demo ? lPendemo : lPen, p1, p2);
                    }
                    zz++;
                    // The hit box is 5 wide, from pX-2 to pX+3, and spans the marker height, so pX
                    // 105 gives X 103.
                    z.rc.X = pX - 2;
                    z.rc.Y = y - TimeLineControl.cMarkerLength - 1;
                    z.rc.Width = 5;
                    z.rc.Height = TimeLineControl.cMarkerLength;
                }
            }
        }
    
        /// <summary>
        /// Adds a Line shape as a canvas child, which stays in the visual tree, unlike marks drawn
        /// in OnRender.
        /// </summary>
        private void DrawLine(double x1, double x2, double y1, double y2)
        {
            var line = new Line();
            line.Stroke = Brushes.LightSteelBlue;
            line.X1 = x1;
            line.X2 = x2;
            line.Y1 = y1;
            line.Y2 = y2;
            line.HorizontalAlignment = HorizontalAlignment.Left;
            line.VerticalAlignment = VerticalAlignment.Center;
            line.StrokeThickness = 3;
            Children.Add(line);
        }
    }
}
