/*
 * Integration tests run KinveyDAL against a local stub server that KinveyFixture starts, covering
 * accounts, settings, conversations with transcripts, premium licences, activity logs and file
 * storage. Each test builds its own KinveyDAL and creates users with fresh Guid-based names, so
 * records that other tests leave on the shared server do not collide with its own. The settings
 * test posts records straight to the server's appdata path to set up data that the DAL only reads.
 */
using System;
using System.IO;
using System.Linq;
using Eleven.Common;
using Eleven.DAL.Kinvey;
using Xunit;

namespace Tests
{
    public sealed class KinveyFixture : StubProcess
    {
        /// <summary>
        /// xUnit creates one instance for all tests in KinveyDalTests and disposes it after them,
        /// so every test in the class shares the stub process on port 8090.
        /// </summary>
        public KinveyFixture() : base("KinveyStub", 8090) { }
    }

    public class KinveyDalTests : IClassFixture<KinveyFixture>
    {
        private static readonly LanguageClass English = new LanguageClass { Key = "en-US" };

        /// <summary>
        /// Signs up a user named "user" plus 32 hex digits, with an email built from that name. The
        /// last argument is null here, while the invite test passes an inviter's name in that slot.
        /// </summary>
        private static string NewUser(KinveyDAL dal)
        {
            string name = "user" + Guid.NewGuid().ToString("N");
            dal.SignUp(name, name + "@example.com", "secret", "meta", null);
            return name;
        }

        [Fact]
        public void AccountsSignUpLogInUpdateAndDelete()
        {
            var dal = new KinveyDAL();
            string name = NewUser(dal);
            // Signing up alone leaves the DAL unauthenticated; only Login makes IsAuthenticated
            // true.
            Assert.False(dal.IsAuthenticated());
            Assert.Equal("ok", dal.Login(name, "secret", name));
            Assert.True(dal.IsAuthenticated());
            Assert.Equal(TimeSpan.Zero, dal.TimeDelta);

            UserClass user = dal.GetUserByCyvotraLogin(name);
            // Lookups by user name and by login name must resolve to the same record id.
            Assert.Equal(dal.GetUserIdByUserName(name), user._id);
            Assert.Equal(user._id, dal.GetUserIdByCyvotraLogin(name));
            user.email = "changed@example.com";
            dal.UpdateUser(user);
            Assert.Equal("changed@example.com", dal.GetUserByCyvotraLogin(name).email);
            // Changing the email must not break logging in with the unchanged password.
            Assert.Equal("ok", dal.Login(name, "secret", name));
            // ResetPassword is only called here; its outcome is not asserted.
            dal.ResetPassword(name);

            dal.DeleteUser(name);
            // After deletion the id lookup yields an empty string instead of throwing, while Login
            // throws.
            Assert.Equal(string.Empty, dal.GetUserIdByUserName(name));
            Assert.Throws<ElevenKinveyDalException>(() => dal.Login(name, "secret", name));
            string other = NewUser(dal);
            // The overload that takes true is exercised on a second user; afterwards the user
            // lookup returns null.
            dal.DeleteUser(other, true);
            Assert.Null(dal.GetUserByCyvotraLogin(other));
        }

        [Fact]
        public void SettingsFollowTheProgramLanguageThenEnglish()
        {
            var dal = new KinveyDAL { ProgramLanguage = "de" };
            // Before any Settings record exists, GetSettings returns an object whose Language is
            // null.
            Assert.Null(dal.GetSettings().Language);
            using (var client = new System.Net.WebClient())
            {
                // Three records go straight into the server's Settings collection, so the DAL has
                // to choose between them.
                foreach (string language in new[] { "fr", "en", "de" })
                {
                    client.Headers["Content-Type"] = "application/json";
                    client.UploadString("http://127.0.0.1:8090/appdata/YOUR_APP_KEY/Settings", "{\"Language\":\"" + language + "\"}");
                }
            }
            // With ProgramLanguage "de" the DAL picks the matching record, although the fr and en
            // records were posted first.
            Assert.Equal("de", dal.ElevenSettings.Language);
            dal.ProgramLanguage = "it";
            // No record exists for "it", so GetSettings falls back to the "en" record.
            Assert.Equal("en", dal.GetSettings().Language);
        }

