/*
 * Holds one timeline marker: its time, selection and visibility flags, and hit rectangle.
 */
using System;
using System.Windows;


namespace TimeLine
{
    public class TimeEvent
    {
        public TimeSpan time;
        public bool selected;
        public bool visible;

        public Rect rc;

        public TimeEvent()
        {
        }
    }
}
