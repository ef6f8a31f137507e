/*
 * Checks the example scene's template UI by typing commands through HostPlayer, as a player would,
 * and reading what is on screen. The constructor loads the scene and runs its first frame.
 * World.Shown gives an object's text, or null when it is not shown. X reads a screen's anchored x
 * position, which is how the sliding menu screens are located, each 1080 wide.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>TemplateUI's screens, menu, popups and spinner in the example scene.</summary>
    public class TemplateTests : IDisposable
    {
        readonly World _world = new World();

        public TemplateTests() { _world.StartGame(); }

        public void Dispose() { _world.Dispose(); }

        /// <summary>
        /// Unlike Shown, X lets HostPlayer.Find's ArgumentException escape, so a missing name fails
        /// the test.
        /// </summary>
        static float X(string name) { return ((RectTransform)HostPlayer.Find(name).transform).anchoredPosition.x; }

        [Fact]
        public void ScreenButtonsSwitchBetweenMenuGameAndGameOver()
        {
            Assert.Equal("PLAY", _world.Shown("PlayButtonLabel"));
            Assert.Equal("GEMS", _world.Shown("Gems"));
            Assert.Null(_world.Shown("GamePlayTitle"));

            _world.Do("click PlayButton");
            Assert.Equal("PLAYING", _world.Shown("GamePlayTitle"));
            // Entering the game hides both the menu's play label and the gems display.
            Assert.Null(_world.Shown("PlayButtonLabel"));
            Assert.Null(_world.Shown("Gems"));

            _world.Do("click EndButton");
            Assert.Equal("GAME OVER", _world.Shown("GameOverTitle"));
            Assert.Equal("GEMS", _world.Shown("Gems"));

            _world.Do("click MenuButton");
            Assert.Equal("PLAY", _world.Shown("PlayButtonLabel"));
            // After returning from game over, ShopScreen sits at 0 and HomeScreen one 1080-wide
            // screen to its left.
            Assert.Equal(0, X("ShopScreen(Clone)"));
            Assert.Equal(-1080, X("HomeScreen(Clone)"));
        }

        [Fact]
        public void MenuScreensSlideByNavBarAndButtons()
        {
            Assert.Equal(0, X("HomeScreen(Clone)"));
            Assert.Equal(1080, X("ShopScreen(Clone)"));
            // A "#1" suffix picks the second object with that name; art shows as its name in
            // brackets.
            Assert.Equal(new[] { "[HomeIcon]", "[ShopIcon]" }, new[] { _world.Shown("NavIcon"), _world.Shown("NavIcon#1") });

            _world.Do("click NavButton(Clone)#1");
            // One frame is enough for the slide to finish; the ±1 ranges allow for float rounding.
            Engine.Run(1);
            Assert.InRange(X("ShopScreen(Clone)"), -1, 1);
            Assert.InRange(X("HomeScreen(Clone)"), -1081, -1079);
            // The selected nav button gets about twice the preferred width of the other, 200
            // against 100.
            var widths = Enumerable.Range(0, 2).Select(i => HostPlayer.Find("NavButton(Clone)#" + i).GetComponent<LayoutElement>().preferredWidth).ToList();
            Assert.InRange(widths[0], 99, 101);
            Assert.InRange(widths[1], 199, 201);

            _world.Do("click ToHome");
            Engine.Run(1);
            Assert.InRange(X("HomeScreen(Clone)"), -1, 1);
            Assert.InRange(X("ShopScreen(Clone)"), 1079, 1081);
        }

        [Fact]
        public void PopupsWaitTheirTurnAndShowTheirButtons()
        {
            _world.Do("click QueueOneButtonPopup");
            _world.Do("click QueueTwoButtonPopup");
            // Only the first queued popup shows; the second waits until it closes.
            Assert.Equal("INFO", _world.Shown("PopupTitle"));
            Assert.Equal("GOT IT", _world.Shown("PopupButtonLabel"));
            Assert.Null(_world.Shown("PopupOKLabel"));

            // Clicking the overlay does not dismiss a popup that has buttons.
            _world.Do("click PopupOverlay");
            Assert.Equal("INFO", _world.Shown("PopupTitle"));
            _world.Do("click PopupButton");
            Assert.Contains("Log: popup: got it", _world.Log);
            // Closing the first popup logs its choice and brings up the queued two-button one.
            Assert.Equal("SURE?", _world.Shown("PopupTitle"));
            Assert.Equal("OK", _world.Shown("PopupOKLabel"));
            Assert.Null(_world.Shown("PopupButtonLabel"));

            _world.Do("click PopupCancel");
            Assert.Contains("Log: popup: cancel", _world.Log);
            Assert.Null(_world.Shown("PopupTitle"));

            _world.Do("click QueueNoButtonPopup");
            Assert.Equal("NOTICE", _world.Shown("PopupTitle"));
            Assert.Null(_world.Shown("PopupOKLabel"));
            _world.Do("click PopupOverlay");
            // A popup without buttons does close on an overlay click.
            Assert.Null(_world.Shown("PopupTitle"));
        }

        [Fact]
        public void SpinnerShowsTurnsAndHides()
        {
            Assert.Null(_world.Shown("Spinner"));
            _world.Do("click ShowSpinner");
            Assert.Equal("LOADING", _world.Shown("Spinner"));
            var angle = HostPlayer.Find("Spinner").transform.localEulerAngles.z;
            Engine.Run(1);
            // A larger z angle after one frame shows the spinner turning.
            Assert.True(HostPlayer.Find("Spinner").transform.localEulerAngles.z > angle);
            _world.Do("click HideSpinner");
            Assert.Null(_world.Shown("Spinner"));
        }
    }
}
