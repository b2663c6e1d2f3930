using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using TimeLine;
using WaveLine;

namespace Example
{
    /// <summary>
    /// Hosts both controls in one window, as a program that uses them would.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var timeLine = new TimeLineControl { Height = 40 };
            timeLine.SetMaxTime(TimeSpan.FromSeconds(60));
            timeLine.Clear();
            for (int i = 1; i <= 8; i++)
            {
                timeLine.Add(TimeSpan.FromSeconds(i * 7));
            }
            // This example holds no licence, so the control runs in trial mode.
            timeLine.SetDemo(true);
            timeLine.MouseLeftButtonDown += (s, e) => timeLine.Select(timeLine.Get(e));
            timeLine.MouseRightButtonDown += (s, e) =>
            {
                // Get returns TimeSpan.Zero on a miss, and Remove would then drop the zero anchor.
                TimeSpan hit = timeLine.Get(e);
                if (hit != TimeSpan.Zero)
                {
                    timeLine.Remove(hit);
                }
            };

            var waveLine = new WaveLineControl { Height = 100 };
            var samples = new List<double>();
            for (int i = 0; i < 400; i++)
            {
                samples.Add(45 + 40 * Math.Sin(i / 8.0));
            }
            waveLine.SetData(samples);
            waveLine.MouseLeftButtonDown += (s, e) => waveLine.DoNotVisualise = !waveLine.DoNotVisualise;

            var panel = new StackPanel();
            panel.Children.Add(timeLine);
            panel.Children.Add(waveLine);
            var window = new Window { Title = "Example", Width = 520, Height = 200, Content = panel };

            // A player would feed the position from its own thread; this timer's thread stands in for it.
            int position = 0;
            using (new Timer(_ => waveLine.SetDatPos(Interlocked.Increment(ref position) % samples.Count), null, 0, 1000 / WaveLineControl.WAVE_SAMPLES_SECOND))
            {
                new Application().Run(window);
            }
        }
    }
}
