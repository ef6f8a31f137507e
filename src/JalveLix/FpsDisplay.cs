/*
 * Shows frames per second in a UI Text, averaged over a fixed interval and refreshed each time the
 * interval runs out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix
{
    public class FpsDisplay : MonoBehaviour
    {
        public float m_updateInterval = 0.5f;

        private float m_accum = 0; // FPS accumulated over the interval
        private int m_frames = 0;  // Frames drawn over the interval
        private float m_timeleft;  // Left time for current interval
        private float m_timeScale;

        [SerializeField]
        private Text m_textField = null;

        void Start()
        {
            // Read only once, so later timeScale changes are not picked up.
            m_timeScale = Time.timeScale;
            m_timeleft = m_updateInterval;
        }

        void Update()
        {
            float deltaTime = Time.deltaTime;
            m_timeleft -= deltaTime;
            // Time.deltaTime is scaled by timeScale, so multiplying it back gives this frame's
            // real-time rate.
            m_accum += m_timeScale / deltaTime;
            ++m_frames;

            if (m_timeleft <= 0.0)
            {
                // Mean of the per-frame rates: 30 frames of 1/60 s at scale 1 add up to 1800 and
                // end a 0.5 s interval, showing "60.0".
                m_textField.text = (m_accum / m_frames).ToString("F1");
                m_timeleft = m_updateInterval;
                m_accum = 0.0f;
                m_frames = 0;
            }
        }
    }
}
