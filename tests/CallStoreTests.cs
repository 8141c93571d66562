/*
 * Tests a directory-backed call store. Each test builds a KinveyFileDal over its own temporary
 * directory, drives it through its public calls, and reads the results back through the store, the
 * encrypted file classes or NAudio. Conversations, transcripts and audio channels are created,
 * changed and removed in turn, and audio is checked by play length rather than by bytes. The last
 * test writes files with the older EncryptedFile class and checks that both that class and the
 * store read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Eleven.Common;
using Eleven.DAL.FileKinvey;
using Eleven.DAL.Kinvey;
using Encryption;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Xunit;

namespace Tests
{
    public class CallStoreTests
    {
        private const string Owner = "alice";
        private static readonly LanguageClass English = new LanguageClass { Key = "en-US" };
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own directory. The
        /// trailing separator lets paths be built by plain concatenation, as in store + "junk".
        /// </summary>
        private readonly string store = Path.Combine(Path.GetTempPath(), "store." + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        /// <summary>
        /// Writes a sine tone of the given length as a 16 kHz mono 16-bit WAV in a new temp file
        /// and returns its path. For example, Tone(3, 440) holds 48000 samples, which is 96000 data
        /// bytes.
        /// </summary>
        private static string Tone(double seconds, float frequency)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".wav");
            var tone = new SignalGenerator(16000, 1) { Frequency = frequency, Gain = 0.3 }.Take(TimeSpan.FromSeconds(seconds));
            WaveFileWriter.CreateWaveFile16(file, tone);
            return file;
        }

        private static TimeSpan WavLength(string file)
        {
            using (var reader = new WaveFileReader(file)) return reader.TotalTime;
        }

        /// <summary>
        /// Builds a one-second transcript owned by Owner. The conversation id stays null unless
        /// given, and the store fills it in on add, as checked below.
        /// </summary>
        private static Transcript Line(string id, string text, DateTime time, string conversationId = null)
        {
            return new Transcript { conversationId = conversationId, internalId = id, transcript = text, time = time, username = Owner, duration = 1 };
        }

        [Fact]
        public void ConversationsAreCreatedUpdatedListedAndDeleted()
        {
            var dal = new KinveyFileDal(store);
            Assert.Throws<ArgumentNullException>(() => dal.CreateConversation(Owner, "old", CallType.Outbound, null));
            dal.CreateConversation(Owner, "old", CallType.Outbound, English);
            dal.CreateConversation(Owner, "new", CallType.Cyvotra, English);
            // The listing below must skip this stray file and return only the two calls.
            File.WriteAllText(store + "junk", "not a call file");

            UserConversationV5 conversation = dal.GetConversation("old", Owner);
            // The start state depends on the call type: an outbound call starts in progress and a
            // Cyvotra call starts ringing.
            Assert.Equal(CallState.InProgress, conversation.CallState);
            Assert.Equal(CallState.Ringing, dal.GetConversation("new", Owner).CallState);
            // These changes are written back and then checked through GetAllConversations. The
            // start time is allowed a minute either side.
            conversation.StartTime = DateTime.Now.AddHours(-1);
            conversation.ProcessedChunks = 3;
            dal.UpdateUserConversation(conversation);
            dal.AddUserToConversation(Owner, "old", "bob");
            // Adding the same participant twice must leave a single entry.
            dal.AddUserToConversation(Owner, "old", "bob");

            List<UserConversationV5> all = dal.GetAllConversations(Owner);
            // The expected order puts "new" first. "old" comes later both by name and by its start
            // time, which was moved an hour back, so either ordering gives this result.
            Assert.Equal(new[] { "new", "old" }, all.Select(c => c.ConversationId));
            Assert.Equal(new[] { "bob" }, all[1].Participants);
            Assert.Equal(3, all[1].ProcessedChunks);
            Assert.InRange(all[1].StartTime, DateTime.Now.AddHours(-1).AddMinutes(-1), DateTime.Now.AddHours(-1).AddMinutes(1));
            Assert.Equal("en-US", all[1].Language.Key);

            Assert.Empty(dal.GetAllConversations("mallory"));
            // A second store over the same directory must refuse another user's request for this
            // conversation with ElevenKinveyDalException.
            Assert.Throws<ElevenKinveyDalException>(() => new KinveyFileDal(store).GetConversation("old", "mallory"));

            dal.DeleteConversation("old");
            // Deleting a conversation that is already gone throws FileNotFoundException with this
            // exact message, and only the other call stays listed.
            Assert.Equal("Conversation not found", Assert.Throws<FileNotFoundException>(() => dal.DeleteConversation("old")).Message);
            Assert.Single(dal.GetAllConversations(Owner));
        }

        [Fact]
        public void TranscriptsAreAddedUpdatedAndRemoved()
        {
            var dal = new KinveyFileDal(store);
            dal.CreateConversation(Owner, "call", CallType.Outbound, English);
            DateTime now = DateTime.Now;
            dal.AddTranscript("call", Owner, Line("1", "one", now));
            dal.AddTranscript("call", Owner, Line("2", "two", now.AddSeconds(1)));
            dal.AddTranscript("call", Owner, Line("3", "three", now.AddSeconds(2)));

            List<Transcript> transcripts = dal.GetTranscripts("call", Owner);
            Assert.Equal(new[] { "one", "two", "three" }, transcripts.Select(t => t.transcript));
            Assert.Equal("call", transcripts[0].conversationId);
            Assert.Equal(now, transcripts[0].time);

            transcripts[0].transcript = "first";
            dal.UpdateTranscript(Owner, transcripts[0]);
            transcripts[1].transcript = "second";
            transcripts[2].transcript = "third";
            dal.UpdateTranscripts(Owner, new List<Transcript> { transcripts[1], transcripts[2] });
            Assert.Equal(new[] { "first", "second", "third" }, dal.GetTranscripts("call", Owner).Select(t => t.transcript));

            // UpdateTranscripts rejects a batch whose items belong to different conversations.
            Assert.Throws<ArgumentException>(() => dal.UpdateTranscripts(Owner, new List<Transcript> { transcripts[0], Line("9", "x", now, "other") }));
            // xUnit's Assert.Throws matches the exact type, so updating an id that was never added
            // must throw a plain Exception.
            Assert.Throws<Exception>(() => dal.UpdateTranscript(Owner, Line("9", "x", now, "call")));

            dal.DeleteTranscript(dal.GetTranscripts("call", Owner)[1], Owner);
            Assert.Equal(new[] { "first", "third" }, dal.GetTranscripts("call", Owner).Select(t => t.transcript));
            dal.RemoveTranscripts("call", Owner);
            Assert.Empty(dal.GetTranscripts("call", Owner));
        }

        [Fact]
        public void AudioChannelsAreStoredAndExported()
        {
            var dal = new KinveyFileDal(store);
            // The two tones differ in length, 3 s outbound and 2 s inbound, so each saved file can
            // be told apart by its duration.
            string outbound = Tone(3, 440), inbound = Tone(2, 660);
            dal.CreateConversation(Owner, "both", CallType.Outbound, English);
            dal.AddAudioChannelWav("both", Owner, outbound, true);
            string mp3 = store + "inbound.mp3";
            AudioConverter.WavToMp3File(inbound, mp3, 128);
            dal.AddAudioChannelMp3("both", Owner, mp3, false);
            // Each channel can be set only once: adding outbound or inbound again throws
            // ElevenKinveyDalException.
            Assert.Throws<ElevenKinveyDalException>(() => dal.AddAudioChannelWav("both", Owner, outbound, true));
            Assert.Throws<ElevenKinveyDalException>(() => dal.AddAudioChannelMp3("both", Owner, mp3, false));

            Assert.NotNull(dal.GetOutboundChannelStream("both", Owner));
            Assert.True(dal.SaveInboundChannel("both", Owner, store + "in.mp3"));
            Assert.True(dal.SaveOutboundChannel("both", Owner, store + "out.mp3"));
            Assert.True(dal.SaveChannelWav("both", Owner, store + "in.wav", true));
            // A length near 2 s shows that this call, with true, wrote the inbound channel. The
            // upper bound leaves room for the padding an MP3 round trip can add.
            Assert.InRange(WavLength(store + "in.wav").TotalSeconds, 1.9, 2.3);

            string export = Path.Combine(Environment.CurrentDirectory, "both");
            Assert.False(dal.SaveBothChannels("both", Owner, export, false, false));
            Assert.True(dal.SaveBothChannels("both", Owner, export, true, true));
            // The mix lasts as long as the longer channel, about 3 s.
            Assert.InRange(WavLength(export + ".wav").TotalSeconds, 2.9, 3.3);
            // The decoded MP3 is measured in bytes. The bounds count 32000 bytes as one second:
            // 16000 samples of 2 bytes each, the format Tone writes.
            Assert.InRange(AudioConverter.Mp3ToWav(new MemoryStream(File.ReadAllBytes(export + ".mp3"))).Length, 2.9 * 32000, 3.4 * 32000);
            // Exporting again over existing files must still succeed, and no temp* files may be
            // left in the working directory.
            Assert.True(dal.SaveBothChannels("both", Owner, export, true, true));
            Assert.Empty(Directory.GetFiles(Environment.CurrentDirectory, "temp*"));
            File.Delete(export + ".wav");
            File.Delete(export + ".mp3");

            // The stream's position is already at its end, yet the stored channel must begin with
            // its three bytes. So AddAudioChannel has to read from the start of the stream.
            var written = new MemoryStream(new byte[] { 1, 2, 3 });
            written.Position = 3;
            using (var file = new EncryptedFile2(store + "v2", Owner, DateTime.UtcNow, CallType.Outbound, new UserConversationV5()))
            {
                file.AddAudioChannel(written, true);
                Assert.Equal(new byte[] { 1, 2, 3 }, file.GetOutboundChannelStream().ToArray().Take(3));
            }

            dal.CreateConversation(Owner, "one", CallType.Outbound, English);
            // A call with no audio saves nothing, and both save calls return false.
            Assert.False(dal.SaveChannelWav("one", Owner, store + "none.wav", false));
            Assert.False(dal.SaveBothChannels("one", Owner, store + "none", true, true));
            dal.AddAudioChannelWav("one", Owner, inbound, false);
            Assert.Null(dal.GetOutboundChannelStream("one", Owner));
            // With only the inbound channel, the outbound stream is null. SaveBothChannels still
            // writes a WAV of that single 2 s channel, plus an MP3.
            Assert.True(dal.SaveBothChannels("one", Owner, store + "one", true, true));
            Assert.InRange(WavLength(store + "one.wav").TotalSeconds, 1.9, 2.3);
            Assert.True(File.Exists(store + "one.mp3"));
        }

        [Fact]
        public void VersionOneFilesAreReadBack()
        {
            Directory.CreateDirectory(store);
            string outbound = Tone(1, 440);
            var message = new UserChatMessage { Id = "1", Message = "hello", Time = DateTime.UtcNow, UserName = Owner };
            // The file is written with the lowercase cyvotra value, and reading it back must
            // report CallType.Cyvotra.
            using (var file = new EncryptedFile(store + "v1", Owner, DateTime.UtcNow, CallType.cyvotra))
            {
                file.SetAudioAndMessages(outbound, new[] { message });
                file.AddParticipants(new[] { "bob" });
            }
            using (var file = new EncryptedFile(store + "v1", Owner))
            {
                Assert.True(file.CanRead());
                Assert.Equal(CallType.Cyvotra, file.Header.CallType);
                Assert.Equal(new[] { "bob" }, file.GetParticipants());
                // The outbound stream must begin with every byte of the source WAV file, header
                // included.
                Assert.Equal(File.ReadAllBytes(outbound), file.GetOutboundChannelStream().ToArray().Take((int)new FileInfo(outbound).Length));
                var written = new MemoryStream();
                written.Write(new byte[] { 1, 2, 3 }, 0, 3);
                // Write leaves the stream positioned after its three bytes, and the inbound
                // channel must still begin with them.
                file.AddAudioChannel(written, false);
                Assert.Equal(new byte[] { 1, 2, 3 }, file.GetInboundChannelStream().ToArray().Take(3));
                file.UpdateUserConversation(new UserConversationV5 { ConversationId = "v1" });
                file.SetMessages(new[] { message });
                Assert.Equal("v1", file.Header.UserConversationV5.ConversationId);
            }
            using (new EncryptedFile(store + "app", Owner, DateTime.UtcNow, CallType.Cyvotra)) { }
            using (var file = new EncryptedFile(store + "app", Owner))
                Assert.Equal(CallType.Cyvotra, file.Header.CallType);
            // Another user opening the same file gets CanRead false.
            using (var file = new EncryptedFile(store + "v1", "mallory"))
                Assert.False(file.CanRead());
            // The store reads the older file's chat message back as its single transcript.
            Assert.Equal("hello", new KinveyFileDal(store).GetTranscripts("v1", Owner).Single().transcript);
        }
    }
}
