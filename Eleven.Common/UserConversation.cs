/*
 * Json.NET writes this conversation record with camelCase names. Derived types such as
 * UserConversationV5 chain to its copy constructor, so their copies keep these shared fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Eleven.Common
{
    /// <summary>
    /// A conversation (call) and its participants.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class UserConversation
    {
        public UserConversation()
        {
        }

        /// <summary>
        /// Copies the conversation's own fields, leaving the server's metadata behind.
        /// </summary>
        public UserConversation(UserConversation conversation)
        {
            Active = conversation.Active;
            ConversationId = conversation.ConversationId;
            OwnerUserId = conversation.OwnerUserId;
            CallType = conversation.CallType;
            // A new list is made, so adding or removing participants on the copy leaves the
            // source's list untouched; a null list stays null.
            Participants = conversation.Participants == null ? null : new List<string>(conversation.Participants);
            StartTime = conversation.StartTime;
            Language = conversation.Language;
            TotalChunks = conversation.TotalChunks;
        }

        public bool Active { get; set; }
        public string ConversationId { get; set; }
        public string OwnerUserId { get; set; }
        public string CallType { get; set; }
        public List<string> Participants { get; set; }
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Language is assigned by reference, so both conversations share one LanguageClass object.
        /// </summary>
        public LanguageClass Language { get; set; }
        public int TotalChunks { get; set; }
    }
}
