/*
 * Plain data record for one cue: speaker, transcript id, owner flag and time span.
 */
using System;

namespace GrayPlayer
{
	public class TrackbarCue
	{
		public string Speaker;

		public string TranscriptId;

		public bool IsOwners;

		public TimeSpan Starting;

		public TimeSpan Ending;
	}
}
