/*
 * Drives the Spitfire client as the example scene sets it up, against the GameServer each World
 * starts, checking the request paths the server records and the event lines it stores. Tests load
 * the scene, run engine frames until a condition holds, and read results through
 * Spitfire.Instance. Await turns a promise into a value or a thrown exception by pumping frames,
 * so queued requests get answered inside the test. Restart keeps the save folder and server, which
 * is how state carried across launches is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using RSG;
using SpitfireApi;
using Stubs.Server;
using TorroVel;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Spitfire as the example scene builds it, against the stand-in server.</summary>
    public class SpitfireTests : IDisposable
    {
        readonly World _world = new World();

        public void Dispose() { _world.Dispose(); }

        static Spitfire Spitfire { get { return SpitfireApi.Spitfire.Instance; } }

        /// <summary>Runs frames until the promise settles; its value, or its error as an exception.</summary>
        static T Await<T>(IPromise<T> promise)
        {
            var settled = false;
            var value = default(T);
            Exception error = null;
            // Both handlers set settled, so RunUntil stops on either outcome.
            promise.Then(v => { value = v; settled = true; }).Catch(e => { error = e; settled = true; });
            // The limit is 600 frames; on timeout the assertion fails rather than returning
            // default(T).
            Assert.True(Engine.RunUntil(() => settled, 600), "the promise did not settle");
            // Rethrowing the promise's own exception lets tests inspect its Message.
            // Assert.Throws<Exception> matches the exact type, so those tests also require a plain
            // Exception.
            if (error != null) throw error;
            return value;
        }

        [Fact]
        public void UnknownDeviceRegistersThenLogsInAndIsKnownNextTime()
        {
            _world.StartLoggedIn();
            // On a fresh device the client asks about the device, finds it unknown, registers
            // automatically and then logs in; Take(3) checks these are the first three requests,
            // in order.
            Assert.Equal(new[] { "user/device", "user/autoRegister", "user/login" }, _world.Server.Requests.Take(3));
            var userId = Spitfire.Player.userId;

            // Restart clears statics and the engine but keeps the save folder and server, so the
            // second start must reuse the saved credentials: autoRegister stays at one and the
            // same userId returns.
            _world.Restart();
            _world.StartLoggedIn();
            Assert.Equal(1, _world.Count("user/autoRegister"));
            Assert.Equal(userId, Spitfire.QueueExecutor.UserId);
        }

        [Fact]
        public void ARefusedRegistrationIsReportedAsALoginFailure()
        {
            // The server's route table is private, so reflection swaps only the autoRegister
            // handler for one that throws a Refusal.
            var api = (Dictionary<string, Func<Newtonsoft.Json.Linq.JObject, object>>)typeof(GameServer)
                .GetField("_api", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(_world.Server);
            api["user/autoRegister"] = r => throw new Refusal(ServerError.INTERNAL_ERROR, "registration closed");
            ExampleScene.Load();
            Exception failure = null;
            Spitfire.User.OnLoginFailed += e => failure = e;
            Assert.True(Engine.RunUntil(() => failure != null, 600), "no login failure");
            // The refused registration surfaces as a login failure carrying the server's error
            // code, and the client never goes on to user/login.
            Assert.Contains(ServerError.INTERNAL_ERROR, failure.Message);
            Assert.False(Spitfire.IsLoggedIn);
            Assert.Equal(0, _world.Count("user/login"));
        }

        [Fact]
        public void SettingsButtonFetchesSettingsAndLevelIsShown()
        {
            // StartLoggedIn waits until login is done and the queue is empty, so the first
            // settings fetch has finished and its level is on screen.
            _world.StartLoggedIn();
            Assert.Equal(1, _world.Count("game/common/settings"));
            Assert.Contains("LevelText: 1", HostPlayer.Screen());

            HostPlayer.Execute("click SettingsButton", Console.Out);
            // The wait is on the server's request count, not on a fixed number of frames.
            Engine.RunUntil(() => _world.Count("game/common/settings") == 2);
            Assert.Equal(2, _world.Count("game/common/settings"));
            // The default passed is false, so true shows the property was set.
            Assert.True(Spitfire.Common.GetClientProperty("HasAcceptedTerms", false));
            Assert.Equal(1, Spitfire.Get<MyGameMethods>().GameData.LevelId);
        }

        [Fact]
        public void CommerceReadsProductsBalanceRateAndRefusesUnpaidPurchase()
        {
            _world.StartLoggedIn();
            Assert.Equal(2, Spitfire.Commerce.Products.Count);
            Assert.True(Spitfire.Commerce.HasActiveOffer());
            Assert.Equal(100, Await(Spitfire.Commerce.GetBalance(SpitfireConfig.CurrencyId.Coin)).amount);
            // Asking for a Gem balance rejects, while Coin answers 100.
            Assert.Throws<Exception>(() => Await(Spitfire.Commerce.GetBalance(SpitfireConfig.CurrencyId.Gem)));
            Assert.Equal(0.92f, Await(Spitfire.Commerce.GetExchangeRate("EUR")).rate);

            var product = Spitfire.Commerce.Products[0];
            // The base server's VerifyReceipt refuses this receipt, and the wallet stays at 100
            // afterwards.
            var refused = Assert.Throws<Exception>(() => Await(Spitfire.Commerce.VerifyPurchase(product, "receipt", "tx-1", 99, "USD", 1, SpitfireConfig.CurrencyId.Coin)));
            Assert.Contains(ServerError.INVALID_RECEIPT, refused.Message);
            Assert.Equal(100, Spitfire.Commerce.GetWallet(SpitfireConfig.CurrencyId.Coin).amount);
            // With no verified purchase the history marks the user organic; after a verified
            // purchase the same call gives false.
            Assert.True(Await(new CommerceRequests(Spitfire).GetPurchaseHistory()).IsOrganicUser);
        }

        /// <summary>A store that takes every receipt: only a test may make the stand-in server paid.</summary>
        class PaidServer : GameServer
        {
            /// <summary>
            /// Built from the same hex key that TorroVelTests hands to its queues and persistence.
            /// </summary>
            public PaidServer() : base(Program.SharedKeyHex) { }
            protected override bool VerifyReceipt(string receipt, string receiptTransactionId) { return true; }
        }

        [Fact]
        public void VerifiedPurchaseRefreshesTheWallet()
        {
            // The default server is disposed first; UseServer then points the config's API URL at
            // the new one before the scene loads.
            _world.Server.Dispose();
            _world.UseServer(new PaidServer());
            _world.StartLoggedIn();
            var product = Spitfire.Commerce.Products[0];
            // VerifyPurchase resolves with the very product object passed in, and the wallet then
            // rises from 100 to 200.
            Assert.Same(product, Await(Spitfire.Commerce.VerifyPurchase(product, "receipt", "tx-1", 99, "USD", 1, SpitfireConfig.CurrencyId.Coin)));
            Assert.Equal(200, Spitfire.Commerce.GetWallet(SpitfireConfig.CurrencyId.Coin).amount);
            Assert.False(Await(new CommerceRequests(Spitfire).GetPurchaseHistory()).IsOrganicUser);
        }

        [Fact]
        public void EventsLoggedBeforeLoginSurviveARestartAndArriveOnce()
        {
            // Both events are logged right after Load, before any login, so they must be persisted
            // to reach the server after the Restart.
            ExampleScene.Load();
            Spitfire.VelronoEvents.LogEvent(VelronoEventType.GuiShown, "main", "start", "1");
            Spitfire.VelronoEvents.LogCustomEvent("first_open", TrackVars.Create().Add("source", "test"));

            _world.Restart();
            _world.StartLoggedIn();
            // Two more seconds let a second send of either event arrive, which Single would catch.
            Engine.Run(2);
            // Going by the header "ts,eventId,screen,element,value", GuiShown is sent with event
            // id 2.
            Assert.Single(_world.Server.Events, e => e.EndsWith(",2,main,start,1"));
            Assert.Single(_world.Server.Events, e => e == "first_open,source=test");
        }

        [Fact]
        public void ExceptionsAreReportedAsGuiErrors()
        {
            _world.StartLoggedIn();
            // The comma and newline in the message come back as a period and a space, which keeps
            // the event a single comma-separated line; ",5," is the event id it is sent under.
            Debug.LogException(new InvalidOperationException("broken, badly\nhere"));
            Engine.RunUntil(() => _world.Server.Events.Count > 0);
            var line = Assert.Single(_world.Server.Events);
            Assert.Contains(",5,", line);
            Assert.Contains("broken. badly here", line);
        }

        [Fact]
        public void LoginListenerThatThrowsIsReportedAsItselfAndLoginCompletes()
        {
            ExampleScene.Load();
            Spitfire.User.OnLogin += (user, loginType) => { throw new InvalidOperationException("listener broke"); };
            // A throwing OnLogin listener does not stop login; its exception is logged under its
            // own type and sent as exactly one event.
            Assert.True(Engine.RunUntil(() => Spitfire.IsLoggedIn && _world.Server.Events.Count > 0, 600));
            Assert.Contains("Exception: InvalidOperationException: listener broke", _world.Log);
            Assert.Contains("listener broke", Assert.Single(_world.Server.Events));
        }

        [Fact]
        public void PushIdIsRegistered()
        {
            _world.StartLoggedIn();
            var user = Await(Spitfire.User.RegisterPushId("firebase-token"));
            Assert.Equal("firebase-token", user.firebaseToken);
            // Registering the push id also updates deviceToken on Spitfire.Player.
            Assert.Equal("firebase-token", Spitfire.Player.deviceToken);
            Assert.Equal(1, _world.Count("user/registerPushId"));
        }

        [Fact]
        public void OtherAccountCallsReachTheServer()
        {
            _world.StartLoggedIn();
            var requests = new UserRequests(Spitfire);
            var me = Spitfire.Player;
            me.email = "runner@example.org";
            Assert.Equal("runner@example.org", Await(requests.UpdateUser(me)).email);
            Assert.Equal(me.username, Await(requests.ResetPassword(new SessionUser { username = me.username })).username);
            me.username = "fastrunner";
            Assert.Equal("fastrunner", Await(requests.UpdateUsername(me)).username);

            var other = Await(requests.Register(new SessionUser { username = "second", password = "pw" }, "", true));
            // A second registration with the same username fails with USER_ALREADY_EXIST.
            Assert.Contains(ServerError.USER_ALREADY_EXIST, Assert.Throws<Exception>(() => Await(requests.Register(new SessionUser { username = "second", password = "pw" }, "", true))).Message);
            var fb = Await(requests.LoginFacebook(new SessionUser { facebookId = "fb-1", facebookAccessToken = "token" }, ""));
            var users = Await(requests.ReadUsers(new List<string> { me.userId.ToString(), other.userId.ToString() })).user;
            // Users come back in the order of the requested ids, and the first already carries the
            // name set by UpdateUsername.
            Assert.Equal(new[] { "fastrunner", "second" }, users.Select(u => u.username));
            // LoginFacebook with a new facebookId creates a user that ReadUsersByFacebookIds then
            // finds.
            Assert.Equal(fb.userId, Await(requests.ReadUsersByFacebookIds(new List<string> { "fb-1" })).user.Single().userId);
        }
    }
}
