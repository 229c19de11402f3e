using System;
using UnityEngine;
using UnityEngine.UI;

namespace Default.Utils
{
    /// <summary>
    /// Counts down to a moment as hh:mm:ss on its text, every frame; zero once the moment has passed.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        [SerializeField] private Text text;

        private DateTime time;

        public void Show(DateTime time)
        {
            this.time = time;
            Refresh();
        }

        private void Update()
        {
            Refresh();
        }

        private void Refresh()
        {
            TimeSpan left = time - SynchronizedTime.Time;
            if (left < TimeSpan.Zero)
            {
                left = TimeSpan.Zero;
            }
            text.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
    }
}
