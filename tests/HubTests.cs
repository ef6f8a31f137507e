/*
 * Drives the SelnoDex player hub in the example scene: help-center navigation, contact and social
 * links, terms, data requests and removal, language and interaction events. Each test starts
 * logged in and adds a handler to the static SelnoDex.OnInteraction event. Dispose removes it, so
 * handlers from earlier tests do not collect events. Many hub actions wait for a server reply in
 * the background, so checks use World.WaitFor or DoAndSee instead of reading the screen straight
 * after a click. _world.Count reads how many calls the test server got for a path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using JalveLix;
using SpitfireApi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The player hub in the example scene, against the stand-in servers.</summary>
    public class HubTests : IDisposable
    {
        readonly World _world = new World();
        /// <summary>
        /// Every interaction event the hub raised during this test, in order.
        /// </summary>
        readonly List<SelnoDexEventArgs> _events = new List<SelnoDexEventArgs>();

        public HubTests()
        {
            SelnoDex.OnInteraction += OnInteraction;
            _world.StartLoggedIn();
        }

        public void Dispose()
        {
            SelnoDex.OnInteraction -= OnInteraction;
            _world.Dispose();
        }

        void OnInteraction(object sender, SelnoDexEventArgs args) { _events.Add(args); }

        /// <summary>A command, then frames until the hub's background call has answered and the text shows.</summary>
        void DoAndSee(string command, string name, string text)
        {
            _world.Do(command);
            // Frames run until the element shows the text. The failure message gives the text it
            // shows instead.
            Assert.True(World.WaitFor(() => _world.Shown(name) == text), name + " never showed " + text + ", it shows " + _world.Shown(name));
        }

        [Fact]
        public void InitFollowsTheServersTermsState()
        {
            var privacy = UnityEngine.Object.FindObjectOfType<PrivacyManager>();
            // After a logged-in start, the terms state from the server is held by PrivacyManager,
            // by PlayerPrefs as 1 and by SelnoDex.
            Assert.True(privacy.IsInitialized());
            Assert.Equal(1, PlayerPrefs.GetInt("HasAcceptedTerms", 0));
            Assert.True(SelnoDex.TermsOfService.HasBeenAccepted);
        }

        [Fact]
        public void HelpCenterGoesDownToAnArticleAndBackOut()
        {
            DoAndSee("click HelpCenterButton", "Category(Clone)/CategoryLabel", "Playing the game");
            Assert.Equal("Your account", _world.Shown("CategoryLabel#1"));
            // The top level has no back icon; one shows once a category is open.
            Assert.Null(_world.Shown("BackButtonIcon"));

            DoAndSee("click Category(Clone)", "Category(Clone)/CategoryLabel", "Runners");
            Assert.Equal("[BackButton]", _world.Shown("BackButtonIcon"));
            DoAndSee("click Category(Clone)", "Article(Clone)/ArticleLabel", "How do I merge runners?");
            // An article's text stays hidden until its row is tapped. A second tap hides it again.
            Assert.Null(_world.Shown("ArticleText(Clone)/ArticleTextLabel"));

            _world.Do("click Article(Clone)");
            Assert.StartsWith("Drag a runner onto another runner", _world.Shown("ArticleText(Clone)/ArticleTextLabel"));
            Assert.Equal("[Open]", _world.Shown("ArticleAction"));
            _world.Do("click Article(Clone)");
            Assert.Null(_world.Shown("ArticleText(Clone)/ArticleTextLabel"));

            // The back button and the escape key each go up one level. The 0.1 s wait lets the
            // view change finish.
            _world.Do("click BackButton");
            Assert.Equal("Runners", _world.Shown("HelpCenterSectionsViewController/Category(Clone)/CategoryLabel"));
            _world.Do("key escape");
            _world.Do("wait 0.1");
            Assert.Equal("Playing the game", _world.Shown("HelpCenterMainViewController/Category(Clone)/CategoryLabel"));
            _world.Do("click DoneButton");
            Assert.False(SelnoDex.IsOpen);

            // Escape at the top level closes the hub.
            DoAndSee("click HelpCenterButton", "Category(Clone)/CategoryLabel", "Playing the game");
            _world.Do("key escape");
            _world.Do("wait 0.1");
            Assert.False(SelnoDex.IsOpen);

            // an article's headings and links show as their text
            Assert.Equal("Runners\r\nsee the shop", "<h2 id=\"r\">Runners</h2><a href=\"http://studio.example\">see the shop</a>".ConvertHtmlTags());
        }

        [Fact]
        public void HelpCenterShowsAnErrorWhenItsServerDoesNotAnswer()
        {
            // The help center is pointed at a path the server does not serve, so the first load
            // fails.
            World.HelpCenterAt(_world.Server.BaseUrl + "nothing-here/{0}/{1}/");
            DoAndSee("click HelpCenterButton", "PreloaderText", "Could not load. Please try again later.");
            Assert.Null(_world.Shown("Category(Clone)/CategoryLabel"));
            Engine.Run(5.1f);
            // The error message goes away after about five seconds.
            Assert.Null(_world.Shown("PreloaderText"));
        }

        [Fact]
        public void ACategoryShownAgainAfterAnotherFailedToLoadShowsItsSections()
        {
            DoAndSee("click HelpCenterButton", "Category(Clone)/CategoryLabel", "Playing the game");
            DoAndSee("click Category(Clone)", "HelpCenterSectionsViewController/Category(Clone)/CategoryLabel", "Runners");
            _world.Do("click BackButton");
            var helpCenter = _world.Server.HelpCenterUrl;
            // The server path is broken after one category has loaded, and a second category is
            // opened.
            World.HelpCenterAt(_world.Server.BaseUrl + "nothing-here/{0}/{1}/");
            _world.Do("click Category(Clone)#1");
            // The failed load leaves the main view showing, with no sections.
            Assert.True(World.WaitFor(() => _world.Shown("HelpCenterSectionsViewController/Category(Clone)/CategoryLabel") == null && _world.Shown("HelpCenterMainViewController/Category(Clone)/CategoryLabel") != null));
            Engine.Run(5.1f);

            World.HelpCenterAt(helpCenter);
            // With the server path restored, the category loads its sections.
            DoAndSee("click Category(Clone)", "HelpCenterSectionsViewController/Category(Clone)/CategoryLabel", "Runners");
        }

        [Fact]
        public void ContactAndSocialButtonsOpenTheirAddresses()
        {
            DoAndSee("click HelpCenterButton", "Category(Clone)/CategoryLabel", "Playing the game");
            _world.Do("click Contact");
            // The contact button opens a mail link with a subject and a URL-encoded body.
            var mail = Application.OpenedUrls.Last();
            Assert.StartsWith("mailto:support@studio.example?subject=Support%20request&body=G%3Ameldenix%0A%20U%3A59138001", mail);
            _world.Do("click Twitter");
            _world.Do("click Facebook");
            _world.Do("click Website");
            // Skip(1) drops the mail link, leaving the three links in click order.
            Assert.Equal(new[] { "https://twitter.com/studio_example", "https://www.facebook.com/studio.example", "http://studio.example" }, Application.OpenedUrls.Skip(1));
            Assert.Contains(_events, e => e.Element == "contact");
        }

        [Fact]
        public void TermsOpenTheirPageAndAreAcceptedOnTheServer()
        {
            _world.Do("click TermsButton");
            Assert.Equal("Important notice", _world.Shown("TermsTitleLabel"));
            _world.Do("click TermsPage");
            Assert.Equal("https://www.studio.example/privacy.html", Application.OpenedUrls.Last());
            _world.Do("click TermsAccept");
            // Accepting the terms with nothing else open closes the hub, and one accept call
            // reaches the server.
            Assert.False(SelnoDex.IsOpen);
            Assert.True(World.WaitFor(() => _world.Count("privacy/acceptTermsOfService") == 1));

            // the terms over the open help center: the game's frame rate comes back once both close
            Application.targetFrameRate = 30;
            DoAndSee("click HelpCenterButton", "Category(Clone)/CategoryLabel", "Playing the game");
            _world.Do("click TermsButton");
            _world.Do("click TermsAccept");
            // Accepting terms over the open help center leaves the help center open.
            Assert.True(SelnoDex.IsOpen);
            _world.Do("click DoneButton");
            Assert.False(SelnoDex.IsOpen);
            Assert.Equal(30, Application.targetFrameRate);
        }

        [Fact]
        public void DataCanBeRequestedWithAGoodEmailThenIsReady()
        {
            _world.Do("click DataManagementButton");
            Assert.Equal("Your data", _world.Shown("DataTitleLabel"));
            _world.Do("click OpenRequestData");
            Assert.Equal("Enter your e-mail address", _world.Shown("RequestStatusLabel"));
            _world.Do("type Email not-an-email");
            _world.Do("click RequestSend");
            // An invalid address is refused with a red message, and nothing is sent.
            Assert.Equal("<color=#FF0000>That e-mail address is not valid</color>", _world.Shown("RequestStatusLabel"));
            _world.Do("type Email me@example.org");
            Assert.Equal("Press OK to send", _world.Shown("RequestStatusLabel"));
            _world.Do("click RequestSend");
            Assert.Equal("Your request is pending", _world.Shown("RequestStatusLabel"));
            // A valid address sends exactly one data request.
            Assert.True(World.WaitFor(() => _world.Count("privacy/requestDataDump") == 1));

            _world.Do("click RequestClose");
            // Opening the panel again fetches the status, which is still pending.
            DoAndSee("click OpenRequestData", "RequestStatusLabel", "Your request is pending");
            _world.Do("click RequestClose");
            _world.Do("click OpenRequestData");
            // A later opening finds the data ready, with a password and the address it was sent
            // to.
            Assert.True(World.WaitFor(() => (_world.Shown("RequestStatusLabel") ?? "").StartsWith("The password for your data is ")));
            Assert.Equal("me@example.org", _world.Shown("EmailText"));

            // the status as it is written to a log keeps the password out
            var status = UnityEngine.Object.FindObjectOfType<PrivacyManager>().LatestDataRequestStatus.DataDumpStatus;
            // The status has a password, but its string form leaves the password out.
            Assert.True(status.HasPassword);
            Assert.DoesNotContain(status.password, status.ToString());
        }

        [Fact]
        public void DataRemovalIsAskedForConfirmedAndCancelled()
        {
            _world.Do("click DataManagementButton");
            _world.Do("click OpenRemoveData");
            Assert.Equal("This cannot be undone", _world.Shown("RemoveStatusLabel"));
            _world.Do("click RemoveData");
            Assert.Equal("Are you sure?", _world.Shown("ConfirmTitleLabel"));
            _world.Do("click ConfirmCancel");
            Assert.Null(_world.Shown("ConfirmTitleLabel"));
            // Cancelling the confirm dialog sends no removal request.
            Assert.Equal(0, _world.Count("privacy/requestDataRemoval"));

            _world.Do("click RemoveData");
            _world.Do("click ConfirmRemove");
            Assert.Equal("Your data will be removed", _world.Shown("RemoveStatusLabel"));
            Assert.Equal("Cancel data removal", _world.Shown("RemoveCancelLabel"));

            // cancelled before the server's replies come in: the last reply, no removal, is what shows
            _world.Do("click RemoveCancel");
            // Waits for three status calls and for the request queue to be empty, so that all
            // replies have been handled.
            Assert.True(World.WaitFor(() => _world.Count("privacy/getPrivacyRequestStatus") == 3 && Spitfire.Instance.QueueExecutor.GetRequestsOut() == 0));
            Engine.Run(0.5f);
            // One removal and one cancel reached the server.
            Assert.Equal(1, _world.Count("privacy/requestDataRemoval"));
            Assert.Equal(1, _world.Count("privacy/cancelDataRemoval"));
            Assert.Equal("This cannot be undone", _world.Shown("RemoveStatusLabel"));
            Assert.Null(_world.Shown("RemoveCancelLabel"));
        }

        [Fact]
        public void TheHubSpeaksTheChosenLanguage()
        {
            // The DE button opens the hub in German.
            DoAndSee("click HelpCenterButtonDE", "Category(Clone)/CategoryLabel", "Das Spiel");
            Assert.Equal("Hilfe", _world.Shown("NavBarLabel"));
            Assert.Equal("Kontakt", _world.Shown("FooterTitleLabel"));
            // A key with no translation is returned unchanged.
            Assert.Equal("no_such_key", Localisation.GetString("no_such_key"));
            _world.Do("click DoneButton");
            DoAndSee("click HelpCenterButton", "Category(Clone)/CategoryLabel", "Playing the game");
            // Opened without DE, the hub is back in English.
            Assert.Equal("Help Center", _world.Shown("NavBarLabel"));
        }

        [Fact]
        public void InteractionsAreReportedAndTheScreenIsWatched()
        {
            DoAndSee("click HelpCenterButton", "Category(Clone)/CategoryLabel", "Playing the game");
            _world.Do("click DoneButton");
            // Opening the help center and closing it raises exactly these three events, in order.
            Assert.Equal(new[] { "main/open", "view_help_center/open", "main/close" }, _events.Select(e => e.Element + "/" + e.Value));
            Assert.Equal("mag_center", _events[0].Screen);

            // The FPS label shows the game's current frame rate.
            Assert.Equal("30.0", _world.Shown("FpsText"));

            var scaler = HostPlayer.Find("SelnoDex").GetComponentInChildren<CanvasScaler>(true);
            // Screen's size and orientation are static, so they are set back in the finally block
            // for later tests.
            Screen.width = 1920;
            Screen.height = 1080;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            try
            {
                DoAndSee("click HelpCenterButton", "Category(Clone)/CategoryLabel", "Playing the game");
                ((RectTransform)scaler.transform).sizeDelta = new Vector2(1920, 1080);
                // In landscape the canvas scaler matches height (1).
                Assert.Equal(1f, scaler.matchWidthOrHeight);
            }
            finally
            {
                Screen.width = 1080;
                Screen.height = 1920;
                Screen.orientation = ScreenOrientation.Portrait;
            }
            _world.Do("click DoneButton");

            // a hub destroyed and built again, as a scene reload without don't-destroy-on-load does: only the new one answers
            UnityEngine.Object.Destroy(HostPlayer.Find("SelnoDex"));
            Engine.Frame();
            Engine.LoadScene(() => HubScene.Build(ExampleScene.Off(new GameObject("Prefabs")).transform));
            _events.Clear();
            DoAndSee("click HelpCenterButton", "Category(Clone)/CategoryLabel", "Playing the game");
            _world.Do("click DoneButton");
            Assert.Equal(new[] { "main/open", "view_help_center/open", "main/close" }, _events.Select(e => e.Element + "/" + e.Value));
        }
    }
}
