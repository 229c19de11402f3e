using Dordevel;

namespace Game
{
    /// <summary>
    /// What the hangar hands to the battle: the chosen map, kept between runs.
    /// </summary>
    public static class LoadParams
    {
        public static int MapId
        {
            get { return SavePrefs.GetInt("map_id", 0); }
            set
            {
                SavePrefs.SetInt("map_id", value);
                SavePrefs.Save();
            }
        }
    }
}
