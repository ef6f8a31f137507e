// Stand-in for the ad network (an ad service, not rebuilt): a rewarded video that "plays" for a few seconds of game
// time on an overlay that says so, then closes and rewards. Nothing is fetched or shown from anywhere.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AdNetwork {
    public static class RewardedVideo {
        /// <summary>How long a video plays, in seconds of game time.</summary>
        public static float VideoSeconds = 3f;

        public static bool IsAvailable { get { return true; } }

        /// <summary>Plays a video for the placement; onClosed(true) when it was watched to the end.</summary>
        public static void Show(string placement, Action<bool> onClosed) {
            Console.Out.WriteLine("Ad: rewarded video for " + placement);
            var overlay = new GameObject("RewardedVideo", typeof(RectTransform), typeof(Text), typeof(VideoPlayer));
            overlay.GetComponent<Text>().text = "VIDEO PLAYING";
            overlay.GetComponent<VideoPlayer>().onClosed = onClosed;
        }

        class VideoPlayer : MonoBehaviour {
            internal Action<bool> onClosed;
            float _played;

            void Update() {
                _played += Time.deltaTime;
                if (_played < VideoSeconds) return;
                Destroy(gameObject);
                enabled = false;
                onClosed(true);
            }
        }
    }
}