        [Fact]
        public void AccountRefusals()
        {
            var dal = new KinveyDAL();
            string name = NewUser(dal);
            // The third Login argument must equal the user name. A mismatch throws with this
            // message and leaves the DAL unauthenticated.
            Assert.Equal("Cyvotra users not match", Assert.Throws<ElevenKinveyDalException>(() => dal.Login(name, "secret", "someone else")).Message);
            Assert.False(dal.IsAuthenticated());
            Assert.Throws<ElevenKinveyDalException>(() => dal.Login(name, "wrong", name));
            // Deleting a name that has no account throws instead of doing nothing.
            Assert.Equal("User is undefined", Assert.Throws<ElevenKinveyDalException>(() => dal.DeleteUser("nobody" + Guid.NewGuid())).Message);

            string twin = NewUser(dal);
            UserClass user = dal.GetUserByCyvotraLogin(twin);
            // Renaming the second user to the first user's name leaves two accounts with one
            // username, and the login-name id lookup then throws instead of choosing one of them.
            user.username = name;
            dal.UpdateUser(user);
            Assert.Throws<ElevenKinveyDalException>(() => dal.GetUserIdByCyvotraLogin(name));
        }

        [Fact]
        public void ConversationsAndTranscripts()
        {
            var dal = new KinveyDAL();
            string owner = NewUser(dal);
            string conversationId = Guid.NewGuid().ToString();
            // A null language is refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => dal.CreateConversation(owner, conversationId, CallType.cyvotra, null));
            Assert.Equal("ok", dal.CreateConversation(owner, conversationId, CallType.cyvotra, English));
            // Adding bob twice must not duplicate him: the participant list below holds exactly
            // bob and the owner, in sorted order.
            dal.AddUserToConversation(owner, conversationId, "bob");
            dal.AddUserToConversation(owner, conversationId, "bob");

            UserConversationResponse conversation = dal.GetConversation(conversationId);
            Assert.Equal(new[] { "bob", owner }.OrderBy(p => p), conversation.Participants);
            Assert.Equal("en-US", conversation.Language.Key);
            // GetConversationById takes the record _id, whereas the other lookups take the
            // caller's conversation id string.
            Assert.Equal(conversationId, dal.GetConversationById(conversation._id).ConversationId);
            Assert.Equal(conversationId, dal.GetActiveConversation(conversationId).ConversationId);
            // An active conversation can also be found through a participant, not only through its
            // owner.
            Assert.Equal(conversationId, dal.GetLatestActiveConversation("bob").ConversationId);
            Assert.Equal(conversationId, dal.GetAllConversations(owner).Single().ConversationId);

            for (int i = 0; i < 2; i++)
            {
                // Transcripts point at the conversation by its record _id, not by the conversation
                // id string.
                dal.AddTranscriptToConversation(new Transcript
                {
                    conversationId = conversation._id, internalId = "t" + i, time = DateTime.Now, transcript = "words " + i, username = owner, duration = 1.5
                });
            }
            // Each added transcript counts as one chunk, so two additions give a TotalChunks of 2.
            Assert.Equal(2, dal.GetConversationById(conversation._id).TotalChunks);
            Assert.Equal(new[] { "words 0", "words 1" }, dal.GetTranscripts(conversation._id).Select(t => t.transcript));
            // The editable record comes from GetTranscriptResponses. After UpdateTranscript the
            // text changes while duration stays at 1.5.
            TranscriptResponse first = dal.GetTranscriptResponses(conversation._id).First(t => t.internalId == "t0");
            first.transcript = "corrected";
            dal.UpdateTranscript(first);
            Assert.Contains(dal.GetTranscripts(conversation._id), t => t.transcript == "corrected" && t.duration == 1.5);

            // Ending returns the conversation marked inactive, after which both active lookups
            // yield null.
            Assert.False(dal.EndConversation(owner, conversationId).Active);
            Assert.Null(dal.GetActiveConversation(conversationId));
            Assert.Null(dal.GetLatestActiveConversation("bob"));
            Assert.Throws<ElevenKinveyDalException>(() => dal.AddUserToConversation(owner, "missing" + Guid.NewGuid(), "bob"));
        }

