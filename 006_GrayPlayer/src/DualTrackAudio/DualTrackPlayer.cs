using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using NAudio.Wave;

namespace DualTrackAudio
{
	/// <summary>
	/// Holds two tracks. Slot 0 comes from the first load argument and slot 1 from the second.
	/// Either slot may be null, and every operation skips null slots.
	/// </summary>
	internal class DualTrackPlayer : Playback.PlaybackHost
	{
		public event Action PlaybackStopped
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				// Lock-free add: if another thread changed the field between the read and the
				// swap, retry with the newer value.
				Action actionThread = playbackStopped;
				Action action;
				do
				{
					action = actionThread;
					Action action2 = (Action)Delegate.Combine(action, value);
					actionThread = Interlocked.CompareExchange(ref playbackStopped, action2, action);
				}
				while ((object)actionThread != action);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				Action actionThread = playbackStopped;
				Action action;
				do
				{
					action = actionThread;
					Action action2 = (Action)Delegate.Remove(action, value);
					actionThread = Interlocked.CompareExchange(ref playbackStopped, action2, action);
				}
				while ((object)actionThread != action);
			}
		}

		private readonly Mp3FileReader[] readers;

		private readonly WaveOut[] outputs;

		private TimeSpan position;

		private Action playbackStopped;

		private Control.PlaybackAction state;

		private TimeSpan duration;

		private static Action emptyStoppedHandler;

		private static Func<WaveOut, bool> outputFilterPlay;

		private static Func<WaveOut, bool> outputFilterPause;

		private static Func<WaveOut, bool> outputFilterStop;

		private static Func<Mp3FileReader, bool> readerFilterStop;

		private static Func<Mp3FileReader, bool> readerFilterPosition;

		private static Func<Mp3FileReader, bool> readerFilterSeek;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DualTrackPlayer()
		{
			// Runs before the arrays exist, so SetPosition takes its readers == null branch and
			// only traces. The position keeps its default of zero.
			SetState(Control.PlaybackAction.Stop);
			SetDuration(new TimeSpan(0L));
			SetPosition(new TimeSpan(0L));
			bool flag = emptyStoppedHandler == null;
			if (flag)
			{
				// The no-op handler keeps playbackStopped non-null, so the output handlers can
				// invoke it without a check.
				emptyStoppedHandler = (() => { });
			}
			PlaybackStopped += emptyStoppedHandler;
			readers = new Mp3FileReader[2];
			outputs = new WaveOut[2];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadFiles(string c, string o)
		{
			// Halts and releases the outgoing readers and outputs before their slots are replaced.
			ReleaseResources();
			// Reset so the maximum below covers only the newly loaded tracks.
			SetDuration(new TimeSpan(0L));
			for (int t = 0; t < 2; t++)
			{
				string u = (t == 0) ? c : o;
				bool flag = u == null || !File.Exists(u);
				if (flag)
				{
					readers[t] = null;
					outputs[t] = null;
					Trace.WriteLine(Strings.StringTable.O6OWZy0xSm(0) + u);
				}
				else
				{
					readers[t] = new Mp3FileReader(u);
					outputs[t] = new WaveOut();
					outputs[t].Init(readers[t]);
					// Each output raises the shared event, so with two tracks loaded it can fire
					// twice.
					outputs[t].PlaybackStopped += delegate(object sender, StoppedEventArgs e)
					{
						playbackStopped();
					};
					// Duration is the longer track. For example, 3:10 and 2:55 give 3:10.
					bool flag2 = GetDuration() < readers[t].TotalTime;
					if (flag2)
					{
						SetDuration(readers[t].TotalTime);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadFiles(MemoryStream c, MemoryStream o)
		{
			ReleaseResources();
			SetDuration(new TimeSpan(0L));
			for (int t = 0; t < 2; t++)
			{
				MemoryStream u = (t == 0) ? c : o;
				bool flag = u == null;
				if (flag)
				{
					readers[t] = null;
					outputs[t] = null;
					Trace.WriteLine(((t != 0) ? Strings.StringTable.O6OWZy0xSm(46) : Strings.StringTable.O6OWZy0xSm(72)) + Strings.StringTable.O6OWZy0xSm(96));
				}
				else
				{
					// An empty stream is treated like a missing one: the slot stays empty and a
					// separate message is traced.
					bool flag2 = u.Length == 0L;
					if (flag2)
					{
						readers[t] = null;
						outputs[t] = null;
						Trace.WriteLine(((t != 0) ? Strings.StringTable.O6OWZy0xSm(46) : Strings.StringTable.O6OWZy0xSm(72)) + Strings.StringTable.O6OWZy0xSm(130));
					}
					else
					{
						readers[t] = new Mp3FileReader(u);
						outputs[t] = new WaveOut();
						outputs[t].Init(readers[t]);
						outputs[t].PlaybackStopped += delegate(object sender, StoppedEventArgs e)
						{
							playbackStopped();
						};
						bool flag3 = GetDuration() < readers[t].TotalTime;
						if (flag3)
						{
							SetDuration(readers[t].TotalTime);
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReleaseResources()
		{
			// Stop before disposing, so no output is running while it is released.
			StopAll();
			for (int c = 0; c < outputs.Length; c++)
			{
				bool flag = outputs[c] != null;
				if (flag)
				{
					outputs[c].Dispose();
					outputs[c] = null;
				}
			}
			for (int o = 0; o < readers.Length; o++)
			{
				bool flag2 = readers[o] != null;
				if (flag2)
				{
					readers[o].Dispose();
					readers[o] = null;
				}
			}
			SetDuration(new TimeSpan(0L));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PlayAll()
		{
			IEnumerable<WaveOut> enumerable = outputs;
			bool flag = outputFilterPlay == null;
			if (flag)
			{
				outputFilterPlay = ((WaveOut c) => c != null);
			}
			foreach (WaveOut waveOut in enumerable.Where(outputFilterPlay))
			{
				waveOut.Play();
			}
			SetState(Control.PlaybackAction.Play);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PauseAll()
		{
			IEnumerable<WaveOut> enumerable = outputs;
			bool flag = outputFilterPause == null;
			if (flag)
			{
				outputFilterPause = ((WaveOut c) => c != null && c.PlaybackState == PlaybackState.Playing);
			}
			foreach (WaveOut waveOut in enumerable.Where(outputFilterPause))
			{
				waveOut.Pause();
			}
			SetState(Control.PlaybackAction.Pause);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StopAll()
		{
			IEnumerable<WaveOut> enumerable = outputs;
			bool flag = outputFilterStop == null;
			if (flag)
			{
				// Only outputs that are playing are paused. Stop here means pause plus rewinding
				// every reader to zero.
				outputFilterStop = ((WaveOut c) => c != null && c.PlaybackState == PlaybackState.Playing);
			}
			foreach (WaveOut waveOut in enumerable.Where(outputFilterStop))
			{
				waveOut.Pause();
			}
			IEnumerable<Mp3FileReader> enumerable2 = readers;
			bool flag2 = readerFilterStop == null;
			if (flag2)
			{
				readerFilterStop = ((Mp3FileReader c) => c != null);
			}
			foreach (Mp3FileReader mp3FileReader in enumerable2.Where(readerFilterStop))
			{
				mp3FileReader.CurrentTime = new TimeSpan(0L);
			}
			SetState(Control.PlaybackAction.Stop);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdatePosition()
		{
			bool flag = readers == null;
			if (!flag)
			{
				IEnumerable<Mp3FileReader> enumerable = readers;
				bool flag2 = readerFilterPosition == null;
				if (flag2)
				{
					readerFilterPosition = ((Mp3FileReader c) => c != null);
				}
				// Position comes from the loaded reader that is further on, so it keeps going after
				// the shorter track has ended.
				Mp3FileReader mp3FileReader = enumerable.Where(readerFilterPosition).OrderByDescending(r => r.CurrentTime).FirstOrDefault();
				bool flag3 = mp3FileReader != null;
				if (flag3)
				{
					position = mp3FileReader.CurrentTime;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyPosition(TimeSpan c)
		{
			IEnumerable<Mp3FileReader> enumerable = readers;
			bool flag = readerFilterSeek == null;
			if (flag)
			{
				readerFilterSeek = ((Mp3FileReader r) => r != null);
			}
			IEnumerable<Mp3FileReader> enumerable2 = enumerable.Where(readerFilterSeek);
			foreach (Mp3FileReader mp3FileReader in enumerable2)
			{
				mp3FileReader.CurrentTime = c;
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
		private void SetState(Control.PlaybackAction c)
		{
			state = c;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public TimeSpan GetPosition()
		{
			// Refresh from the reader so the value follows playback. With no reader loaded, the
			// last stored position is returned.
			UpdatePosition();
			return position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetPosition(TimeSpan c)
		{
			// A position past the duration is traced and ignored. With nothing loaded the duration
			// is zero, so any positive position is rejected.
			bool flag = GetDuration() < c;
			if (flag)
			{
				Trace.WriteLine(Strings.StringTable.O6OWZy0xSm(166) + c.ToString() + Strings.StringTable.O6OWZy0xSm(232) + GetDuration().ToString());
			}
			else
			{
				bool flag2 = readers == null;
				if (flag2)
				{
					Trace.WriteLine(Strings.StringTable.O6OWZy0xSm(272));
				}
				else
				{
					ApplyPosition(c);
					position = c;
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
		private void SetDuration(TimeSpan c)
		{
			duration = c;
		}
	}
}
