/*
 * Wraps a Kinvey REST backend through RestSharp for user accounts, premium licences, conversations
 * and their transcript messages, error logs, shares, invites, settings and uploaded audio files.
 * Every public method first sets BaseUrl and Authenticator on one shared RestClient, then builds a
 * request whose resource path starts with the app key, sends it through ExecuteRequest and reads
 * the JSON reply. Login has to run first for the file methods, which authenticate with the stored
 * user credentials, and for TimeDelta, which is zero until then. Conversation and transcript times
 * have TimeDelta added when read and subtracted before they are written back, so callers always
 * see shifted times. The client, stored credentials, TimeDelta and cached settings are instance
 * state shared by all methods.
 */
using System.Linq;

namespace Eleven.DAL.Kinvey
{
    public class KinveyDAL : Common.IKinveyDAL
    {
        #region Kinvey client construct

        /// <summary>
        /// Application key, sent as the basic-auth user name on every call except the file calls,
        /// and the segment after each collection prefix in every resource path.
        /// </summary>
        private const string AppKeyV2 = "YOUR_APP_KEY";
        /// <summary>
        /// App secret, paired with the key only for sign-up, login and password reset.
        /// </summary>
        private const string AppSecV2 = "YOUR_APP_SECRET";
        /// <summary>
        /// Master secret, paired with the key for user lookups, updates and deletes and for every
        /// appdata collection read or write.
        /// </summary>
        private const string MasterSecretV2 = "YOUR_MASTER_SECRET";

        /// <summary>
        /// Read once from the AppSettings entry when the type is first used, falling back to the
        /// built-in default address when the entry is missing.
        /// </summary>
        private static readonly System.Uri KinveyBaseAddress = new System.Uri(System.Configuration.ConfigurationManager.AppSettings["KinveyBaseAddress"] ?? "https://baas.kinvey.com/");

        /// <summary>
        /// Set only by a successful Login and never cleared here; IsAuthenticated checks it, and
        /// the blob calls send it with the password as basic-auth credentials.
        /// </summary>
        private string currentUserName;
        private string currentPassword;

        /// <summary>
        /// Each template puts its value inside a JSON string literal, so the value must first pass
        /// through QueryValue. The doubled braces are string.Format escapes: formatting "bob" gives
        /// /?query={"username":"bob"}.
        /// </summary>
        private const string UserNameQuery = "/?query={{\"username\":\"{0}\"}}";
        private const string InviteeNameQuery = "/?query={{\"Invitee\":\"{0}\"}}";
        private const string ConversationIdQuery = "/?query={{\"conversationId\":\"{0}\"}}";
        /// <summary>
        /// Unlike the other templates this one has no leading slash, so the query follows the
        /// collection name directly.
        /// </summary>
        private const string ConversationParticipant = "?query={{\"participants\":\"{0}\"}}";
        /// <summary>
        /// Filters on the active flag and the participant together, so ended conversations are
        /// excluded on the server side.
        /// </summary>
        private const string GetActiveConversationQry = "/?query={{\"active\":true,\"participants\":\"{0}\"}}";
        private const string IdQuery = "/?query={{\"_id\":\"{0}\"}}";
        private const string GetFileFromServerQuery = "/?query={{\"_filename\":\"{0}\"}}";

        /// <summary>
        /// One deserializer reads every response body into typed results and is shared by all
        /// methods.
        /// </summary>
        private readonly RestSharp.Serialization.Json.JsonDeserializer deserializer = new RestSharp.Serialization.Json.JsonDeserializer();
        /// <summary>
        /// A single client is reused; because each method overwrites BaseUrl and Authenticator, the
        /// credentials in force are whatever the last method set.
        /// </summary>
        private readonly RestSharp.RestClient kinveyClient = new RestSharp.RestClient();

        /// <summary>
        /// The default language "en" is what GetSettings matches against when choosing a settings
        /// record. Request bodies added with AddBody are written by JsonNetSerializer in place of
        /// RestSharp's default serializer.
        /// </summary>
        public KinveyDAL()
        {
            ProgramLanguage = "en";
            kinveyClient.UseSerializer(() => new JsonNetSerializer());
        }

        public System.DateTime KinveyDateTime { get; set; }

        private static string AppKey
        {
            get
            {
                return AppKeyV2;
            }
        }

        private static string AppSec
        {
            get
            {
                return AppSecV2;
            }
        }

        private static string MasterSecret
        {
            get
            {
                return MasterSecretV2;
            }
        }

        /// <summary>
        /// Answers from local state only: it is true once Login has stored a user name and password
        /// in this instance, and no server call is made.
        /// </summary>
        public bool IsAuthenticated()
        {
            return currentPassword != null && currentUserName != null;
        }

        /// <summary>
        /// Backing field for the lazy settings; Login overwrites it with a fresh read.
        /// </summary>
        private Common.ElevenSettings elevenSettings;
        /// <summary>
        /// The first read calls GetSettings over the network and caches the result, so it can throw
        /// when the backend is unreachable.
        /// </summary>
        public Common.ElevenSettings ElevenSettings
        {
            get
            {
                return elevenSettings ?? (elevenSettings = GetSettings());
            }
        }

        #endregion