        [Fact]
        public void PremiumLicencesCallsAndInvites()
        {
            var dal = new KinveyDAL();
            string name = NewUser(dal);
            // A zero duration is rejected with ArgumentOutOfRangeException, and an unknown user
            // with the DAL's own exception.
            Assert.Throws<ArgumentOutOfRangeException>(() => dal.GeneratePremiumLicence(name, TimeSpan.Zero));
            Assert.Throws<ElevenKinveyDalException>(() => dal.GeneratePremiumLicence("nobody" + Guid.NewGuid(), TimeSpan.FromDays(1)));

            PremiumLicence licence = dal.GeneratePremiumLicence(name, TimeSpan.FromDays(30));
            Assert.False(dal.GetPremiumLicence(licence._id).Activated);
            // Activation returns the end of the premium period, about 30 days from now, and stores
            // it on the user as its tick count in a string.
            DateTime end = dal.ActivatePremiumLicence(licence._id, name);
            Assert.InRange(end, DateTime.Now.AddDays(29.9), DateTime.Now.AddDays(30.1));
            Assert.True(dal.GetPremiumLicence(licence._id).Activated);
            Assert.Equal(end.Ticks.ToString(), dal.GetUserByCyvotraLogin(name).PremiumEndPeriod);
            Assert.Equal("Premium licence already activated!", Assert.Throws<ElevenKinveyDalException>(() => dal.ActivatePremiumLicence(licence._id, name)).Message);

            string other = NewUser(dal);
            // This licence belongs to name, so activating it for another user or for an unknown
            // user throws, and the licence stays unactivated.
            PremiumLicence foreign = dal.GeneratePremiumLicence(name, TimeSpan.FromDays(1));
            Assert.Throws<ElevenKinveyDalException>(() => dal.ActivatePremiumLicence(foreign._id, other));
            Assert.Throws<ElevenKinveyDalException>(() => dal.ActivatePremiumLicence(foreign._id, "nobody" + Guid.NewGuid()));
            Assert.False(dal.GetPremiumLicence(foreign._id).Activated);

            // ExtendPremium returns the new end as a tick string. For a user with no premium yet,
            // two days give an end about two days out, and passing true also sets LastBuyDate.
            string extended = dal.ExtendPremium(other, TimeSpan.FromDays(2), true);
            Assert.InRange(new DateTime(long.Parse(extended)), DateTime.Now.AddDays(1.9), DateTime.Now.AddDays(2.1));
            Assert.NotNull(dal.GetUserByCyvotraLogin(other).LastBuyDate);

            // Premium calls are stored per user, so the other user's list is empty.
            dal.SetPremiumCall(name, "call-1");
            Assert.Equal("call-1", dal.GetPremiumCalls(name).Single().callid);
            Assert.Empty(dal.GetPremiumCalls(other));

            string invited = "user" + Guid.NewGuid().ToString("N");
            // The fifth SignUp argument names other as the inviter. ProcessInvite then moves
            // other's premium end from about two days out to about nine, and it clears the invited
            // user's Inviter.
            dal.SignUp(invited, invited + "@example.com", "secret", "", other);
            dal.ProcessInvite(dal.GetUserByCyvotraLogin(invited));
            DateTime inviterEnd = new DateTime(long.Parse(dal.GetUserByCyvotraLogin(other).PremiumEndPeriod));
            Assert.InRange(inviterEnd, DateTime.Now.AddDays(8.9), DateTime.Now.AddDays(9.1));
            Assert.Null(dal.GetUserByCyvotraLogin(invited).Inviter);
        }

        [Fact]
        public void ErrorsSharesAndInvitesAreLogged()
        {
            var dal = new KinveyDAL();
            string name = NewUser(dal);
            // The error is listed under the user with the exception text that was given.
            dal.LogError(name, "Ok", "boom");
            Assert.Equal("boom", dal.GetErrorsList(name).Single().exception);
            dal.ShareSent(name, "mail");
            Assert.Equal("mail", dal.GetSharesList(name).Single().WhereTo);
            // With no invite recorded, GetInviteTime returns DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, dal.GetInviteTime("invitee" + name));
            dal.InviteSent(name, "invitee" + name);
            Assert.Equal("invitee" + name, dal.GetInvitesList(name).Single().Invitee);
            // The recorded invite time is compared with UtcNow, so it comes back in UTC.
            Assert.InRange(dal.GetInviteTime("invitee" + name), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
        }

        [Fact]
        public void FilesRoundTrip()
        {
            var dal = new KinveyDAL();
            string name = NewUser(dal);
            // The test logs in before it uses file storage.
            dal.Login(name, "secret", name);
            string source = Path.GetTempFileName();
            // Holds 5000 bytes where each value is i*7 cut to a byte; for example, i = 37 gives
            // 259, which is stored as 3. A shortened or altered round trip therefore fails the
            // comparison.
            byte[] data = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(source, data);
            // Three uploads under distinct names, each ending in the user name, are downloaded
            // into fresh temp files and compared byte for byte.
            for (int i = 0; i < 3; i++)
            {
                dal.SaveFileToServer(source, DateTime.Now, "call" + i + name);
                string target = Path.GetTempFileName();
                dal.GetFileFromServer("call" + i + name, target);
                Assert.Equal(data, File.ReadAllBytes(target));
            }
        }
    }
}
