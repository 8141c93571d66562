/*
 * Plays two MP3 tracks side by side. Each of two slots pairs an NAudio Mp3FileReader with the
 * WaveOut it feeds, and play, pause, stop and seek act on both slots together. Either LoadFiles
 * overload first releases the old slot contents, then fills each slot or leaves it null when its
 * source is missing or empty. Duration is the longest loaded track, and position is read back from
 * whichever reader has advanced furthest.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using NAudio.Wave;

namespace DualTrackAudio
{
	internal class DualTrackPlayer : Playback.PlaybackHost
	{
		/// <summary>
		/// Subscribers are added to the playbackStopped delegate, which each loaded output's stop
		/// handler invokes, so every loaded track can raise this event on its own.
		/// </summary>
		public event Action PlaybackStopped { add => playbackStopped += value; remove => playbackStopped -= value; }

		/// <summary>
		/// Index 0 holds the first source and index 1 the second; a null entry means that slot has
		/// nothing loaded.
		/// </summary>
		private readonly Mp3FileReader[] readers;

		/// <summary>
		/// Parallel to readers: outputs[i] is initialised with readers[i], and both are set or
		/// cleared together.
		/// </summary>
		private readonly WaveOut[] outputs;

		/// <summary>
		/// Last known playhead; GetPosition refreshes it, and it is kept as is when no reader is
		/// loaded.
		/// </summary>
		private TimeSpan position;

		private Action playbackStopped;

		private Control.PlaybackAction state;

		private TimeSpan duration;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DualTrackPlayer()
		{
			// These setters run before the arrays are created, so SetPosition takes its
			// readers-null branch here.
			SetState(Control.PlaybackAction.Stop);
			SetDuration(new TimeSpan(0L));
			SetPosition(new TimeSpan(0L));
			// The empty handler keeps playbackStopped non-null, so the output handlers can invoke
			// it without a null check.
			PlaybackStopped += () => { };
			readers = new Mp3FileReader[2];
			outputs = new WaveOut[2];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadFiles(string firstFile, string secondFile)
		{
			// Halts and releases the outgoing readers and outputs before their slots are replaced.
			ReleaseResources();
			SetDuration(new TimeSpan(0L));
			for (int index = 0; index < 2; index++)
			{
				string source = (index == 0) ? firstFile : secondFile;
				if (source == null || !File.Exists(source))
				{
					readers[index] = null;
					outputs[index] = null;
					Trace.WriteLine(Strings.StringTable.O6OWZy0xSm(0) + source);
				}
				else
				{
					readers[index] = new Mp3FileReader(source);
					outputs[index] = new WaveOut();
					outputs[index].Init(readers[index]);
					// The handler reads the field at the moment it fires, so subscribers added
					// after loading are still called.
					outputs[index].PlaybackStopped += delegate(object sender, StoppedEventArgs e)
					{
						playbackStopped();
					};
					// Keeps the longest track: with files of 3:00 and 2:10, duration ends at 3:00.
					if (GetDuration() < readers[index].TotalTime)
					{
						SetDuration(readers[index].TotalTime);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadFiles(MemoryStream firstStream, MemoryStream secondStream)
		{
			ReleaseResources();
			SetDuration(new TimeSpan(0L));
			for (int index = 0; index < 2; index++)
			{
				MemoryStream source = (index == 0) ? firstStream : secondStream;
				// A null stream and a zero-length stream both leave the slot empty; the traced
				// message prefix is picked by slot index.
				if (source == null)
				{
					readers[index] = null;
					outputs[index] = null;
					Trace.WriteLine(((index != 0) ? Strings.StringTable.O6OWZy0xSm(46) : Strings.StringTable.O6OWZy0xSm(72)) + Strings.StringTable.O6OWZy0xSm(96));
				}
				else
				{
					if (source.Length == 0L)
					{
						readers[index] = null;
						outputs[index] = null;
						Trace.WriteLine(((index != 0) ? Strings.StringTable.O6OWZy0xSm(46) : Strings.StringTable.O6OWZy0xSm(72)) + Strings.StringTable.O6OWZy0xSm(130));
					}
					else
					{
						readers[index] = new Mp3FileReader(source);
						outputs[index] = new WaveOut();
						outputs[index].Init(readers[index]);
						outputs[index].PlaybackStopped += delegate(object sender, StoppedEventArgs e)
						{
							playbackStopped();
						};
						if (GetDuration() < readers[index].TotalTime)
						{
							SetDuration(readers[index].TotalTime);
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReleaseResources()
		{
			StopAll();
			for (int i = 0; i < outputs.Length; i++)
			{
				if (outputs[i] != null)
				{
					// Outputs are disposed before the readers they were initialised with.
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
			SetDuration(new TimeSpan(0L));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PlayAll()
		{
			// State becomes Play even when no slot is loaded.
			foreach (WaveOut waveOut in outputs.Where(output => output != null))
			{
				waveOut.Play();
			}
			SetState(Control.PlaybackAction.Play);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PauseAll()
		{
			// Only outputs that are currently playing are paused, but state becomes Pause even if
			// none were.
			foreach (WaveOut waveOut in outputs.Where(output => output != null && output.PlaybackState == PlaybackState.Playing))
			{
				waveOut.Pause();
			}
			SetState(Control.PlaybackAction.Pause);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StopAll()
		{
			// Playing outputs are paused rather than stopped, and every reader is rewound to zero,
			// so the next PlayAll starts from the beginning.
			foreach (WaveOut waveOut in outputs.Where(output => output != null && output.PlaybackState == PlaybackState.Playing))
			{
				waveOut.Pause();
			}
			foreach (Mp3FileReader mp3FileReader in readers.Where(reader => reader != null))
			{
				mp3FileReader.CurrentTime = new TimeSpan(0L);
			}
			SetState(Control.PlaybackAction.Stop);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdatePosition()
		{
			if (readers != null)
			{
				// Position comes from the loaded reader that is further on, so it keeps going after
				// the shorter track has ended.
				Mp3FileReader mp3FileReader = readers.Where(reader => reader != null).OrderByDescending(r => r.CurrentTime).FirstOrDefault();
				if (mp3FileReader != null)
				{
					position = mp3FileReader.CurrentTime;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyPosition(TimeSpan time)
		{
			foreach (Mp3FileReader mp3FileReader in readers.Where(reader => reader != null))
			{
				mp3FileReader.CurrentTime = time;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public Control.PlaybackAction GetState()
		{
			return state;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private void SetState(Control.PlaybackAction value)
		{
			state = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public TimeSpan GetPosition()
		{
			UpdatePosition();
			return position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetPosition(TimeSpan value)
		{
			// A value equal to the duration is accepted; only larger values are traced and
			// ignored. Every loaded reader gets the same time, so with tracks of 3:00 and 2:10, a
			// seek to 2:30 is applied to both readers.
			if (GetDuration() < value)
			{
				Trace.WriteLine(Strings.StringTable.O6OWZy0xSm(166) + value.ToString() + Strings.StringTable.O6OWZy0xSm(232) + GetDuration().ToString());
			}
			else
			{
				if (readers == null)
				{
					Trace.WriteLine(Strings.StringTable.O6OWZy0xSm(272));
				}
				else
				{
					ApplyPosition(value);
					position = value;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public TimeSpan GetDuration()
		{
			return duration;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private void SetDuration(TimeSpan value)
		{
			duration = value;
		}
	}
}
