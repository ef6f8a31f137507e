/*
 * Exercises TorroVel's QueueExecutor with the HTTP executor from HttpExecutorFactory against the
 * GameServer, without Spitfire. NewQueue builds a queue whose FilePersistence lives under the
 * World's save folder. Send queues a request and pumps frames, calling Update each time, until its
 * callback fires, then returns the typed response and the Error. LogIn repeats the client's login
 * order: auto-register, log in, set UserId and Session, then replay persisted requests. The tests
 * cover holding requests until login, retries, push-driven observable handlers, image transfer,
 * friends, user state and encrypted persistence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using TorroVel;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The queue with the real UnityRequestHttpExecutor against the stand-in server.</summary>
    public class TorroVelTests : IDisposable
    {
        readonly World _world = new World();
        /// <summary>
        /// Handed to both FilePersistence and QueueExecutor; the server is built from the same hex
        /// string.
        /// </summary>
        static readonly byte[] Key = Encryption.StringToByteArray(Program.SharedKeyHex);

        public void Dispose() { _world.Dispose(); }

        /// <summary>
        /// Each folder keeps a queue's persisted requests apart, which matters where one test runs
        /// two or three queues.
        /// </summary>
        QueueExecutor NewQueue(string folder = "queue")
        {
            return new QueueExecutor(_world.Server.ApiUrl, "idle-merge", new FilePersistence(Path.Combine(_world.SaveFolder, folder), Key), HttpExecutorFactory.Create(), Key)
            {
                Version = "1.0", Platform = "editor", Locale = "en_US"
            };
        }

        static bool Pump(QueueExecutor queue, Func<bool> done, int frames = 300)
        {
            // Update runs inside the condition, so the queue advances once per engine frame. It
            // returns false if the frames run out first.
            return Engine.RunUntil(() => { queue.Update(); return done(); }, frames);
        }

        static T Send<T>(QueueExecutor queue, Request<T> request, out Error error) where T : Response
        {
            T answer = null;
            Error failure = null;
            var received = false;
            // received is set on failure too, so Send returns null plus the Error rather than
            // timing out.
            queue.QueueRequest(request, (response, e) => { answer = response; failure = e; received = true; });
            Assert.True(Pump(queue, () => received), "no answer to " + request.GetType().Name);
            error = failure;
            return answer;
        }

        /// <summary>Registers a device and logs in the way Spitfire.OnLogin does, replaying persisted requests.</summary>
        static SessionUser LogIn(QueueExecutor queue, string deviceId)
        {
            Error error;
            var user = Send(queue, new RequestAutoRegister { user = new SessionUser { deviceId = deviceId } }, out error);
            var loggedIn = false;
            queue.QueueRequest(new RequestLogin { user = user }, (response, e) =>
            {
                // UserId and Session are set before QueuePersistedRequests, so replayed requests
                // go out after the session is known.
                queue.UserId = response.userId;
                queue.Session = response.session;
                queue.QueuePersistedRequests();
                loggedIn = true;
            });
            Assert.True(Pump(queue, () => loggedIn));
            return user;
        }

        static RequestRegisterEvents Event(string line)
        {
            // The header names the columns each event line follows.
            return new RequestRegisterEvents { header = "ts,eventId,screen,element,value", events = new List<string> { line } };
        }

        [Fact]
        public void TypedResponseAndServerError()
        {
            var queue = NewQueue();
            Error error;
            var user = Send(queue, new RequestAutoRegister { user = new SessionUser { deviceId = "device-1" } }, out error);
            Assert.Null(error);
            // A fresh auto-registration returns a positive user id and a generated password.
            Assert.True(user.userId > 0);
            Assert.False(string.IsNullOrEmpty(user.password));

            var unknown = Send(queue, new RequestDeviceLogin { user = new SessionUser { deviceId = "nobody" } }, out error);
            Assert.Null(unknown);
            // An unknown device gives a null response, and IsServerError matches the Error to
            // UNKOWN_USERNAME.
            Assert.True(TorroVel.Utils.IsServerError(error, ServerError.UNKOWN_USERNAME));
        }

        [Fact]
        public void RequestHeldUntilLoginIsSentOnce()
        {
            var queue = NewQueue();
            queue.QueueRequest(Event("1,3,main,held,1"));
            // Twenty frames pass before login with no events request sent: the queue holds it.
            Pump(queue, () => false, 20);
            Assert.Equal(0, _world.Count("game/common/events"));

            LogIn(queue, "device-2");
            // Logging in replays the held event. The extra frame and Update then check it is not
            // sent a second time.
            Pump(queue, () => queue.GetRequestsOut() == 0);
            Engine.Run(1);
            queue.Update();
            Assert.Equal(1, _world.Count("game/common/events"));
            Assert.Equal(new[] { "1,3,main,held,1" }, _world.Server.Events);

            // one that failed to connect and waits to retry is not queued again by a replay
            var port = new Uri(_world.Server.BaseUrl).Port;
            _world.Server.Dispose();
            queue.QueueRequest(Event("2,3,main,retried,1"));
            Assert.True(Pump(queue, () => queue.GetRequestsOut() == 0));
            Assert.True(Pump(queue, () => queue.GetRequestsOut() == 1));
            // The replay happens while the failed request waits to retry, and the new server must
            // still see only one events request.
            queue.QueuePersistedRequests();
            _world.UseServer(new Stubs.Server.GameServer(Program.SharedKeyHex, port));
            // FrameStep is the seconds per frame, so this allows up to six seconds for the retry.
            Assert.True(Pump(queue, () => _world.Count("game/common/events") == 1, (int)(6 / Engine.FrameStep)));
            // Thirty more frames give a duplicate time to arrive.
            Pump(queue, () => false, 30);
            Assert.Equal(1, _world.Count("game/common/events"));
        }

        [Fact]
        public void PushedNotificationRequestsAndDeliversTheNewState()
        {
            var queue = NewQueue();
            var me = LogIn(queue, "device-4");
            var push = new ClientPushHandler();
            var received = new List<CacheableFriendshipList>();
            // For a matching notification the handler builds a RequestListFriends, sends it
            // through the queue and passes the list to the callback.
            new CachedRequestObservableHandler<FriendRequests.RequestListFriends, CacheableFriendshipList>(queue, new VelronoCache(), push,
                new FriendListObservablePath(), path => new FriendRequests.RequestListFriends(), (path, list) => received.Add(list), null, null);

            // The chats path does not match the friend list path, so only the second notification,
            // for this user's list, leads to a delivery.
            push.OnMessageReceived(new NotifyObservableMessage { ObservablePath = new ObservablePath("chats", "chatThread", 1) });
            push.OnMessageReceived(new NotifyObservableMessage { ObservablePath = new ObservablePath("friends", "friendList", me.userId) });
            Assert.True(Pump(queue, () => received.Count == 1));
            // A newly registered user has no friends.
            Assert.Empty(received[0].users);
        }

        [Fact]
        public void ObservedRequestThatFailsDeliversNothing()
        {
            var queue = NewQueue();
            LogIn(queue, "device-5");
            var push = new ClientPushHandler();
            var delivered = 0;
            new RequestObservableHandler<FriendRequests.RequestInviteToFriendship, Response>(queue, push, new FriendListObservablePath(),
                path => new FriendRequests.RequestInviteToFriendship { FriendUserId = 999999 }, (path, response) => delivered++, null);

            // The invite to user 999999 reaches the server once but fails, and the handler then
            // delivers nothing.
            push.OnMessageReceived(new NotifyObservableMessage { ObservablePath = new FriendListObservablePath() });
            Pump(queue, () => _world.Count("friends/inviteFriend") == 1);
            Pump(queue, () => false, 10);
            Assert.Equal(0, delivered);
        }

        static UserImageGetResult Fetch(string url, string etag)
        {
            // The request carries the optional ETag; the result is read only after isDone, within
            // 100 frames.
            var request = ImageUploadUtils.CreateImageGet(url, etag);
            request.SendWebRequest();
            Assert.True(Engine.RunUntil(() => request.isDone, 100));
            return ImageUploadUtils.ParseDoneImageGet(request);
        }

        [Fact]
        public void ImageUploadThenDownloadWithETag()
        {
            var queue = NewQueue();
            LogIn(queue, "device-6");
            Error error;
            var upload = Send(queue, new ImageUploadRequests.BeginUpload(), out error);
            var post = ImageUploadUtils.CreateImageUploadWWW(upload, new byte[] { 0xFF, 0xD8, 1, 2, 3 });
            Assert.True(Engine.RunUntil(() => post.isDone, 100));
            Assert.Null(post.error);
            // Completing the upload returns the image's URL, and the listing shows the uploaded
            // image id.
            var location = Send(queue, new ImageUploadRequests.CompleteUpload { imageUpload = upload }, out error);
            Assert.Equal(upload.imageId, Send(queue, new ImageUploadRequests.ListUploadedImages(), out error).imageLocation.Single().imageId);

            var found = Fetch(location.url, null);
            Assert.Equal(UserImageGetResult.ResultStatus.FOUND, found.Status);
            // Sending back the CacheKey from the first fetch yields NOT_MODIFIED; an altered URL
            // gives NOT_FOUND.
            Assert.Equal(UserImageGetResult.ResultStatus.NOT_MODIFIED, Fetch(location.url, found.CacheKey).Status);
            Assert.Equal(UserImageGetResult.ResultStatus.NOT_FOUND, Fetch(location.url + "x", null).Status);
        }

        [Fact]
        public void UnreachableServerIsRetriedWithBackOffThenGivenUp()
        {
            _world.Server.Dispose();
            var queue = NewQueue();
            Error error = null;
            var received = false;
            queue.QueueRequest(new RequestAutoRegister { user = new SessionUser { deviceId = "device-8" } }, (response, e) => { error = e; received = true; }, true, 2);
            // With the server gone, no callback arrives in the first 14 seconds of frames, but one
            // does within the next 10, carrying a ConnectionLost error.
            Assert.False(Pump(queue, () => received, (int)(14 / Engine.FrameStep)));
            Assert.True(Pump(queue, () => received, (int)(10 / Engine.FrameStep)));
            Assert.Equal(ConnectorErrorReason.ConnectionLost, ((ConnectorError)error).Reason);
        }

        [Fact]
        public void FriendsInviteAcceptListAndPart()
        {
            // Two queues in separate folders act as two players.
            var alice = NewQueue("alice");
            var bob = NewQueue("bob");
            LogIn(alice, "device-a");
            var bobUser = LogIn(bob, "device-b");
            Error error;
            Send(alice, new FriendRequests.RequestInviteToFriendship { FriendUserId = bobUser.userId }, out error);
            Assert.Null(error);
            var bobsList = Send(bob, new FriendRequests.RequestListFriends(), out error);
            // Bob's list shows the invite as received and pending, from alice's user id.
            Assert.Equal(alice.UserId, bobsList.pendingFriendshipRequestsReceived.Single().userId);

            Send(bob, new FriendRequests.RequestAcceptFriendshipInvite { FriendUserId = alice.UserId }, out error);
            var alicesList = Send(alice, new FriendRequests.RequestListFriends(), out error);
            Assert.Equal(bobUser.userId, alicesList.users.Single().userId);
            // CopyCacheKeys takes the cache keys from the earlier list; resending with them,
            // IsCacheOk reports that nothing changed.
            var again = (FriendRequests.RequestListFriends)new FriendRequests.RequestListFriends().CopyCacheKeys(alicesList);
            Assert.True(Send(alice, again, out error).IsCacheOk());

            Send(alice, new FriendRequests.RequestTerminateFriendship { FriendUserId = bobUser.userId }, out error);
            // Ending the friendship empties the other side's list too.
            Assert.Empty(Send(bob, new FriendRequests.RequestListFriends(), out error).users);
        }

        [Fact]
        public void UserStateTokenPresenceShareAndUserImage()
        {
            var queue = NewQueue();
            var me = LogIn(queue, "device-7");
            Error error;
            Send(queue, new RequestWriteUserState2("progress", new Dictionary<string, int> { { "level", 3 } }), out error);
            // State written under "progress" reads back as the same dictionary.
            Assert.Equal(3, Send(queue, new RequestReadUserState2("progress"), out error).GetUserState<Dictionary<string, int>>()["level"]);

            var token = Send(queue, new RequestGenerateAccountToken(), out error);
            // A second queue that never logged in reads the user with the token alone.
            Assert.Equal(me.userId, Send(NewQueue("other"), new RequestReadUserWithAccountToken(token.token), out error).userId);

            queue.UpdateApplicationActivity(new ApplicationActivityStatus { ActivityId = 4 }, true);
            // UpdateApplicationActivity queues an online presence update, which the server records
            // once.
            Assert.True(Pump(queue, () => _world.Count("user/updateOnlinePresence") == 1));
            // The share link ends in /invite/ plus the user id.
            Assert.EndsWith("/invite/" + me.userId, Send(queue, new CreateShareLinkRequest(), out error).link);
            Assert.Equal(0, Send(queue, new InstallCountRequest(), out error).installCount);

            var upload = Send(queue, new RequestUserImageUpload(), out error);
            var post = UserImageUtils.CreateProfileImageUploadWWW(upload, new byte[] { 1, 2, 3 });
            Assert.True(Engine.RunUntil(() => post.isDone, 100));
            Send(queue, new RequestUserImageUploadComplete(), out error);
            Assert.Null(error);
            // After the profile image upload completes, reading the user gives an avatar URL that
            // can then be fetched.
            var avatar = Send(queue, new RequestReadUser { userIds = new List<string> { me.userId.ToString() } }, out error).applicationAvatarUrl;
            var get = UserImageUtils.CreateProfileImageGet(avatar, null);
            get.SendWebRequest();
            Assert.True(Engine.RunUntil(() => get.isDone, 100));
            Assert.Equal(UserImageGetResult.ResultStatus.FOUND, UserImageUtils.ParseDoneProfileImageGet(get).Status);
        }

        [Fact]
        public void ListsReadOneObjectOrAnArray()
        {
            // UserList's user field accepts either a single object or an array.
            Assert.Equal(5, Newtonsoft.Json.JsonConvert.DeserializeObject<UserList>("{\"user\":{\"userId\":5}}").user.Single().userId);
            Assert.Equal(new long[] { 5, 6 }, Newtonsoft.Json.JsonConvert.DeserializeObject<UserList>("{\"user\":[{\"userId\":5},{\"userId\":6}]}").user.Select(u => u.userId));
        }

        [Fact]
        public void FilePersistenceKeepsValuesEncryptedAcrossInstances()
        {
            var folder = Path.Combine(_world.SaveFolder, "persist");
            new FilePersistence(folder, Key).Put("player", new SessionUser { userId = 42, username = "secret-name" });

            // A second instance on the same folder reads the value back, while the raw file does
            // not contain the username as plain text.
            var again = new FilePersistence(folder, Key).Get("player", new SessionUser());
            Assert.Equal(42, again.userId);
            Assert.Equal("secret-name", again.username);
            Assert.DoesNotContain("secret-name", System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(folder, "player"))));

            // a file that cannot be written is a failure, not a silent success
            Directory.CreateDirectory(Path.Combine(folder, "taken"));
            var store = new FilePersistence(folder, Key);
            // A directory at the file's path makes Put return false. Get on the same instance
            // still returns 42, so the value is held in memory despite the failed write.
            Assert.False(store.Put("taken", again));
            Assert.Equal(42, store.Get("taken", new SessionUser()).userId);
            // PutWithException reports the same failure by throwing UnauthorizedAccessException.
            Assert.Throws<UnauthorizedAccessException>(() => new FilePersistence(folder, Key).PutWithException("taken", again));
        }
    }
}
