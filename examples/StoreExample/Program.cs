// Example of the local encrypted call store (KinveyFileDal): records a call from two WAV files
// (outbound and inbound channel), adds transcripts, lists the store's conversations and exports
// the call to <store>/export.wav and <store>/export.mp3.
// Usage: StoreExample.exe <store folder> <outbound.wav> <inbound.wav>
using System;
using System.IO;
using Eleven.Common;
using Eleven.DAL.FileKinvey;

namespace StoreExample
{
    static class Program
    {
        static void Main(string[] args)
        {
            const string owner = "alice";
            string store = Path.GetFullPath(args[0]) + Path.DirectorySeparatorChar;
            var dal = new KinveyFileDal(store);

            string conversationId = "call" + DateTime.Now.Ticks;
            dal.CreateConversation(owner, conversationId, CallType.Cyvotra, new LanguageClass { Key = "en-US", DisplayName = "English" });
            dal.AddUserToConversation(owner, conversationId, "bob");
            dal.AddAudioChannelWav(conversationId, owner, args[1], true);
            dal.AddAudioChannelWav(conversationId, owner, args[2], false);
            dal.AddTranscript(conversationId, owner, new Transcript { internalId = "1", time = DateTime.Now, transcript = "hello bob", username = owner });
            dal.AddTranscript(conversationId, owner, new Transcript { internalId = "2", time = DateTime.Now.AddSeconds(2), transcript = "hello alice", username = "bob" });

            // The call is over and recognized: the list shows it as a completed call.
            UserConversationV5 recorded = dal.GetConversation(conversationId, owner);
            recorded.CallState = CallState.Completed;
            recorded.EndTime = recorded.StartTime.AddSeconds(4);
            dal.UpdateUserConversation(recorded);

            foreach (UserConversationV5 conversation in dal.GetAllConversations(owner))
            {
                Console.WriteLine("conversation " + conversation.ConversationId + " " + conversation.StartTime + " "
                    + conversation.CallType + " with " + string.Join(", ", conversation.Participants));
                foreach (Transcript transcript in dal.GetTranscripts(conversation.ConversationId, owner))
                    Console.WriteLine("  " + transcript.time + " " + transcript.username + ": " + transcript.transcript);
            }

            string export = Path.Combine(store, "export");
            Console.WriteLine("exported: " + dal.SaveBothChannels(conversationId, owner, export, true, true) + " -> " + export + ".wav, " + export + ".mp3");
        }
    }
}
