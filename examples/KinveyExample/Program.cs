// Example of KinveyDAL against the Kinvey stand-in (stubs/KinveyStub on the KinveyBaseAddress of
// App.config): signs a user up, logs in, creates a server conversation with a transcript and reads
// it back. Usage: KinveyExample.exe [user name]
using System;
using Eleven.Common;
using Eleven.DAL.Kinvey;

namespace KinveyExample
{
    static class Program
    {
        static void Main(string[] args)
        {
            // Without an argument the user name is "user" plus the current tick count, so runs
            // made at different moments sign up different names.
            string user = args.Length > 0 ? args[0] : "user" + DateTime.Now.Ticks;
            var dal = new KinveyDAL();
            // The results of sign-up and login are only printed and never checked, so the example
            // goes on even when either reports a failure.
            Console.WriteLine("sign-up: " + dal.SignUp(user, user + "@example.com", "secret", "", null));
            Console.WriteLine("login: " + dal.Login(user, "secret", user));

            // A fresh GUID names the conversation, so each run creates a new one.
            string conversationId = Guid.NewGuid().ToString();
            dal.CreateConversation(user, conversationId, CallType.cyvotra, new LanguageClass { Key = "en-US", DisplayName = "English" });
            dal.AddUserToConversation(user, conversationId, "friend");
            // The transcript is tied to the conversation's stored _id, looked up by the GUID after
            // creation, not to the GUID itself; GetTranscripts below queries by that same _id.
            dal.AddTranscriptToConversation(new Transcript
            {
                conversationId = dal.GetConversation(conversationId)._id,
                internalId = Guid.NewGuid().ToString(),
                time = DateTime.Now,
                transcript = "hello from the example",
                username = user
            });

            // The conversation is fetched again after the transcript is added, not reused from the
            // earlier lookup.
            UserConversationResponse conversation = dal.GetConversation(conversationId);
            Console.WriteLine("conversation " + conversation.ConversationId + " started " + conversation.StartTime
                + ", participants " + string.Join(", ", conversation.Participants) + ", chunks " + conversation.TotalChunks);
            foreach (Transcript transcript in dal.GetTranscripts(conversation._id))
                Console.WriteLine("transcript " + transcript.time + " " + transcript.username + ": " + transcript.transcript);
        }
    }
}
