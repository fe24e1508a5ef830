// Stand-in for the parts of WPF that the video window uses: ElementHost hosting a MediaElement.
// Mono has no WPF, so builds off Windows reference this instead. It decodes and draws nothing:
// after Play with a new Source it raises MediaOpened afterwards on the calling thread's message
// loop, or MediaFailed with the file's error when the file can't be read; Position follows the
// elapsed playing time times SpeedRatio; NaturalDuration has no time span, so MediaEnded never comes.
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public sealed class ExceptionRoutedEventArgs : RoutedEventArgs
    {
        public ExceptionRoutedEventArgs(Exception errorException)
        {
            ErrorException = errorException;
        }

        public Exception ErrorException { get; private set; }
    }

    public struct Duration
    {
        public bool HasTimeSpan { get { return false; } }

        public TimeSpan TimeSpan
        {
            get { throw new InvalidOperationException("The duration has no time span."); }
        }
    }

    public class UIElement
    {
        // Nothing is drawn, so no mouse input arrives to raise it.
#pragma warning disable CS0067
        public event Input.MouseButtonEventHandler MouseLeftButtonDown;
#pragma warning restore CS0067
    }
}

namespace System.Windows.Input
{
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs
    {
        public int ClickCount { get; set; }
    }
}

namespace System.Windows.Media
{
    public enum Stretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill
    }
}

namespace System.Windows.Controls
{
    public enum MediaState
    {
        Manual,
        Play,
        Close,
        Pause,
        Stop
    }

    public class MediaElement : UIElement
    {
        private readonly Stopwatch clock = new Stopwatch();
        private TimeSpan basePosition;
        private double speedRatio = 1.0;
        private Uri source;
        private bool opened;
        private bool playing;

        public event RoutedEventHandler MediaOpened;
#pragma warning disable CS0067
        public event RoutedEventHandler MediaEnded;
#pragma warning restore CS0067
        public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;

        /// <summary>
        /// LoadedBehavior starts at Manual in this stub, while WPF's MediaElement starts at Play.
        /// </summary>
        public MediaState LoadedBehavior { get; set; }
        public MediaState UnloadedBehavior { get; set; }
        public Media.Stretch Stretch { get; set; }
        /// <summary>
        /// Volume starts at 0 in this stub, while WPF's MediaElement starts at 0.5.
        /// </summary>
        public double Volume { get; set; }
        public bool IsMuted { get; set; }
        public Duration NaturalDuration { get { return new Duration(); } }

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                opened = false;
                Stop();
            }
        }

        public double SpeedRatio
        {
            get { return speedRatio; }
            set
            {
                Rebase();
                speedRatio = value;
            }
        }

        public TimeSpan Position
        {
            get { return basePosition + TimeSpan.FromTicks((long)(clock.Elapsed.Ticks * speedRatio)); }
            set
            {
                basePosition = value;
                clock.Reset();
                if (playing)
                {
                    clock.Start();
                }
            }
        }

        public void Play()
        {
            if (source == null)
            {
                return;
            }

            playing = true;
            clock.Start();
            if (!opened)
            {
                opened = true;
                Uri playedSource = source;
                SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
                context.Post(state => OpenMedia(playedSource), null);
            }
        }

        public void Pause()
        {
            Rebase();
            clock.Stop();
            playing = false;
        }

        public void Stop()
        {
            clock.Reset();
            basePosition = TimeSpan.Zero;
            playing = false;
        }

        private void OpenMedia(Uri playedSource)
        {
            if (!ReferenceEquals(playedSource, source))
            {
                return;
            }

            try
            {
                using (new FileStream(playedSource.LocalPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                }
            }
            catch (Exception ex)
            {
                Stop();
                MediaFailed?.Invoke(this, new ExceptionRoutedEventArgs(ex));
                return;
            }

            MediaOpened?.Invoke(this, new RoutedEventArgs());
        }

        private void Rebase()
        {
            basePosition = Position;
            bool running = clock.IsRunning;
            clock.Reset();
            if (running)
            {
                clock.Start();
            }
        }
    }
}

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        public UIElement Child { get; set; }
    }
}
