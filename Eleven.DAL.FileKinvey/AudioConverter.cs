/*
 * Both conversions work in memory, and the streams they return are rewound to position 0 so
 * callers can read them at once. WavToMp3Stream reads the WAV through NAudio and hands 16-bit
 * samples to the native encoder through P/Invoke. WavToMp3File chains that encoder with
 * SaveMp3StreamToFile.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using NAudio.Utils;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NLayer;

namespace Eleven.DAL.FileKinvey
{
	/// <summary>
	/// Converts call audio between WAV and MP3: decoding with NLayer, encoding with LAME (libmp3lame).
	/// </summary>
	public static class AudioConverter
	{
		/// <summary>
		/// Decodes an MP3 stream to a 16-bit PCM WAV stream at position 0; null gives null.
		/// </summary>
		public static MemoryStream Mp3ToWav(MemoryStream mp3)
		{
			if(mp3 == null)
				return null;
			mp3.Position = 0;
			var wav = new MemoryStream();
			// IgnoreDisposeStream keeps the decoder and the writer from closing the caller's mp3
			// stream and the returned wav stream when these using blocks end; disposing the writer
			// is what completes the WAV header.
			using(var decoder = new MpegFile(new IgnoreDisposeStream(mp3)))
			using(var writer = new WaveFileWriter(new IgnoreDisposeStream(wav), new WaveFormat(decoder.SampleRate, 16, decoder.Channels)))
			{
				var samples = new float[4096];
				int read;
				while((read = decoder.ReadSamples(samples, 0, samples.Length)) > 0)
					writer.WriteSamples(samples, 0, read);
			}
			// The input is rewound for the caller, and the output so it reads from the start.
			mp3.Position = 0;
			wav.Position = 0;
			return wav;
		}

		/// <summary>
		/// Encodes a WAV file to MP3 at the given bit rate (kbit/s).
		/// </summary>
		public static MemoryStream WavToMp3Stream(string wavFileName, int bitrate)
		{
			using(var reader = new WaveFileReader(wavFileName))
			{
				// Whatever the WAV's sample format, it goes through floats and back to 16-bit PCM,
				// which the encoder calls below take as shorts.
				var pcm = new SampleToWaveProvider16(reader.ToSampleProvider());
				var mp3 = new MemoryStream();
				IntPtr lame = Lame.lame_init();
				try
				{
					Lame.lame_set_in_samplerate(lame, pcm.WaveFormat.SampleRate);
					Lame.lame_set_num_channels(lame, pcm.WaveFormat.Channels);
					Lame.lame_set_mode(lame, pcm.WaveFormat.Channels == 1 ? 3 : 1);
					Lame.lame_set_brate(lame, bitrate);
					if(Lame.lame_init_params(lame) < 0)
						throw new InvalidOperationException("LAME refused the audio parameters");

					// One second of audio per pass; e.g. 16 kHz 16-bit mono gives 32000 bytes,
					// that is 16000 samples.
					var bytes = new byte[pcm.WaveFormat.AverageBytesPerSecond];
					// The chunk size plus a fixed margin leaves room for one chunk's encoded
					// frames and for the final flush.
					var output = new byte[bytes.Length * 2 + 7200];
					int read;
					while((read = pcm.Read(bytes, 0, bytes.Length)) > 0)
					{
						// Two bytes make one sample; stereo samples are interleaved, so the
						// interleaved call gets half the count as samples per channel.
						var samples = new short[read / 2];
						Buffer.BlockCopy(bytes, 0, samples, 0, samples.Length * 2);
						int encoded = pcm.WaveFormat.Channels == 1
							? Lame.lame_encode_buffer(lame, samples, samples, samples.Length, output, output.Length)
							: Lame.lame_encode_buffer_interleaved(lame, samples, samples.Length / 2, output, output.Length);
						if(encoded < 0)
							throw new InvalidOperationException("LAME could not encode: " + encoded);
						mp3.Write(output, 0, encoded);
					}
					// The flush writes out the frames the encoder still holds; without it the end
					// of the audio would be cut.
					mp3.Write(output, 0, Lame.lame_encode_flush(lame, output, output.Length));
				}
				finally
				{
					// Runs even when encoding throws, so the native encoder handle is released.
					Lame.lame_close(lame);
				}
				mp3.Position = 0;
				return mp3;
			}
		}

		public static void WavToMp3File(string wavFileName, string mp3FileName, int bitrate)
		{
			using(MemoryStream mp3 = WavToMp3Stream(wavFileName, bitrate))
				SaveMp3StreamToFile(mp3, mp3FileName);
		}

		public static void SaveMp3StreamToFile(MemoryStream mp3, string fileName)
		{
			using(var file = new FileStream(fileName, FileMode.Create))
				mp3.CopyTo(file);
		}

		private static class Lame
		{
			private const string Library = "libmp3lame.so.0";

			[DllImport(Library)] public static extern IntPtr lame_init();
			[DllImport(Library)] public static extern int lame_set_in_samplerate(IntPtr lame, int rate);
			[DllImport(Library)] public static extern int lame_set_num_channels(IntPtr lame, int channels);
			[DllImport(Library)] public static extern int lame_set_mode(IntPtr lame, int mode);
			[DllImport(Library)] public static extern int lame_set_brate(IntPtr lame, int bitrate);
			[DllImport(Library)] public static extern int lame_init_params(IntPtr lame);
			[DllImport(Library)] public static extern int lame_encode_buffer(IntPtr lame, short[] left, short[] right, int samples, byte[] mp3, int size);
			[DllImport(Library)] public static extern int lame_encode_buffer_interleaved(IntPtr lame, short[] pcm, int samples, byte[] mp3, int size);
			[DllImport(Library)] public static extern int lame_encode_flush(IntPtr lame, byte[] mp3, int size);
			[DllImport(Library)] public static extern int lame_close(IntPtr lame);
		}
	}
}
