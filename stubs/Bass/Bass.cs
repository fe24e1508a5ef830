// Stand-in for the BASS audio library's .NET wrapper (Un4seen.Bass and Un4seen.Bass.AddOn.Fx). No
// registry serves the real library, and it drives a sound device that these machines lack. This
// stand-in holds only the members the program calls. It makes no sound and decodes nothing: each
// channel keeps a clock that runs while the channel plays, scaled by its tempo attribute, and
// positions convert to bytes at one fixed PCM format (44100 Hz, stereo, 32-bit float samples).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Un4seen.Bass
{
    [Flags]
    public enum BASSInit
    {
        BASS_DEVICE_DEFAULT = 0
    }

    [Flags]
    public enum BASSFlag
    {
        BASS_DEFAULT = 0,
        BASS_SAMPLE_FLOAT = 0x100,
        BASS_STREAM_PRESCAN = 0x20000,
        BASS_STREAM_DECODE = 0x200000,
        BASS_FX_FREESOURCE = 0x10000
    }

    public enum BASSAttribute
    {
        BASS_ATTRIB_VOL = 2,
        BASS_ATTRIB_TEMPO = 0x10000,
        BASS_ATTRIB_TEMPO_PITCH = 0x10001
    }

    public enum BASSActive
    {
        BASS_ACTIVE_STOPPED = 0,
        BASS_ACTIVE_PLAYING = 1,
        BASS_ACTIVE_PAUSED = 3
    }

    public enum BASSError
    {
        BASS_OK = 0,
        BASS_ERROR_FILEOPEN = 2,
        BASS_ERROR_HANDLE = 5,
        BASS_ERROR_INIT = 8,
        BASS_ERROR_ALREADY = 14,
        BASS_ERROR_NOTAVAIL = 37
    }

    public static class BassNet
    {
        /// <summary>
        /// The arguments are ignored and nothing is registered. The real wrapper uses them to
        /// register itself.
        /// </summary>
        public static void Registration(string email, string registrationKey)
        {
        }
    }

    public static class Bass
    {
        private const int BytesPerSecond = 44100 * 2 * 4;

        private sealed class Channel
        {
            public BASSFlag Flags;
            public int Source;
            public bool Playing;
            public bool Paused;
            public double BaseSeconds;
            public readonly Stopwatch Clock = new Stopwatch();
            public readonly Dictionary<BASSAttribute, float> Attributes = new Dictionary<BASSAttribute, float>();

            public double Seconds
            {
                get { return BaseSeconds + Clock.Elapsed.TotalSeconds * TempoFactor; }
            }

            /// <summary>The tempo attribute is a percentage change: 20 plays 1.2 times as fast.</summary>
            public double TempoFactor
            {
                get
                {
                    float tempo;
                    return Attributes.TryGetValue(BASSAttribute.BASS_ATTRIB_TEMPO, out tempo) ? Math.Max(0.05, 1.0 + tempo / 100.0) : 1.0;
                }
            }

            /// <summary>Folds the running clock into the base, so a change of rate starts from here.</summary>
            public void Rebase()
            {
                BaseSeconds = Seconds;
                Clock.Reset();
                if (Playing)
                {
                    Clock.Start();
                }
            }
        }

        private static readonly object Sync = new object();
        private static readonly Dictionary<int, Channel> Channels = new Dictionary<int, Channel>();
        private static bool initialized;
        private static int nextHandle = 1;
        [ThreadStatic]
        private static BASSError lastError;

        /// <summary>
        /// device, freq and win are ignored, and no output device is opened. Unlike the real
        /// library, the only way this fails is a second call before BASS_Free.
        /// </summary>
        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
        {
            lock (Sync)
            {
                if (initialized)
                {
                    return Fail(BASSError.BASS_ERROR_ALREADY);
                }

                initialized = true;
                return Succeed();
            }
        }

        public static bool BASS_Free()
        {
            lock (Sync)
            {
                if (!initialized)
                {
                    return Fail(BASSError.BASS_ERROR_INIT);
                }

                Channels.Clear();
                initialized = false;
                return Succeed();
            }
        }

        /// <summary>Stopping or pausing the output pauses every playing channel; starting resumes them.</summary>
        public static bool BASS_Stop()
        {
            return SetOutputRunning(false);
        }

        public static bool BASS_Pause()
        {
            return SetOutputRunning(false);
        }

        public static bool BASS_Start()
        {
            return SetOutputRunning(true);
        }

        public static BASSError BASS_ErrorGetCode()
        {
            return lastError;
        }

        /// <summary>
        /// Only checks that the file can be opened for reading. Offset and length are ignored and
        /// the content is never examined, so a file the real library would reject as an unknown
        /// format still gets a handle.
        /// </summary>
        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
        {
            lock (Sync)
            {
                if (!initialized)
                {
                    Fail(BASSError.BASS_ERROR_INIT);
                    return 0;
                }

                try
                {
                    using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                    }
                }
                catch (Exception)
                {
                    Fail(BASSError.BASS_ERROR_FILEOPEN);
                    return 0;
                }

                return AddChannel(new Channel { Flags = flags });
            }
        }

        public static bool BASS_StreamFree(int handle)
        {
            lock (Sync)
            {
                Channel channel;
                if (!TryGetChannel(handle, out channel))
                {
                    return false;
                }

                Channels.Remove(handle);
                if (channel.Source != 0 && (channel.Flags & BASSFlag.BASS_FX_FREESOURCE) != 0)
                {
                    Channels.Remove(channel.Source);
                }

                return Succeed();
            }
        }

        /// <summary>
        /// Plays any channel, including one made with BASS_STREAM_DECODE, which the real library
        /// refuses to play.
        /// </summary>
        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            lock (Sync)
            {
                Channel channel;
                if (!TryGetChannel(handle, out channel))
                {
                    return false;
                }

                if (restart)
                {
                    channel.BaseSeconds = 0;
                    channel.Clock.Reset();
                }

                channel.Playing = true;
                channel.Paused = false;
                channel.Clock.Start();
                return Succeed();
            }
        }

        public static bool BASS_ChannelPause(int handle)
        {
            lock (Sync)
            {
                Channel channel;
                if (!TryGetChannel(handle, out channel))
                {
                    return false;
                }

                channel.Rebase();
                channel.Clock.Stop();
                channel.Playing = false;
                channel.Paused = true;
                return Succeed();
            }
        }

        public static BASSActive BASS_ChannelIsActive(int handle)
        {
            lock (Sync)
            {
                Channel channel;
                if (!TryGetChannel(handle, out channel))
                {
                    return BASSActive.BASS_ACTIVE_STOPPED;
                }

                Succeed();
                if (channel.Playing)
                {
                    return BASSActive.BASS_ACTIVE_PLAYING;
                }

                return channel.Paused ? BASSActive.BASS_ACTIVE_PAUSED : BASSActive.BASS_ACTIVE_STOPPED;
            }
        }

        public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
        {
            lock (Sync)
            {
                Channel channel;
                if (!TryGetChannel(handle, out channel))
                {
                    return false;
                }

                channel.Rebase();
                channel.Attributes[attrib] = value;
                return Succeed();
            }
        }

        /// <summary>No sound is made, so the slide reaches its end value at once.</summary>
        public static bool BASS_ChannelSlideAttribute(int handle, BASSAttribute attrib, float value, int time)
        {
            return BASS_ChannelSetAttribute(handle, attrib, value);
        }

        /// <summary>
        /// With no known length, the clock never reaches an end. The position keeps growing and a
        /// playing channel never stops by itself, unlike a real stream, which ends.
        /// </summary>
        public static long BASS_ChannelGetPosition(int handle)
        {
            lock (Sync)
            {
                Channel channel;
                if (!TryGetChannel(handle, out channel))
                {
                    return -1;
                }

                Succeed();
                return (long)(channel.Seconds * BytesPerSecond);
            }
        }

        /// <summary>Nothing is decoded, so the length of a stream is not known.</summary>
        public static long BASS_ChannelGetLength(int handle)
        {
            lock (Sync)
            {
                Channel channel;
                if (TryGetChannel(handle, out channel))
                {
                    Fail(BASSError.BASS_ERROR_NOTAVAIL);
                }

                return -1;
            }
        }

        public static bool BASS_ChannelSetPosition(int handle, long pos)
        {
            lock (Sync)
            {
                Channel channel;
                if (!TryGetChannel(handle, out channel))
                {
                    return false;
                }

                channel.BaseSeconds = Math.Max(0, pos) / (double)BytesPerSecond;
                channel.Clock.Reset();
                if (channel.Playing)
                {
                    channel.Clock.Start();
                }

                return Succeed();
            }
        }

        public static double BASS_ChannelBytes2Seconds(int handle, long pos)
        {
            lock (Sync)
            {
                Channel channel;
                if (!TryGetChannel(handle, out channel) || pos < 0)
                {
                    return -1;
                }

                Succeed();
                return pos / (double)BytesPerSecond;
            }
        }

        public static long BASS_ChannelSeconds2Bytes(int handle, double pos)
        {
            lock (Sync)
            {
                Channel channel;
                if (!TryGetChannel(handle, out channel) || pos < 0)
                {
                    return -1;
                }

                Succeed();
                // Whole sample frames only: 8 bytes a frame.
                return (long)(pos * BytesPerSecond) / 8 * 8;
            }
        }

        internal static int CreateTempoStream(int source, BASSFlag flags)
        {
            lock (Sync)
            {
                Channel sourceChannel;
                if (!TryGetChannel(source, out sourceChannel))
                {
                    return 0;
                }

                return AddChannel(new Channel { Flags = flags, Source = source, BaseSeconds = sourceChannel.Seconds });
            }
        }

        private static bool SetOutputRunning(bool running)
        {
            lock (Sync)
            {
                if (!initialized)
                {
                    return Fail(BASSError.BASS_ERROR_INIT);
                }

                foreach (Channel channel in Channels.Values)
                {
                    if (!running)
                    {
                        channel.Rebase();
                        channel.Clock.Stop();
                    }
                    else if (channel.Playing)
                    {
                        channel.Clock.Start();
                    }
                }

                return Succeed();
            }
        }

        private static int AddChannel(Channel channel)
        {
            int handle = nextHandle++;
            Channels[handle] = channel;
            Succeed();
            return handle;
        }

        private static bool TryGetChannel(int handle, out Channel channel)
        {
            if (Channels.TryGetValue(handle, out channel))
            {
                return true;
            }

            Fail(BASSError.BASS_ERROR_HANDLE);
            return false;
        }

        private static bool Succeed()
        {
            lastError = BASSError.BASS_OK;
            return true;
        }

        private static bool Fail(BASSError error)
        {
            lastError = error;
            return false;
        }
    }
}

namespace Un4seen.Bass.AddOn.Fx
{
    public static class BassFx
    {
        /// <summary>Makes the stream that plays a decode-only source at the tempo and pitch set on it.</summary>
        public static int BASS_FX_TempoCreate(int channel, BASSFlag flags)
        {
            // Any existing handle is accepted as the source, whether or not it was made with
            // BASS_STREAM_DECODE, which the real add-on requires.
            return Bass.CreateTempoStream(channel, flags);
        }
    }
}
