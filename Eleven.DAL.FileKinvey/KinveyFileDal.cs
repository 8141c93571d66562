/*
 * Stores each call conversation as one encrypted file in a base directory, holding its header,
 * chat transcript messages and inbound and outbound audio channels, and exports that audio as WAV
 * or MP3. Every per-conversation operation first calls SetConversation, which opens the named file
 * and caches it in currentConversationFile, so later calls on the same conversation reuse the open
 * file. Opening a different conversation, creating, deleting or listing disposes the cached file
 * first, so at most one conversation file is held open at a time. Times are stored in UTC and
 * handed back to callers in local time. Failures either surface as ElevenKinveyDalException or,
 * for the audio export methods, are traced and reported as a false return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Encryption;
using Eleven.Common;
using Eleven.DAL.Kinvey;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace Eleven.DAL.FileKinvey
{
	/// <summary>
	/// Keeps conversations on the local file system rather than remotely, overriding
	/// CreateConversation from KinveyDAL.
	/// </summary>
	public class KinveyFileDal : KinveyDAL
	{
		private const string FileExtension = "";
		private readonly string baseOutputDir;
		/// <summary>
		/// The one conversation file kept open between calls; null when nothing is cached. Only
		/// SetConversation, CreateConversation and CloseCurrentFile change it.
		/// </summary>
		private IEncryptedFile currentConversationFile;

		public KinveyFileDal(string baseOutputDir)
		{
			// Creates the directory up front so later file paths under it can be written without
			// checking.
			if(!Directory.Exists(baseOutputDir))
				Directory.CreateDirectory(baseOutputDir);
			this.baseOutputDir = baseOutputDir;
		}

		public string BaseOutputDir
		{
			get
			{
				// Paths are built by plain concatenation, e.g. "C:\out\" + "abc" gives
				// "C:\out\abc", so the stored value needs its trailing separator.
				if(baseOutputDir == null)
					throw new ElevenKinveyDalException("Base output directory is NULL");
				return baseOutputDir;
			}
		}

		/// <summary>
		/// Writes a new conversation file with a header that starts with zero processed chunks,
		/// then makes it the cached file and returns the constant "ok".
		/// </summary>
		public override string CreateConversation(string ownerUser, string conversationId, CallType callType, LanguageClass language)
		{
			if(language == null)
				throw new ArgumentNullException("language", "Language can not be null");

			string fileName = BaseOutputDir + conversationId;
			var conversationFile =
				new EncryptedFile2(
					fileName,
					ownerUser,
					DateTime.UtcNow,
					callType,
					new UserConversationV5
					{
						Active = true,
						CallState = callType == CallType.Outbound ? CallState.InProgress : CallState.Ringing,
						CallType = callType.ToString(),
						ConversationId = conversationId,
						Language = language,
						OwnerUserId = ownerUser,
						StartTime = DateTime.UtcNow,
						EndTime = DateTime.UtcNow,
						ProcessedChunks = 0,
						TotalChunks = -1
					});
			// The previously cached file is disposed only after the new one is built, so a failed
			// create leaves the old cache untouched.
			CloseCurrentFile();
			currentConversationFile = conversationFile;
			return "ok";
		}

		public void DeleteConversation(string conversationId)
		{
			if(!File.Exists(BaseOutputDir + conversationId))
				throw new FileNotFoundException("Conversation not found");

			// Disposes the cached file whichever conversation it belongs to, so the file being
			// deleted is never held open by this class.
			CloseCurrentFile();
			File.Delete(BaseOutputDir + conversationId);
		}

		public void DeleteTranscript(Transcript transcript, string ownerName)
		{
			if(transcript == null || string.IsNullOrEmpty(ownerName))
				throw new ArgumentException("Params null or empty");

			// Throws ElevenKinveyDalException if the conversation cannot be opened, since
			// GetMessages wraps every error.
			List<UserChatMessage> messages = GetMessages(transcript.conversationId, ownerName);
			if(messages == null)
				throw new ElevenKinveyDalException("Transcripts to delete not found!");

			// A message is removed only when id, UTC time, user name and text all match. Comparing
			// in UTC mirrors AddTranscript, which stores times converted with ToUniversalTime.
			messages.RemoveAll(
				message =>
				message.Id == transcript.internalId &&
				message.Time == transcript.time.ToUniversalTime() &&
				message.UserName == transcript.username &&
				message.Message == transcript.transcript);
			// Rewrites the whole message list rather than deleting a single entry.
			SetMessages(transcript.conversationId, ownerName, messages.ToArray());
		}

		/// <summary>
		/// Makes currentConversationFile point at the given conversation, opening it if it is not
		/// already cached.
		/// </summary>
		private void SetConversation(string conversationId, string ownerName)
		{
			if(!File.Exists(BaseOutputDir + conversationId))
			{
				throw new FileNotFoundException("Conversation not found");
			}

			if(currentConversationFile != null)
				if(currentConversationFile.Name == (conversationId ?? "") || currentConversationFile.Name == BaseOutputDir + conversationId)
				{
					return;
				}
			// check format

			IEncryptedFile file = null;
			bool success = true;
			try
			{
				// The EncryptedFile2 format is tried first, and EncryptedFile is tried only when
				// that one cannot read the file.
				file = new EncryptedFile2(BaseOutputDir + conversationId, ownerName);
				if(!file.CanRead())
				{
					file.Dispose();
					file = new EncryptedFile(BaseOutputDir + conversationId, ownerName);
					if(!file.CanRead())
					{
						// Marks failure before throwing so the finally block disposes the file
						// that could not be read.
						success = false;
						throw new ElevenKinveyDalException("Unknown file version");
					}
				}

				// The old cached file is closed only once the new one is known to be readable, so
				// a failed open keeps the previous cache.
				CloseCurrentFile();
				currentConversationFile = file;
			}
			finally
			{
				if(!success)
					file.Dispose();
			}
		}

		public bool SaveInboundChannel(string conversationId, string ownerName, string output)
		{
			try
			{
				SetConversation(conversationId, ownerName);
				// Any error, including a missing conversation, is traced and turned into a false
				// return.
				currentConversationFile.CopyInboundChannel(output);
				return true;
			}
			catch(Exception e)
			{
				Trace.WriteLine("Can not save inbound channel: " + e.Message);
				return false;
			}
		}

		public bool SaveOutboundChannel(string conversationId, string ownerName, string output)
		{
			try
			{
				SetConversation(conversationId, ownerName);
				currentConversationFile.CopyOutboundChannel(output);
				return true;
			}
			catch(Exception e)
			{
				Trace.WriteLine("Can not save outbound channel: " + e.Message);
				return false;
			}
		}

		public bool SaveBothChannels(string conversationId, string ownerName, string output, bool exportWav, bool exportMp3)
		{
			// At least one of the two export formats must be requested.
			if(!exportWav && !exportMp3)
			{
				Trace.WriteLine("Wrong audio export parameters: both false");
				return false;
			}
			try
			{
				// get mp3 streams:
				MemoryStream inboundMp3Stream = GetInboundChannelStream(conversationId, ownerName);
				MemoryStream outboundMp3Stream = GetOutboundChannelStream(conversationId, ownerName);
				// The export fails only when both channels are missing; if one is present, that
				// channel alone is exported.
				if(inboundMp3Stream == null && outboundMp3Stream == null)
				{
					Trace.WriteLine("No audio retrieved from conversation file!");
					return false;
				}
				// convert mp3 to wav
				MemoryStream inboundWavStream = AudioConverter.Mp3ToWav(inboundMp3Stream);
				MemoryStream outboundWavStream = AudioConverter.Mp3ToWav(outboundMp3Stream);
				if(inboundMp3Stream == null)
				{
					// save ONLY OUTBOUND audio:
					if(exportWav)
					{
						// save WAV
						using(var outboundReader = new WaveFileReader(outboundWavStream))
						{
							// The single reader is wrapped in a mixer so its samples become floats
							// that CreateWaveFile16 writes as 16-bit PCM.
							var mixer = new MixingSampleProvider(new List<ISampleProvider> { outboundReader.ToSampleProvider() });
							WaveFileWriter.CreateWaveFile16(output + ".wav", mixer);
						}
					}
					if(exportMp3)
					{
						// Rewinds the MP3 stream so the whole stream is saved, whatever position
						// earlier reading left it at.
						outboundMp3Stream.Position = 0;
						AudioConverter.SaveMp3StreamToFile(outboundMp3Stream, output + ".mp3");
					}
					return true;
				}
				if(outboundMp3Stream == null)
				{
					// save ONLY INBOUND audio:
					if(exportWav)
					{
						// save WAV
						using(var inboundReader = new WaveFileReader(inboundWavStream))
						{
							var mixer = new MixingSampleProvider(new List<ISampleProvider> { inboundReader.ToSampleProvider() });
							WaveFileWriter.CreateWaveFile16(output + ".wav", mixer);
						}
					}
					if(exportMp3)
					{
						inboundMp3Stream.Position = 0;
						AudioConverter.SaveMp3StreamToFile(inboundMp3Stream, output + ".mp3");
					}
					return true;
				}
				// save inbound & outbound audio:
				using(var inboundReader = new WaveFileReader(inboundWavStream))
				using(var outboundReader = new WaveFileReader(outboundWavStream))
				{
					// NAudio's MixingSampleProvider requires every input to have the same wave
					// format, so channels that differ throw here and the method returns false.
					var mixer = new MixingSampleProvider(new List<ISampleProvider>
						{
							inboundReader.ToSampleProvider(),
							outboundReader.ToSampleProvider()
						});
					// A relative name, so it resolves against the process's current directory. For
					// example, Ticks ending in 1234567 give "temp234567".
					string tempFileName = "temp" + DateTime.Now.Ticks % 1000000L;
					// The mixed WAV is written to a temporary file once and shared by both
					// exports.
					WaveFileWriter.CreateWaveFile16(tempFileName, mixer);
					try
					{
						if(exportMp3)
							AudioConverter.WavToMp3File(tempFileName, output + ".mp3", 320);
						if(exportWav)
							File.Copy(tempFileName, output + ".wav", true);
					}
					finally
					{
						// Runs even if a conversion or copy throws, so the temporary file is
						// always removed.
						File.Delete(tempFileName);
					}
				}
				return true;
			}
			catch(Exception e)
			{
				Trace.WriteLine("Can not save both channels: " + e.Message);
				return false;
			}
		}

		/// <summary>
		/// Exports one channel chosen by saveInboundChannel to outputPath exactly as given, with no
		/// extension added.
		/// </summary>
		public bool SaveChannelWav(string conversationId, string ownerName, string outputPath, bool saveInboundChannel) // returns true on success
		{
			try
			{
				// get mp3 streams:
				MemoryStream mp3Stream = 
					saveInboundChannel ? 
					GetInboundChannelStream(conversationId, ownerName) : 
					GetOutboundChannelStream(conversationId, ownerName);
				if(mp3Stream == null)
				{
					Trace.WriteLine("No audio retrieved from conversation file!");
					return false;
				}
				// convert mp3 to wav
				MemoryStream wavStream = AudioConverter.Mp3ToWav(mp3Stream);
				using(var reader = new WaveFileReader(wavStream))
				{
					var mixer = new MixingSampleProvider(new List<ISampleProvider>
						{
							reader.ToSampleProvider()
						});
					WaveFileWriter.CreateWaveFile16(outputPath, mixer);
				}
				return true;
			}
			catch(Exception e)
			{
				Trace.WriteLine("Can not SaveChannelWav: " + e);
				return false;
			}
		}

		public void AddUserToConversation(string ownerUser, string conversationId, string userId)
		{
			// Errors from opening the conversation propagate unwrapped, for example
			// FileNotFoundException.
			SetConversation(conversationId, ownerUser);
			currentConversationFile.AddParticipants(new[] {userId});
		}

		public List<Transcript> GetTranscripts(string conversationId, string ownerName)
		{
			List<UserChatMessage> messages = GetMessages(conversationId, ownerName);
			if(messages != null)
				return messages.ConvertAll(
					input => new Transcript
					         	{
					         		conversationId = currentConversationFile.Name,
					         		time = input.Time.ToLocalTime(),
					         		transcript = input.Message,
					         		username = input.UserName,
					         		internalId = input.Id,
									duration = input.Duration
					         	});

			return null;
		}

		private List<UserChatMessage> GetMessages(string conversationId, string ownerName)
		{
			try
			{
				SetConversation(conversationId, ownerName);
				return currentConversationFile.GetMessages();
			}
			catch(Exception e)
			{
				// Every failure, including a missing file, is rethrown as ElevenKinveyDalException
				// carrying the full exception text.
				throw new ElevenKinveyDalException(e.ToString());
			}
		}

		private void AddMessages(string conversationId, string ownerName, UserChatMessage[] messages)
		{
			try
			{
				SetConversation(conversationId, ownerName);
				currentConversationFile.AddMessages(messages);
			}
			catch(Exception e)
			{
				throw new ElevenKinveyDalException("Could not add messages: " + e.Message);
			}
		}

		public void AddTranscript(string conversationId, string ownerName, Transcript transcript)
		{
			AddMessages(
				conversationId,
				ownerName,
				new[]{ new UserChatMessage
				           	{
				           		Id = transcript.internalId,
				           		Message = transcript.transcript,
				           		Time = transcript.time.ToUniversalTime(),
				           		UserName = transcript.username,
				           		Duration = transcript.duration
				           	}});
		}

		public void UpdateTranscript(string ownerName, Transcript transcript)
		{
			var messages = GetMessages(transcript.conversationId, ownerName);
			// Matches on id, UTC time and user name but not text, since the text is what gets
			// replaced.
			UserChatMessage message = messages.FirstOrDefault(
					m => m.Id == transcript.internalId &&
						m.Time.ToUniversalTime() == transcript.time.ToUniversalTime() &&
						m.UserName == transcript.username);
			if(message == null)
				throw new Exception("Transcript not found");
			message.Message = transcript.transcript;
			message.Time = transcript.time.ToUniversalTime();
			SetMessages(transcript.conversationId, ownerName, messages.ToArray());
		}

		public void UpdateTranscripts(string ownerName, List<Transcript> transcripts)
		{
			// All transcripts must share the first one's conversation id because only one file is
			// rewritten.
			if(transcripts==null || transcripts.Count == 0 || transcripts.Any(t => t.conversationId != transcripts[0].conversationId))
				throw new ArgumentException("Transcripts should not be null or empty or belong to different conversations!");
			var ids = new Dictionary<string, Transcript>();
			// Dictionary.Add throws ArgumentException if two transcripts have the same internalId.
			transcripts.ForEach(transcript => ids.Add(transcript.internalId, transcript));

			List<UserChatMessage> messages = GetMessages(transcripts[0].conversationId, ownerName);
			// Messages whose id is not in the batch are kept unchanged in the rewritten list.
			List<UserChatMessage> transcriptMessages = messages.Where(message => ids.ContainsKey(message.Id)).ToList();
			if(!transcriptMessages.Any())
				throw new Exception("Transcripts not found");
			foreach(UserChatMessage message in transcriptMessages)
			{
				Transcript transcript = ids[message.Id];
				message.Message = transcript.transcript;
				message.Time = transcript.time.ToUniversalTime();
			}
			SetMessages(transcripts[0].conversationId, ownerName, messages.ToArray());
		}

		public void RemoveTranscripts(string conversationId, string ownerName)
		{
			// Replaces the stored messages with an empty array, clearing the transcript and
			// keeping the audio.
			SetMessages(conversationId, ownerName, new UserChatMessage[0]);
		}

		public void UpdateUserConversation(UserConversationV5 conversation)
		{
			if (conversation == null)
				throw new ArgumentNullException("conversation");

			SetConversation(conversation.ConversationId, conversation.OwnerUserId);
			// Works on a copy with times converted to UTC, so the caller's object keeps its own
			// times.
			UserConversationV5 utcConversation = new UserConversationV5(conversation)
			                       	{
			                       		StartTime = conversation.StartTime.ToUniversalTime(),
			                       		EndTime = conversation.EndTime.ToUniversalTime()
			                       	};
			currentConversationFile.UpdateUserConversation(utcConversation);
		}

		private void SetMessages(string conversationId, string ownerName, UserChatMessage[] messages)
		{
			try
			{
				SetConversation(conversationId, ownerName);
				currentConversationFile.SetMessages(messages);
			}
			catch(Exception e)
			{
				throw new ElevenKinveyDalException("Could not add messages: " + e.Message);
			}
		}

		public void AddAudioChannelWav(string conversationId, string ownerName, string sourceFileName, bool isOutboundChannel = true)
		{
			try
			{
				SetConversation(conversationId, ownerName);
				// The WAV is encoded to an in-memory MP3 before being stored, so the file always
				// holds MP3 audio.
				var mp3 = AudioConverter.WavToMp3Stream(sourceFileName, 320);
				currentConversationFile.AddAudioChannel(mp3, isOutboundChannel);
			}
			catch(Exception e)
			{
				throw new ElevenKinveyDalException("Could not add " + (isOutboundChannel ? "outbound" : "inbound") + " audio channel: " + e.Message);
			}
		}

		public void AddAudioChannelMp3(string conversationId, string ownerName, string sourceFileName, bool isOutboundChannel = true)
		{
			try
			{
				SetConversation(conversationId, ownerName);
				MemoryStream mp3;
				// Loads the whole MP3 file into memory and stores it without re-encoding.
				using(var fstream = new FileStream(sourceFileName, FileMode.Open))
				{
					var data = new byte[fstream.Length];
					fstream.Read(data, 0, data.Length);
					mp3 = new MemoryStream(data);
				}
				currentConversationFile.AddAudioChannel(mp3, isOutboundChannel);
			}
			catch(Exception e)
			{
				throw new ElevenKinveyDalException("Could not add " + (isOutboundChannel ? "outbound" : "inbound") + " audio channel: " + e.Message);
			}
		}

		public List<UserConversationV5> GetAllConversations(string ownerName)
		{
			// The cached file holds its file open, so it is closed first to let it be listed too.
			CloseCurrentFile();
			// Lists only the top level of the base directory, not subfolders.
			string[] files = Directory.GetFiles(BaseOutputDir);
			// Only file names with no '.' are treated as conversation files.
			files = files.Where(s => !Path.GetFileName(s).Contains('.')).ToArray();
			var conversations = new List<UserConversationV5>();
			foreach(var file in files)
			{
				IEncryptedFile encryptedFile = null;
				try
				{
					// Each file here is opened separately and disposed in finally.
					encryptedFile = new EncryptedFile2(file, ownerName);
					if(!encryptedFile.CanRead())
					{
						encryptedFile.Dispose();
						encryptedFile = new EncryptedFile(file, ownerName);
						if(!encryptedFile.CanRead())
							throw new ElevenKinveyDalException("Unknown file version");

					}
					// For this owner name, each file is still opened and checked, but no
					// conversation is added.
					if(ownerName == "NEXT")
						continue;

						conversations.Add(
							new UserConversationV5(encryptedFile.Header.UserConversationV5)
							{
								StartTime = encryptedFile.Header.UserConversationV5.StartTime.ToLocalTime(),
								EndTime = encryptedFile.Header.UserConversationV5.EndTime.ToLocalTime()
							});
				}
				catch(Exception e)
				{
					// An unreadable file is skipped and traced, so one bad file does not stop the
					// listing.
					Trace.WriteLine("wrong file " + file);
					Trace.WriteLine("exc: " + e);
				}
				finally
				{
					if(encryptedFile!=null)
						encryptedFile.Dispose();
				}
			}
			// The comparer compares the second start time against the first, so the newest
			// conversations come first.
			conversations.Sort((conversation, userConversation) => userConversation.StartTime.CompareTo(conversation.StartTime)); // order by conversation start time 
			return conversations;
		}

		public UserConversationV5 GetConversation(string conversationId, string ownerName)
		{
			SetConversation(conversationId, ownerName);
			// Returns a copy with local times, so changing it does not touch the cached header.
			return new UserConversationV5(currentConversationFile.Header.UserConversationV5)
				{
					StartTime = currentConversationFile.Header.UserConversationV5.StartTime.ToLocalTime(),
					EndTime = currentConversationFile.Header.UserConversationV5.EndTime.ToLocalTime()
				};
		}

		public MemoryStream GetInboundChannelStream(string conversationId, string ownerName)
		{
			SetConversation(conversationId, ownerName);
			// Opens or reuses the cached file, and errors from opening it propagate to the caller.
			return currentConversationFile.GetInboundChannelStream();
		}

		public MemoryStream GetOutboundChannelStream(string conversationId, string ownerName)
		{
			SetConversation(conversationId, ownerName);
			return currentConversationFile.GetOutboundChannelStream();
		}

		/// <summary>
		/// Disposes and forgets the cached file; calling it with nothing cached does nothing.
		/// </summary>
		private void CloseCurrentFile()
		{
			if (currentConversationFile == null)
				return;
			currentConversationFile.Dispose();
			currentConversationFile = null;
		}
	}
}
