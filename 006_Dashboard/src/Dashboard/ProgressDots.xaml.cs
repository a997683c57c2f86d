/*
 * Animated ellipsis label. A one-second timer on the control's own dispatcher writes the current
 * count of dots, then advances the count from 0 up to 5 and back to 0.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Dashboard
{
    public partial class ProgressDots
    {
        public ProgressDots()
        {
            InitializeComponent();

            ProgressDotsTimer = new DispatcherTimer(DispatcherPriority.Render, Dispatcher)
            {
                Interval = new TimeSpan(0, 0, 0, 1, 0)
            };
            ProgressDotsTimer.Tick += ProgressDotsTimer_Tick;
        }

        private void ProgressDotsTimer_Tick(object sender, EventArgs e)
        {
            ProgressDotsLabel.Content = $@"{new string('.', _TimerCount)}";
            // The label shows 0, 1, 2, 3, 4, 5 dots and then wraps; CountUp steps through the same
            // cycle by hand.
            _TimerCount = (++_TimerCount) % 6;
        }

        public void CountUp()
        {
            ProgressDotsLabel.Content = $@"{new string('.', _TimerCount)}";
            _TimerCount = (++_TimerCount) % 6;
        }

        public void Start()
        {
            ProgressDotsTimer.Start();
        }

        public void Stop()
        {
            // Stop clears the label but keeps _TimerCount, so the next Start resumes mid-cycle.
            ProgressDotsTimer.Stop();
            ProgressDotsLabel.Content = "";
        }

        private int _TimerCount = 0;
        private DispatcherTimer ProgressDotsTimer;
    }
}
