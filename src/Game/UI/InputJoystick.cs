using Dordevel;

namespace Game.UI
{
    public static class InputJoystick
    {
        /// <summary>
        /// Whether the joystick's centre stays in place, a setting kept between runs.
        /// </summary>
        public static bool LockCenter
        {
            get { return SavePrefs.GetInt("lock_joystick", 0) == 1; }
            set
            {
                SavePrefs.SetInt("lock_joystick", value ? 1 : 0);
                SavePrefs.Save();
            }
        }
    }
}
