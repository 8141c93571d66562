// Example of NuanceRecognizer against the dictation stand-in (stubs/NuanceStub on the NuanceHost of
// App.config): recognizes a 16 kHz 16-bit mono WAV file and prints the status and text.
// Usage: RecognizerExample.exe <file.wav> [speaker] [language, e.g. en-US]
using System;
using Eleven.Common;

namespace RecognizerExample
{
    static class Program
    {
        static void Main(string[] args)
        {
            var language = new LanguageClass { Key = args.Length > 2 ? args[2] : "en-US" };
            RecognitionResults results = args.Length > 1
                ? NuanceRecognizer.NuanceRecognizer.Recognize(args[0], args[1], language)
                : NuanceRecognizer.NuanceRecognizer.Recognize(args[0], language);
            Console.WriteLine(results.Status + ": " + results.Text);
        }
    }
}
