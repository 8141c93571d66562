/*
 * Tests run NuanceRecognizer.Recognize against a local speech stub on port 8092, feeding it WAV
 * files that are synthesized on the fly. The stub prints a line for each dictation request, and
 * the tests wait for that line to check that the speaker is sent as a hash together with the
 * language key. Silence, an unknown language, a missing file and a null language are each checked
 * for the status or exception they produce, and the last class expects FatalError.
 */
using System;
using System.Diagnostics;
using System.IO;
using Eleven.Common;
using Xunit;
using Recognizer = NuanceRecognizer.NuanceRecognizer;

namespace Tests
{
    public sealed class NuanceFixture : StubProcess
    {
        public NuanceFixture() : base("NuanceStub", 8092) { }
    }

    public class RecognizerTests : IClassFixture<NuanceFixture>
    {
        private static readonly LanguageClass English = new LanguageClass { Key = "en-US" };
        private readonly NuanceFixture fixture;

        public RecognizerTests(NuanceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// A 16 kHz 16-bit mono WAV made with espeak-ng and sox; sox's "-n" input with no text gives silence.
        /// </summary>
        public static string Wav(string words)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".wav");
            string raw = file + ".raw.wav";
            // Null words take the silence branch, two seconds long through trim 0 2. Otherwise
            // espeak-ng writes to the .raw.wav side file, and sox converts that into the target
            // format.
            string command = words == null
                ? "sox -n -r 16000 -c 1 -b 16 " + file + " trim 0 2"
                : "espeak-ng -w " + raw + " \"" + words + "\" && sox " + raw + " -r 16000 -c 1 -b 16 " + file;
            // The command runs through bash and is awaited, so the file has been written before
            // Wav returns.
            using (Process shell = Process.Start(new ProcessStartInfo("bash", "-c '" + command + "'") { UseShellExecute = false }))
                shell.WaitForExit();
            return file;
        }

        [Fact]
        public void SpeechIsRecognizedUnderTheSpeakersHash()
        {
            RecognitionResults results = Recognizer.Recognize(Wav("hello, this is a test of speech recognition"), "bob", English);
            Assert.Equal(RecognitionStatus.Ok, results.Status);
            Assert.NotEmpty(results.Text);
            // The hash string is asserted to be 39 characters long.
            Assert.Equal(39, Recognizer.GetHashString("bob").Length);
            // The stub logs the hash of the speaker rather than the plain name, followed by the
            // language key.
            fixture.WaitFor(l => l == "dictation " + Recognizer.GetHashString("bob") + " en-US");

            // The overload without a speaker sends the hash of "anonymous".
            Assert.Equal(RecognitionStatus.Ok, Recognizer.Recognize(Wav("good morning"), English).Status);
            fixture.WaitFor(l => l == "dictation " + Recognizer.GetHashString("anonymous") + " en-US");
        }

        [Fact]
        public void SilenceAndUnknownLanguagesAreNotRecognized()
        {
            Assert.Equal(RecognitionStatus.NotRecognized, Recognizer.Recognize(Wav(null), "bob", English).Status);
            // A language the stub does not handle yields NotRecognized with empty text, not an
            // error.
            RecognitionResults results = Recognizer.Recognize(Wav("good morning"), "bob", new LanguageClass { Key = "de-DE" });
            Assert.Equal(RecognitionStatus.NotRecognized, results.Status);
            Assert.Equal("", results.Text);
        }

        [Fact]
        public void MissingFileAndLanguageAreRefused()
        {
            // A missing input file is reported as UnrecoverableError, while a null language
            // throws.
            Assert.Equal(RecognitionStatus.UnrecoverableError, Recognizer.Recognize("/nonexistent.wav", "bob", English).Status);
            Assert.Throws<ArgumentNullException>(() => Recognizer.Recognize(Wav(null), "bob", null));
        }
    }

    public class UnreachableRecognizerTests
    {
        /// <summary>
        /// This class attaches no fixture and so starts no stub itself; Recognize is expected to
        /// report FatalError.
        /// </summary>
        [Fact]
        public void UnreachableServerIsFatal()
        {
            Assert.Equal(RecognitionStatus.FatalError, Recognizer.Recognize(RecognizerTests.Wav(null), "bob", new LanguageClass { Key = "en-US" }).Status);
        }
    }
}