        #region User
        #region Sign and authentication
        /// <summary>
        /// Creates the account with app credentials and expects 201 Created; any other status
        /// throws with the response body as the message. Both username and CyvotraUser are set to
        /// the same login, which is what the username-based lookups search on. Returns the raw JSON
        /// of the created user.
        /// </summary>
        public string SignUp(string cyvotraUser, string emailAddress, string password, string metaData, string inviter)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, AppSec);

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/user/" + AppKey
            };

            // PremiumEndPeriod is stored as a DateTime.Ticks string. Seeding it seven days in the
            // past makes ExtendPremium and ProcessInvite treat the new account as already expired
            // and start any extension from the current time.
            var user = new Common.UserClass
            {
                email = emailAddress,
                password = password,
                username = cyvotraUser,
                CyvotraUser = cyvotraUser,
                MetaData = metaData,
                Inviter = inviter,
                PremiumEndPeriod = System.DateTime.Now.AddDays(-7).Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture)
            };

            request.AddHeader("Content-Type", "application/json");
            request.AddBody(user);

            var response = ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);

            return response.Content;
        }

        /// <summary>
        /// The one place that sends requests. It runs synchronously and treats any status other
        /// than expectedCode (200 unless stated) as failure, throwing ElevenKinveyDalException with
        /// the body text. A transport failure also fails this check. Callers rely on it returning
        /// only matching responses.
        /// </summary>
        private static RestSharp.RestResponse ExecuteRequest(RestSharp.RestClient client, 
            RestSharp.RestRequest request, System.Net.HttpStatusCode expectedCode = System.Net.HttpStatusCode.OK)
        {
            var response = (RestSharp.RestResponse) client.Execute(request);
            if (response.StatusCode != expectedCode)
                throw new ElevenKinveyDalException(response.Content);
            return response;
        }

        /// <summary>
        /// Resolves the login to an internal _id first; an empty id, meaning zero or several
        /// matching users, throws "User is undefined" before any delete is sent.
        /// </summary>
        public void DeleteUser(string username, bool hard = false)
        {
            var id = GetUserIdByUserName(username);
            if (!string.IsNullOrEmpty(id))
            {
                kinveyClient.BaseUrl = KinveyBaseAddress;
                kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

                var request = new RestSharp.RestRequest(RestSharp.Method.DELETE)
                {
                    RequestFormat = RestSharp.DataFormat.Json,
                    Resource = "/user/" + AppKey
                };

                // The id goes into the path, and the optional hard flag is appended after it as a
                // query string, so the order of these two appends matters.
                request.Resource += "/" + id;

                if (hard)
                    request.Resource += "?hard=true";

                // A successful delete answers 204 No Content; TestForError then finds no error
                // entry in the empty body and returns.
                var response = ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.NoContent);
                TestForError(response);
            }
            else
                throw new ElevenKinveyDalException("User is undefined");
        }

        /// <summary>
        /// Runs the same username query as GetUserIdByUserName but is stricter: no match returns an
        /// empty string, exactly one returns its _id, and duplicates throw.
        /// </summary>
        public string GetUserIdByCyvotraLogin(string username)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);
            string returnVal;

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/user/" + AppKey
            };

            var query = string.Format(UserNameQuery, QueryValue(username));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var users = deserializer.Deserialize<System.Collections.Generic.List<Common.UserClass>>(response);
            switch (users.Count)
            {
                case 1:
                    returnVal = users[0]._id;
                    break;
                case 0:
                    returnVal = string.Empty;
                    break;
                default:
                    throw new ElevenKinveyDalException("Database error - more than one user with same Cyvotra login");
            }

            return returnVal;
        }

        /// <summary>
        /// Returns the full user record for a username, or null when none or several match; callers
        /// such as ProcessInvite and ExtendPremium depend on that null.
        /// </summary>
        public Common.UserClass GetUserByCyvotraLogin(string userName)
        {
            Common.UserClass returnVal = null;

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/user/" + AppKey
            };

            var query = string.Format(UserNameQuery, QueryValue(userName));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var users = deserializer.Deserialize<System.Collections.Generic.List<Common.UserClass>>(response);
            if (users.Count == 1)
            {
                returnVal = users[0];
            }

            return returnVal;
        }

        /// <summary>
        /// Returns the _id of the single user with that username, or an empty string for zero or
        /// several matches, so callers test the length rather than null.
        /// </summary>
        public string GetUserIdByUserName(string userName)
        {
            var returnVal = string.Empty;

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/user/" + AppKey
            };

            var query = string.Format(UserNameQuery, QueryValue(userName));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var users = deserializer.Deserialize<System.Collections.Generic.List<Common.UserClass>>(response);
            if (users.Count == 1)
            {
                returnVal = users[0]._id;
            }

            return returnVal;
        }

        /// <summary>
        /// Posts the name and password with app credentials to the login endpoint, expects 200, and
        /// then checks that the returned username equals cyvotraUser, ignoring case. On a match it
        /// stores the credentials before calling SetLoginTime, because that call records
        /// currentUserName, and then sets TimeDelta and reloads settings. On a mismatch nothing is
        /// stored and the method throws.
        /// </summary>
        public string Login(string username, string password, string cyvotraUser)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, AppSec);
            string returnValue;

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json
            };

            request.Resource = "/user/" + AppKey + "/login";

            var user = new Common.UserClass { username = username, password = password };

            request.AddBody(user);

            var response = ExecuteRequest(kinveyClient, request);
            // The status check has already passed; this catches a 200 body that still carries an
            // error entry.
            TestForError(response);

            var responseUser = deserializer.Deserialize<Common.UserClass>(response);

            if (string.Compare(responseUser.username, cyvotraUser, System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnValue = "ok";
                currentUserName = responseUser.username;
                currentPassword = password;
                TimeDelta = SetLoginTime(currentUserName);
                elevenSettings = GetSettings();
            }
            else
            {
                throw new ElevenKinveyDalException("Cyvotra users not match");
            }
            
            return returnValue;
        }

        /// <summary>
        /// Hour-rounded offset between this client's clock and the backend's record timestamps. It
        /// is assigned only in Login, so it stays zero, and time shifting is a no-op, until a login
        /// succeeds.
        /// </summary>
        public System.TimeSpan TimeDelta { get; private set; }

        /// <summary>
        /// Language code used to choose the settings record; it has to be set before ElevenSettings
        /// is first read or Login runs to take effect.
        /// </summary>
        public string ProgramLanguage { get; set; }
        #endregion
        #region Invitation
        /// <summary>
        /// Credits the inviter with seven more premium days, then clears the invited user's Inviter
        /// and saves both, so a second call for the same user looks up a null inviter and throws
        /// "Inviter not found".
        /// </summary>
        public void ProcessInvite(Common.UserClass invitedUser)
        {
            if (invitedUser == null) throw new System.ArgumentNullException("invitedUser");
            var inviterUser = GetUserByCyvotraLogin(invitedUser.Inviter);
            if (inviterUser == null)
                throw new ElevenKinveyDalException("Inviter not found");

            // An empty end period counts as now; otherwise the stored ticks string is parsed, and
            // a non-numeric value throws.
            var invitedStart = string.IsNullOrEmpty(inviterUser.PremiumEndPeriod) ? System.DateTime.Now : new System.DateTime(System.Convert.ToInt64(inviterUser.PremiumEndPeriod));
            // An end that has passed, or falls within the next 11 seconds, restarts from now.
            // Example: an end three days ahead gives ten days ahead after the addition; an end
            // last week gives seven days from now.
            if (invitedStart < System.DateTime.Now.AddSeconds(11)) invitedStart = System.DateTime.Now;

            invitedStart = invitedStart.AddDays(7);

            inviterUser.PremiumEndPeriod = invitedStart.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The inviter is saved first; if the second update fails, the inviter keeps the
            // extension while the invited user still carries the Inviter value.
            UpdateUser(inviterUser);

            invitedUser.Inviter = null;
            UpdateUser(invitedUser);
        }
        #endregion
        #region Password
        /// <summary>
        /// Calls the server's password-reset procedure for the user with app credentials and
        /// succeeds only on 204 No Content; the name goes into the path as given.
        /// </summary>
        public void ResetPassword(string userName)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, AppSec);

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/rpc/" + AppKey + "/" + userName + "/user-password-reset-initiate"
            };

            ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.NoContent);
        }
        #endregion
        #endregion

        #region Utility
        /// <summary>
        /// JsonConvert.ToString yields a quoted JSON literal with escapes, so dropping its first
        /// and last characters leaves escaped content ready to sit inside the quoted query
        /// templates, which is then percent-encoded for the URL. Example: a"b becomes "a\"b", then
        /// a\"b, then a%5C%22b. Null is treated as an empty string.
        /// </summary>
        private static string QueryValue(string value)
        {
            var json = Newtonsoft.Json.JsonConvert.ToString(value ?? string.Empty);
            return System.Uri.EscapeDataString(json.Substring(1, json.Length - 2));
        }

        /// <summary>
        /// Used after a status check has passed, to catch bodies that still describe an error. A
        /// body that does not parse, parses to null or has an empty error field returns quietly;
        /// only a non-empty error field throws.
        /// </summary>
        private void TestForError(RestSharp.RestResponse response)
        {
            Common.ErrorDescriptor error = null;
            // In case json parsing is not successful we are done
            // just return the entity
            try
            {
                error = deserializer.Deserialize<Common.ErrorDescriptor>(response);
            }
            catch
            {
            }

            if (error == null) return;

            if (!string.IsNullOrEmpty(error.error))
            {
                throw new ElevenKinveyDalException(error.ToString());
            }
        }

        /// <summary>
        /// Records another login for the stored user and returns the offset without assigning
        /// TimeDelta.
        /// </summary>
        public System.TimeSpan SetLoginTimeNoParams()
        {
            return SetLoginTime(currentUserName);
        }

        /// <summary>
        /// Posts a userlogin record carrying this client's clock as a file-time string; the backend
        /// returns it with its own last-modified time in _kmd.lmt. Parsing the string back gives
        /// the client time, and subtracting lmt gives the offset. An empty parse result returns
        /// zero. The parameter is stored in the record's username field.
        /// </summary>
        public System.TimeSpan SetLoginTime(string userId)
        {
            System.TimeSpan retTime = new System.TimeSpan();

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var loginInfo = new Common.UserLogin
            {
                logintime = System.DateTime.Now.ToFileTime().ToString(System.Globalization.CultureInfo.InvariantCulture),
                username = userId
            };

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey
            };
            request.Resource += "/userlogin";

            request.AddBody(loginInfo);

            var response = ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);
            TestForError(response);
            var responseLogin = deserializer.Deserialize<Common.UserLoginResponse>(response);

            if (responseLogin == null)
                return retTime;

            // get date property from response to calculate differenece between kinvey time and on this client

            var kinveyDatetime = System.DateTime.FromFileTime(System.Int64.Parse(responseLogin.logintime));
            retTime = kinveyDatetime - responseLogin._kmd.lmt;

            // Rounds to whole hours so only a time-zone-sized gap survives and network delay is
            // dropped. Example: 2 h 0 min 2 s is 7,200,002 ms, /3,600,000 is 2.0000006, rounded to
            // 2, so the result is exactly two hours.
            var hours = (int)System.Math.Round(retTime.TotalMilliseconds / (60 * 60 * 1000));
            retTime = System.TimeSpan.FromHours(hours);

            return retTime;
        }
        #endregion

        #region Conversation

        /// <summary>
        /// Inserts an active conversation owned by ownerUser, who is also its first and only
        /// participant, and expects 201 Created. The call type is stored as its enum name, and
        /// StartTime is written as the local current time. It returns "ok" on success; every
        /// failure throws instead.
        /// </summary>
        public virtual string CreateConversation(string ownerUser, string conversationId, Common.CallType callType, Common.LanguageClass language)
        {
            if (language == null)
                throw new System.ArgumentNullException("language", "Language can not be null");

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey
            };
            request.Resource += "/conversation";

            var newConversation = new Common.UserConversation
                {
                    Active = true,
                    ConversationId = conversationId,
                    OwnerUserId = ownerUser,
                    CallType = callType.ToString(),
                    Participants = new System.Collections.Generic.List <string>{ownerUser},
                    StartTime = System.DateTime.Now,
                    Language = language
                };

            System.Diagnostics.Trace.WriteLine("Creating conversation at " + 
                newConversation.StartTime.ToLongTimeString() + ":" + newConversation.StartTime.Millisecond);

            request.AddBody(newConversation);

            var response = ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);
            TestForError(response);

            return "ok";
        }

        /// <summary>
        /// Redeems a licence by _id for a user. The user must exist, exactly one licence must
        /// match, and it must not already be activated. A licence with a blank Username can be
        /// redeemed by anyone; otherwise the names must match exactly, including case. The premium
        /// period is extended before the licence is marked activated, so a failure in the final
        /// update leaves the extension applied.
        /// </summary>
        public System.DateTime ActivatePremiumLicence(string idInPremiumLicense, string userName)
        {
            if (GetUserIdByUserName(userName).Length == 0)
            {
                throw new ElevenKinveyDalException("User not found when activating licence");
            }
            
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey
            };

            request.Resource += "/PremiumLicence";
            var query = string.Format(IdQuery, QueryValue(idInPremiumLicense));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var licences = deserializer.Deserialize<System.Collections.Generic.List<Common.PremiumLicence>>(response);
            // Zero matches throw here as well as duplicates.
            if (licences.Count != 1)
                throw new ElevenKinveyDalException("_id in PremiumLicence is not unique!");

            var licence = licences[0];
            if (idInPremiumLicense != licence._id)
                throw new ElevenKinveyDalException("Kinvey is broken :(");

            if (licence.Activated)
                throw new ElevenKinveyDalException("Premium licence already activated!");

            if (!string.IsNullOrEmpty(licence.Username))
                if (licence.Username != userName)
                    throw new ElevenKinveyDalException("Kinvey username and param username don't match, no premium!");

            var newPremiumStart = ExtendPremium(userName, System.TimeSpan.FromTicks(licence.PeriodTicks), false);

            licence.Activated = true;
            UpdatePremiumLicence(licence);

            System.Diagnostics.Trace.WriteLine("Premium activated!");

            // ExtendPremium returns the new end as a ticks string, so parsing it back yields the
            // end of the extended period.
            return new System.DateTime(System.Convert.ToInt64(newPremiumStart));
        }

        /// <summary>
        /// Replaces the whole licence record addressed by its _id and expects 200; fields left
        /// unset on the object are sent as they are.
        /// </summary>
        public void UpdatePremiumLicence(Common.PremiumLicence current)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.PUT)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey + "/PremiumLicence/" + current._id
            };

            request.AddHeader("Content-Type", "application/json");
            request.AddBody(current);

            ExecuteRequest(kinveyClient, request);
        }

        /// <summary>
        /// Creates an unactivated licence worth premiumPeriod. A null or empty username creates one
        /// any user can redeem in ActivatePremiumLicence. A named user must exist, and
        /// GetUserIdByCyvotraLogin throws if the name is duplicated. The result is parsed from the
        /// 201 response, so its _id is the one the server assigned.
        /// </summary>
        public Common.PremiumLicence GeneratePremiumLicence(string username, System.TimeSpan premiumPeriod)
        {
            // A zero or negative period is rejected before any network call.
            if (premiumPeriod.Ticks <= 0)
            {
                throw new System.ArgumentOutOfRangeException("premiumPeriod", "Premium for ticks<=0, seriously?");
            }

            if (!string.IsNullOrEmpty(username) && GetUserIdByCyvotraLogin(username).Length == 0)
            {
                throw new ElevenKinveyDalException("User not found for generating licence");
            }

            System.Diagnostics.Trace.WriteLine(
                "Creating premium licence for user " 
                + username + " for " + premiumPeriod.TotalDays + " days");
            
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
                {
                    RequestFormat = RestSharp.DataFormat.Json,
                    Resource = "/appdata/" + AppKey
                };

            request.Resource += "/PremiumLicence";

            var newLicence = new Common.PremiumLicence {
                PeriodTicks = premiumPeriod.Ticks, Username = username, Activated = false };
            request.AddBody(newLicence);

            var response = ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);
            TestForError(response);

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Common.PremiumLicence>(response.Content);
        }

        /// <summary>
        /// Returns the conversation only while it is active; both a missing and an ended
        /// conversation give null.
        /// </summary>
        public Common.UserConversationResponse GetActiveConversation(string conversationId)
        {
            var conversation = GetConversation(conversationId);
            if (conversation == null) return null;
            return conversation.Active ? conversation : null;
        }

        /// <summary>
        /// Matches on the ConversationId field and takes the first record when several match,
        /// unlike GetConversationById, which insists on exactly one. The returned StartTime already
        /// includes TimeDelta.
        /// </summary>
        public Common.UserConversationResponse GetConversation(string conversationId)
        {
            Common.UserConversationResponse returnValue = null;

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                Resource = "/appdata/" + AppKey
            };

            request.Resource += "/conversation";

            var query = string.Format(ConversationIdQuery, QueryValue(conversationId));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var conversations = deserializer.Deserialize<System.Collections.Generic.List<Common.UserConversationResponse>>(response);

            if (conversations.Count > 0)
            {
                returnValue = conversations[0];
            }

            if (returnValue != null)
                returnValue.StartTime = returnValue.StartTime.Add(TimeDelta);

            return returnValue;
        }

        /// <summary>
        /// Looks up by the internal _id and returns null unless exactly one record matches;
        /// StartTime is shifted by TimeDelta like the other reads.
        /// </summary>
        public Common.UserConversationResponse GetConversationById(string id)
        {
            Common.UserConversationResponse returnValue = null;

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                Resource = "/appdata/" + AppKey
            };

            request.Resource += "/conversation";

            var query = string.Format(IdQuery, QueryValue(id));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var conversations = deserializer.Deserialize<System.Collections.Generic.List<Common.UserConversationResponse>>(response);

            if (conversations.Count == 1)
            {
                returnValue = conversations[0];
            }

            if (returnValue != null)
                returnValue.StartTime = returnValue.StartTime.Add(TimeDelta);

            return returnValue;
        }

        /// <summary>
        /// Reads every message whose conversationId field equals the argument and shifts each time
        /// by TimeDelta. A null parse result is passed on as null, while an empty list comes back
        /// empty.
        /// </summary>
        public System.Collections.Generic.List<Common.Transcript> GetTranscripts(string conversationId)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                Resource = "/appdata/" + AppKey
            };

            request.Resource += "/msg";

            var query = string.Format(ConversationIdQuery, QueryValue(conversationId));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var messages = deserializer.Deserialize<System.Collections.Generic.List<Common.Transcript>>(response);

            if (messages == null)
                return null;

            foreach (var message in messages)
            {
                message.time = message.time.Add(TimeDelta);
            }

            return messages;
        }

        /// <summary>
        /// Writes a message back by its _id. The object's time is temporarily shifted back to
        /// server time, sent, and restored in the finally block whether or not the send succeeds,
        /// so the caller's object keeps client time. Example: with a two-hour delta, 14:00 is sent
        /// as 12:00 and reads 14:00 again afterwards.
        /// </summary>
        public void UpdateTranscript(Common.TranscriptResponse transcriptResponse)
        {
            if (transcriptResponse == null)
                return;

            // subtract the delta time since the transcripts are already offset from clinents
            transcriptResponse.time = transcriptResponse.time.Subtract(TimeDelta);

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.PUT)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey
            };

            request.Resource = request.Resource + "/msg/" + transcriptResponse._id;

            request.AddHeader("Content-Type", "application/json");
            request.AddBody(transcriptResponse);

            try
            {
                var response = ExecuteRequest(kinveyClient, request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new System.Exception("Request error: " + response.StatusCode);
            }
            catch ( System.Exception ex)
            {
                // Logs the failure and rethrows with the original stack intact, so callers still
                // see the exception.
                System.Diagnostics.Trace.WriteLine("Update transcript on kinvey error: " + ex.Message);
                throw;
            }
            finally
            {
                // restore the delta so we can use the transcript in the future
                transcriptResponse.time = transcriptResponse.time.Add(TimeDelta);
            }
        }

        /// <summary>
        /// Adds userId to the participant list only when it is absent, sorts the list and saves the
        /// conversation; a repeated call is a no-op. An unknown conversationId throws.
        /// </summary>
        public virtual void AddUserToConversation(string ownerUser, string conversationId, string userId)
        {
            var conversation = GetConversation(conversationId);

            if (conversation != null)
            {
                if (!conversation.Participants.Contains(userId))
                {
                    conversation.Participants.Add(userId);
                    conversation.Participants.Sort();
                    UpdateConversation(conversation);
                }
            }
            else
            {
                throw new ElevenKinveyDalException("Error in Conversation retreival");
            }
        }

        /// <summary>
        /// Marks the conversation inactive and saves it. An unknown id returns null rather than
        /// throwing, and the returned object is the shifted read copy with Active now false.
        /// </summary>
        public Common.UserConversation EndConversation(string ownerUser, string conversationId)
        {
            var conversation = GetConversation(conversationId);

            if (conversation != null)
            {
                conversation.Active = false;
                UpdateConversation(conversation);
            }
            
            return conversation;
        }

        /// <summary>
        /// Stores the message and then increments the parent conversation's chunk count. The parent
        /// is found by matching the message's conversationId against the conversation's _id, not
        /// its ConversationId field. The two writes are separate requests: if the second step
        /// throws, the message stays stored.
        /// </summary>
        public void AddTranscriptToConversation(Common.Transcript transcript)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey
            };
            request.Resource += "/msg";

            request.AddHeader("Content-Type", "application/json");
            request.AddBody(transcript);

            var response = ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);
            TestForError(response);

            //update conversation to increase chunk count
            var conversation = GetConversationById(transcript.conversationId);
            if(conversation == null)
                throw new System.Exception("Conversation not found");

            if(conversation._kmd == null)
                throw new System.Exception("Conversation _kmd is null");

            // The conversation's last-modified time is set to the message time before the update
            // is sent.
            conversation._kmd.lmt = transcript.time;
            conversation.TotalChunks += 1;
            UpdateConversation(conversation);
        }

        /// <summary>
        /// Replaces a conversation by _id and returns the saved copy with StartTime shifted into
        /// client time, or null when the input is null or the reply's ConversationId differs from
        /// the one sent. The outgoing copy has TimeDelta subtracted, which undoes the shift applied
        /// when it was read.
        /// </summary>
        public Common.UserConversation UpdateConversation(Common.UserConversationResponse conversation)
        {
            Common.UserConversation returnValue = null;

            if (conversation == null)
                return null;

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.PUT)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey
            };

            request.Resource = request.Resource + "/conversation/" + conversation._id;

            // A separate outgoing entity is built so the caller's object is not shifted by the
            // subtraction below.
            var responseEntity = new Common.UserConversation(conversation);

            // hack to patch up for the silly Kinvey DateTime serialization
            if (conversation.StartTime.Ticks == 0)
                responseEntity.StartTime = conversation.StartTime;

            // subtract the delta time since the conversation start times are already offset from clinents
            responseEntity.StartTime = responseEntity.StartTime.Subtract(TimeDelta);

            request.AddBody(responseEntity);

            var response = ExecuteRequest(kinveyClient, request);
            var responseConversation = deserializer.Deserialize<Common.UserConversationResponse>(response);

            if (conversation.ConversationId == responseConversation.ConversationId)
            {
                returnValue = responseConversation;
                // The reply carries server time, so the delta is added back before it is returned,
                // matching the other reads.
                returnValue.StartTime = returnValue.StartTime.Add(TimeDelta);
            }

            return returnValue;
        }

        /// <summary>
        /// Queries active conversations that list the user as a participant and returns the last
        /// record in the order the server sent them; no sort is requested. Null means none were
        /// found.
        /// </summary>
        public Common.UserConversationResponse GetLatestActiveConversation(string cyvotraUser)
        {
            Common.UserConversationResponse returnVal = null;

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                Resource = "/appdata/" + AppKey
            };

            request.Resource += "/conversation";

            var query = string.Format(GetActiveConversationQry, QueryValue(cyvotraUser));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var convs = deserializer.Deserialize<System.Collections.Generic.List<Common.UserConversationResponse>>(response);

            if (convs.Count > 0)
            {
                returnVal = convs[convs.Count - 1];
            }

            if (returnVal != null)
                returnVal.StartTime = returnVal.StartTime.Add(TimeDelta);

            return returnVal;
        }
        #endregion

        #region Error
        /// <summary>
        /// Appends an error entry to the Errors collection and succeeds only on 201 Created;
        /// ExtendPremium also calls it before throwing.
        /// </summary>
        public void LogError(string user, string coreState, string exception)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey + "/Errors"
            };

            var error = new Common.ErrorClass {user = user, coreState = coreState, exception = exception};

            request.AddHeader("Content-Type", "application/json");
            request.AddBody(error);

            ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);
            
        }

        /// <summary>
        /// Returns all Errors records whose user field equals userName.
        /// </summary>
        public System.Collections.Generic.List<Common.ErrorClass> GetErrorsList(string userName)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                Resource = "/appdata/" + AppKey + "/Errors"
            };

            var query = string.Format("?query={{\"user\":\"{0}\"}}", QueryValue(userName));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var errors = deserializer.Deserialize<System.Collections.Generic.List<Common.ErrorClass>>(response);

            return errors;
        }
        #endregion

        #region Share

        /// <summary>
        /// Returns all Shares records whose user field equals user.
        /// </summary>
        public System.Collections.Generic.List<Common.Share> GetSharesList(string user)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                Resource = "/appdata/" + AppKey + "/Shares"
            };

            var query = string.Format("?query={{\"user\":\"{0}\"}}", QueryValue(user));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var shares = deserializer.Deserialize<System.Collections.Generic.List<Common.Share>>(response);

            return shares;

        }

        /// <summary>
        /// Records that user shared to shareDestination, expecting 201 Created.
        /// </summary>
        public void ShareSent(string user, string shareDestination)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey + "/Shares"
            };

            var share = new Common.Share { user = user, WhereTo = shareDestination };

            request.AddHeader("Content-Type", "application/json");
            request.AddBody(share);

            ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);
        }

        #endregion

        #region Invite

        /// <summary>
        /// Filters Invites on the sending user, whereas GetInviteTime filters on the invitee.
        /// </summary>
        public System.Collections.Generic.List<Common.InviteClass> GetInvitesList(string user)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                Resource = "/appdata/" + AppKey + "/Invites"
            };

            var query = string.Format("?query={{\"user\":\"{0}\"}}", QueryValue(user));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var invites = deserializer.Deserialize<System.Collections.Generic.List<Common.InviteClass>>(response);

            return invites;
        }

        /// <summary>
        /// Records an invitation from user to invitee, expecting 201 Created.
        /// </summary>
        public void InviteSent(string user, string invitee)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey + "/Invites"
            };

            var invite = new Common.InviteClass() {Invitee = invitee, user = user};

            request.AddHeader("Content-Type", "application/json");
            request.AddBody(invite);

            ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);
        }

        #endregion

        #region Files

        /// <summary>
        /// Metadata body for the blob request; the server answers with an UploadResponse carrying
        /// where to send the bytes.
        /// </summary>
        private class KinveyFile
        {
            public string Filename { get; set; }

            public string TimeStamp { get; set; }
            public long Size { get; set; }
            public string MimeType { get; set; }
        }

        /// <summary>
        /// The blob reply: server ids and metadata plus UploadURL, the address the file bytes are
        /// sent to.
        /// </summary>
        private class UploadResponse : KinveyFile
        {
            public string _id { get; set; }
            public string _acl { get; set; }
            public Common.KinveyMetaData _kmd { get; set; }
            public string UploadURL { get; set; }
            public System.DateTime ExpiresAt { get; set; }
        }

        /// <summary>
        /// Uploads a local audio file in three steps: a blob PUT with metadata returns an upload
        /// address, the raw bytes are PUT to that address, and a ConversationFiles record is
        /// posted. All three run under the logged-in user's credentials, so Login must have
        /// succeeded first. The blob is named callId plus ".wav", which GetFileFromServer relies
        /// on.
        /// </summary>
        public void SaveFileToServer(string path, System.DateTime timeStamp, string callId)
        {
            System.Diagnostics.Trace.WriteLine("Sending to server file: " + path);
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(currentUserName, currentPassword);

            var request = new RestSharp.RestRequest(RestSharp.Method.PUT)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/blob/" + AppKey + "/" + callId
            };

            request.AddHeader("Content-Type", "application/json");

            var info = new System.IO.FileInfo(path);

            request.AddBody(new KinveyFile
            {
                Filename = callId + ".wav",
                TimeStamp = timeStamp.ToShortDateString() + " " + timeStamp.ToShortTimeString(),
                MimeType = "Audio/Wav",
                Size = info.Length
            });

            var response = ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);
            System.Diagnostics.Trace.WriteLine("Got the URL");

            // Retrieve the pre-signed upload url to upload the file
            var uploadResponse = deserializer.Deserialize<UploadResponse>(response);

            // The pre-signed address is used with a plain HttpWebRequest, outside the REST client
            // and its authenticator.
            var webRequest = System.Net.WebRequest.Create(uploadResponse.UploadURL) as System.Net.HttpWebRequest;

            if (webRequest == null)
            {
                throw new ElevenKinveyDalException("WebRequest creation error");
            }

            webRequest.Method = "PUT";
            webRequest.ContentLength = info.Length;
            using (var requestStream = webRequest.GetRequestStream())
            {
                using (var binaryReader = new System.IO.BinaryReader(new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read)))
                {
                    // The whole file is read into memory and written in a single call;
                    // ContentLength is set above to the same length.
                    var buffer = binaryReader.ReadBytes((int)info.Length);
                    // Make a PUT call with the file
                    requestStream.Write(buffer, 0, buffer.Length);
                }
            }
            // Completes the upload; a refused upload throws here, before the call record is saved.
            webRequest.GetResponse().Close();

            System.Diagnostics.Trace.WriteLine("Sent the file");

            var callRecord = new CallRecords
            {
                CallId = callId,
                FileLocation = "What must be here?", 
                User = currentUserName
            };

            // Posted through the same client, so it still carries the user credentials set at the
            // start of this method.
            var callRecordRequest = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey + "/ConversationFiles"
            };

            callRecordRequest.AddHeader("Content-Type", "application/json");
            callRecordRequest.AddBody(callRecord);
            ExecuteRequest(kinveyClient, callRecordRequest, System.Net.HttpStatusCode.Created);
            System.Diagnostics.Trace.WriteLine("Added a CallRecord");
        }

        /// <summary>
        /// Finds the blob named fileId plus ".wav", the name SaveFileToServer gives, reads its
        /// download address from the reply and saves the content to outFileName, replacing any
        /// existing file.
        /// </summary>
        public void GetFileFromServer(string fileId, string outFileName)
        {
            System.Diagnostics.Trace.WriteLine("Getting file: " + fileId);
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(currentUserName, currentPassword);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/blob/" + AppKey
            };

            var resourcePath = string.Format(GetFileFromServerQuery, QueryValue(fileId + ".wav"));

            request.Resource += resourcePath;

            var response = ExecuteRequest(kinveyClient, request);

            System.Diagnostics.Trace.WriteLine("Got the URL");

            // The address is cut out of the raw JSON text rather than parsed. Example: in
            // [{"_downloadURL":"X",...}] the search finds the key, skipping 15 characters moves
            // past _downloadURL":" and the next quote ends X. Only the first occurrence is used,
            // and the key must be present.
            var start = response.Content.IndexOf("_downloadURL", System.StringComparison.Ordinal);
            start += ("_downloadURL\":\"").Length;
            var end = response.Content.IndexOf("\"", start, System.StringComparison.Ordinal);

            var fileUrl = response.Content.Substring(start, end - start);

            var webClient = new System.Net.WebClient();

            webClient.DownloadFile(fileUrl, outFileName);

            System.Diagnostics.Trace.WriteLine("Got the file");

            System.Diagnostics.Trace.WriteLine("Path: " + System.IO.Path.GetFullPath(outFileName));
        }

        #endregion


        #region WebService
        /// <summary>
        /// Returns the first licence with that _id, or null when none matches.
        /// </summary>
        public Common.PremiumLicence GetPremiumLicence(string id)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);
            var query = string.Format(IdQuery, QueryValue(id));

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey + "/PremiumLicence" + query
            };

            var response = ExecuteRequest(kinveyClient, request);
            TestForError(response);

            return deserializer.Deserialize<System.Collections.Generic.List<Common.PremiumLicence>>(response).FirstOrDefault();
        }

        /// <summary>
        /// Moves a user's premium end to the later of its stored end and now, plus extendPeriod,
        /// saves it and returns the new end as an invariant ticks string. Example: an end five days
        /// ahead plus 30 days gives 35 days from now; an expired end plus 30 gives 30 from now.
        /// With toBuy the purchase date is also stored.
        /// </summary>
        public string ExtendPremium(string userName, System.TimeSpan extendPeriod, bool toBuy = false)
        {
            Common.UserClass user;
            try
            {
                user = GetUserByCyvotraLogin(userName);
            }
            catch (System.Exception ex)
            {
                // Any lookup failure is rethrown as ElevenKinveyDalException carrying only the
                // inner message.
                throw new ElevenKinveyDalException("Could not GetUserByCyvotraLogin: " + ex.Message);
            }

            System.DateTime start;
            if (string.IsNullOrEmpty(user.PremiumEndPeriod))
            {
                start = System.DateTime.Now;
            }
            else
            {
                start = new System.DateTime(System.Convert.ToInt64(user.PremiumEndPeriod));
                // Unlike ProcessInvite there is no 11-second margin; only an end that has already
                // passed restarts from now.
                if (start < System.DateTime.Now)
                {
                    start = System.DateTime.Now;
                }
            }

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/user/" + AppKey
            };

            var query = string.Format(UserNameQuery, QueryValue(userName));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            // The user is fetched again and the fresh copy is the one written, so the start
            // computed above is applied onto the current server record.
            var users = deserializer.Deserialize<System.Collections.Generic.List<Common.UserClass>>(response);

            if (users.Count == 1)
            {
                user = users[0];
                start += extendPeriod;
                user.PremiumEndPeriod = start.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (toBuy)
                {
                    user.LastBuyDate = System.DateTime.Now.ToShortDateString();
                }

                UpdateUser(user);
            }
            else
            {
                // A missing or duplicated user is logged to the Errors collection and then thrown.
                LogError(userName, "Ok", "SetPremium Unable to find user " + userName);
                throw new ElevenKinveyDalException("SetPremium Unable to find user " + userName);
            }

            return start.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces the whole user record addressed by its _id, with master credentials, and
        /// expects 200; every field on the passed object, including PremiumEndPeriod and Inviter,
        /// is sent as it stands.
        /// </summary>
        public void UpdateUser(Common.UserClass currentUser)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.PUT)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/user/" + AppKey + "/" + currentUser._id
            };

            request.AddHeader("Content-Type", "application/json");
            request.AddBody(currentUser);

            ExecuteRequest(kinveyClient, request);
        }

        /// <summary>
        /// Reads every Settings record and picks the one for ProgramLanguage, then the "en" one,
        /// then an empty object. Example: with ProgramLanguage "fr" and records for "en" and "de",
        /// the "en" record is returned. A null list also yields an empty object, so the result is
        /// never null.
        /// </summary>
        public Common.ElevenSettings GetSettings()
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey
            };

            request.Resource += "/Settings";

            var response = ExecuteRequest(kinveyClient, request);
            var settings = deserializer.Deserialize<System.Collections.Generic.List<Common.ElevenSettings>>(response);
            if (settings != null)
            {
                return
                    settings.FirstOrDefault(eSettings => eSettings != null && eSettings.Language == ProgramLanguage) ??
                    settings.FirstOrDefault(eSettings => eSettings != null && eSettings.Language == "en") ??
                    new Common.ElevenSettings();
            }

            // return an empty one
            return new Common.ElevenSettings();
        }

        /// <summary>
        /// Returns when the user was last invited, as a UTC-kind time taken from the record's
        /// last-modified stamp, or DateTime.MinValue when no invite names the user as invitee.
        /// </summary>
        public System.DateTime GetInviteTime(string userName)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey
            };

            request.Resource += "/Invites";

            var query = string.Format(InviteeNameQuery, QueryValue(userName));

            // The sort on _id descending with limit 1 makes the server return at most the one
            // record with the highest _id, so the loop below sees zero or one item.
            request.Resource = request.Resource + query + "&sort={\"_id\":-1}&limit=1";

            var returnVal = System.DateTime.MinValue;

            var response = ExecuteRequest(kinveyClient, request);
            var invitations = deserializer.Deserialize<System.Collections.Generic.List<Common.IviteRespClass>>(response);

            foreach (var inv in invitations)
            {
                // kinvey sets time to UTC
                var dt = System.DateTime.SpecifyKind(inv._kmd.lmt, System.DateTimeKind.Utc);
                if (dt > returnVal)
                    returnVal = dt;
            }

            return returnVal;
        }

        /// <summary>
        /// Returns every conversation listing the user as a participant, active or not, each
        /// StartTime shifted by TimeDelta; a null parse result is returned as null.
        /// </summary>
        public System.Collections.Generic.List<Common.UserConversationResponse> GetAllConversations(string userName)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                Resource = "/appdata/" + AppKey
            };

            request.Resource += "/conversation";

            var query = string.Format(ConversationParticipant, QueryValue(userName));
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var conversations = deserializer.Deserialize<System.Collections.Generic.List<Common.UserConversationResponse>>(response);

            if (conversations == null)
                return null;

            foreach (var conversation in conversations)
            {
                conversation.StartTime = conversation.StartTime.Add(TimeDelta);
            }

            return conversations;
        }

        /// <summary>
        /// Same query as GetTranscripts but returns TranscriptResponse objects, which carry the _id
        /// that UpdateTranscript writes back to; times are shifted by TimeDelta here and unshifted
        /// there.
        /// </summary>
        public System.Collections.Generic.List<Common.TranscriptResponse> GetTranscriptResponses(string conversationId)
        {
            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.GET)
            {
                Resource = "/appdata/" + AppKey
            };

            request.Resource += "/msg";

            var query = string.Format(ConversationIdQuery, QueryValue(conversationId));
            
            request.Resource += query;

            var response = ExecuteRequest(kinveyClient, request);
            var messages = deserializer.Deserialize<System.Collections.Generic.List<Common.TranscriptResponse>>(response);

            if (messages == null)
                return null;

            foreach (var message in messages)
            {
                message.time = message.time.Add(TimeDelta);
            }

            return messages;
        }

        /// <summary>
        /// Records that the user made a premium call with this id, expecting 201 Created.
        /// </summary>
        public void SetPremiumCall(string username, string callId)
        {
            var premiumCall = new Common.UserPremiumCall();
            premiumCall.username = username;
            premiumCall.callid = callId;

            kinveyClient.BaseUrl = KinveyBaseAddress;
            kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

            var request = new RestSharp.RestRequest(RestSharp.Method.POST)
            {
                RequestFormat = RestSharp.DataFormat.Json,
                Resource = "/appdata/" + AppKey
            };
            request.Resource += "/PremiumCalls";

            request.AddHeader("Content-Type", "application/json");
            request.AddBody(premiumCall);

            var response = ExecuteRequest(kinveyClient, request, System.Net.HttpStatusCode.Created);
            TestForError(response);
        }

        /// <summary>
        /// Reads the user's PremiumCalls records. Any failure, whether network, status, parsing or
        /// a record that cannot be cast to UserPremiumCall, is swallowed and gives an empty list,
        /// so callers cannot tell an error from having no calls.
        /// </summary>
        public System.Collections.Generic.List<Common.UserPremiumCall> GetPremiumCalls(string username)
        {
            System.Collections.Generic.List<Common.UserPremiumCall> returnVal;

            try
            {
                kinveyClient.BaseUrl = KinveyBaseAddress;
                kinveyClient.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(AppKey, MasterSecret);

                var request = new RestSharp.RestRequest(RestSharp.Method.GET)
                {
                    RequestFormat = RestSharp.DataFormat.Json,
                    Resource = "/appdata/" + AppKey + "/PremiumCalls"
                };

                var query = string.Format(UserNameQuery, QueryValue(username));
                request.Resource += query;

                var response = ExecuteRequest(kinveyClient, request);
                var premList = deserializer.Deserialize<System.Collections.Generic.List<Common.UserPremiumCallResponse>>(response);
                returnVal = premList.Cast<Common.UserPremiumCall>().ToList();
            }
            catch (System.Exception)
            {
                returnVal = new System.Collections.Generic.List<Common.UserPremiumCall>();
            }

            return returnVal;
        }
        #endregion
    }
}
