/*
 * Wraps a WPF progress bar and its status text so callers can show, advance and hide a step
 * counter. The constructor hides both controls. Start sets the range, resets the value to the
 * minimum, and styles and shows both controls. Each Progress call adds one step, rewrites the
 * text, and pushes the value through the current thread's dispatcher at Background priority. Stop
 * hides both controls again.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EntityDocumentation.Data
{
    internal class ProgressBar
    {
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);
        private System.Windows.Controls.ProgressBar progressBar;
        private TextBlock progressText;
        /// <summary>
        /// Bound to this progress bar's SetValue in the constructor, so Progress can pass the new
        /// value through the dispatcher.
        /// </summary>
        private UpdateProgressBarDelegate updatePbDelegate;

        public ProgressBar(System.Windows.Controls.ProgressBar progressBar, TextBlock progressText)
        {
            // Hide the progress bar
            progressBar.Visibility = Visibility.Hidden;
            progressText.Visibility = Visibility.Hidden;
            // Store local variables
            this.progressBar = progressBar;
            this.progressText = progressText;
            // Create the delegate that calls the SetValue method on the progressBar
            this.updatePbDelegate = new UpdateProgressBarDelegate(progressBar.SetValue);
        }

        public void Start(int min, int max, string status = "")
        {
            progressBar.Minimum = min;
            progressBar.Maximum = max;
            // Value restarts at min, so the first Progress call shows min plus one.
            progressBar.Value = min;
            progressText.Text = status;
            progressBar.Background = Brushes.Red;
            progressText.FontSize = 20;
            progressText.Foreground = Brushes.WhiteSmoke;
            progressBar.Visibility = Visibility.Visible;
            progressText.Visibility = Visibility.Visible;
        }

        public void Stop()
        {
            // Hide the progress bar
            progressBar.Visibility = Visibility.Hidden;
            progressText.Visibility = Visibility.Hidden;
        }

        public void Progress(string status)
        {
            this.progressBar.Value++;
            // With status "Copy", minimum 0 and maximum 10, the third call after Start shows "Copy
            // 3/10".
            this.progressText.Text = string.Format("{0} {1}/{2}", status, progressBar.Value, progressBar.Maximum);
            // dispatch
            Dispatcher.CurrentDispatcher.Invoke(this.updatePbDelegate, DispatcherPriority.Background, RangeBase.ValueProperty, progressBar.Value);
        }
    }
}
