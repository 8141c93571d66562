/*
 * Plays two MP3 sources side by side. Each source gets its own NAudio reader and WaveOut device,
 * held in two-slot arrays that share an index. Loading first closes the previous pair, then fills
 * each slot, or leaves it null when the source is absent. The longer track's duration becomes the
 * shared length. Play, pause, stop and seeking act on every non-null slot together, the position
 * comes from the reader that is furthest along, and a stop event from either device raises the
 * single PlaybackStopped event.
 */
using NAudio.Wave;
using System;
using System.IO;
using System.Linq;

namespace DualAudioPlayer
{
    class DualMp3Player : AudioPlayerBase
    {
        private readonly Mp3FileReader[] readers = new Mp3FileReader[2];
        private readonly WaveOut[] outputs = new WaveOut[2];
        private TimeSpan position;
        private Action playbackStopped;
        public event Action PlaybackStopped { add => playbackStopped += value; remove => playbackStopped -= value; }
        private PlayerState state;
        private TimeSpan length;
        public DualMp3Player()
        {
            state = PlayerState.Stopped;
            length = new TimeSpan(0);
            Position = new TimeSpan(0);
            // Adding an empty handler means the device callbacks can invoke the delegate without a
            // null check.
            PlaybackStopped += () => { };
        }
        public void LoadFiles(string firstFile, string secondFile)
        {
            // The previous pair is halted and released before the slots are replaced.
            Close();
            length = new TimeSpan(0);

            // Slot 0 holds the first source and slot 1 the second, so a missing first file still
            // leaves the second in slot 1.
            for (int index = 0; index < 2; index++)
            {
                string source = (index == 0) ? firstFile : secondFile;

                if (!File.Exists(source))
                {
                    // An absent file leaves its slot null, and every other member skips null
                    // slots, so only the remaining track plays.
                    readers[index] = null;
                    outputs[index] = null;
                    continue;
                }

                readers[index] = new Mp3FileReader(source);
                outputs[index] = new WaveOut();
                outputs[index].Init(readers[index]);
                // Each device has its own subscription, so when both tracks finish the event can
                // fire twice.
                outputs[index].PlaybackStopped += (sender, e) => playbackStopped();

                // The length is the maximum of the two durations: tracks of 3:10 and 2:45 give
                // 3:10.
                if (Length < readers[index].TotalTime)
                {
                    length = readers[index].TotalTime;
                }
            }
        }
        public void LoadStreams(MemoryStream firstStream, MemoryStream secondStream)
        {
            Close();
            length = new TimeSpan(0);

            for (int index = 0; index < 2; index++)
            {
                MemoryStream source = (index == 0) ? firstStream : secondStream;

                // A null or zero-length stream is treated like a missing file.
                if (source == null || source.Length == 0)
                {
                    readers[index] = null;
                    outputs[index] = null;
                    continue;
                }

                readers[index] = new Mp3FileReader(source);
                outputs[index] = new WaveOut();
                outputs[index].Init(readers[index]);
                outputs[index].PlaybackStopped += (sender, e) => playbackStopped();

                if (Length < readers[index].TotalTime)
                {
                    length = readers[index].TotalTime;
                }
            }
        }
        public void Close()
        {
            // Calling Stop first pauses the devices and rewinds the readers before they are
            // disposed.
            Stop();
            for (int i = 0; i < outputs.Length; i++)
            {
                if (outputs[i] != null)
                {
                    outputs[i].Dispose();
                    outputs[i] = null;
                }
            }
            for (int i = 0; i < readers.Length; i++)
            {
                if (readers[i] != null)
                {
                    readers[i].Dispose();
                    readers[i] = null;
                }
            }
            length = new TimeSpan(0);
        }
        public PlayerState State
        {
            get { return state; }
            private set { state = value; }
        }
        public void Play()
        {
            // Playback resumes from wherever the readers currently stand, which is zero after
            // Stop.
            foreach (WaveOut output in outputs.Where(t => t != null))
            {
                output.Play();
            }

            State = PlayerState.Playing;
        }
        public void Pause()
        {
            // Only devices that are playing are paused, yet the state becomes Paused even when
            // none were.
            foreach (WaveOut output in outputs.Where(t => t != null && t.PlaybackState == PlaybackState.Playing))
            {
                output.Pause();
            }

            State = PlayerState.Paused;
        }
        public void Stop()
        {
            // Devices are paused rather than stopped, so the stop event is not raised. Rewinding
            // every reader to zero makes the next Play start from the beginning.
            foreach (WaveOut output in outputs.Where(t => t != null && t.PlaybackState == PlaybackState.Playing))
            {
                output.Pause();
            }

            foreach (Mp3FileReader reader in readers.Where(t => t != null))
            {
                reader.CurrentTime = new TimeSpan(0);
            }

            State = PlayerState.Stopped;
        }
        public TimeSpan Position
        {
            get
            {
                UpdatePosition();
                return position;
            }
            set
            {
                // A time past the longer track is ignored with no change: with a length of 3:10,
                // setting 4:00 leaves the position as it was.
                if (value > Length)
                {
                    return;
                }
                if (readers == null)
                {
                    return;
                }

                SeekAll(value);
                // This cached value is overwritten on the next read, because the getter recomputes
                // it from the readers.
                position = value;
            }
        }
        private void UpdatePosition()
        {
            if (readers == null)
            {
                return;
            }

            // Seeks and rewinds move both tracks together; the one further on is read, so the
            // position keeps going after the shorter track has ended.
            Mp3FileReader furthest = readers.Where(t => t != null).OrderByDescending(t => t.CurrentTime).FirstOrDefault();
            // With no tracks loaded, the last known position is kept.
            if (furthest == null)
            {
                return;
            }

            position = furthest.CurrentTime;
        }
        private void SeekAll(TimeSpan time)
        {
            var activeReaders = readers.Where(t => t != null);
            foreach (Mp3FileReader reader in activeReaders)
            {
                reader.CurrentTime = time;
            }
        }
        public TimeSpan Length
        {
            get { return length; }
            private set { length = value; }
        }
    }
}
