using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// The player's experience and level. The experience is kept in PlayerPrefs; every
    /// experiencePerLevel points make one level, starting at level 1.
    /// </summary>
    public class ExperienceManager : Manager
    {
        private const string EXPERIENCE_KEY = "experience.total";

        public int experiencePerLevel = 100;

        /// <summary>
        /// All experience gathered so far.
        /// </summary>
        public int experience;
        public int level;
        public int currentExperience;
        public int experienceNeededToNextLevel;
        public float progress;

        /// <summary>
        /// Reads the saved experience and works out the level and the progress in it.
        /// </summary>
        public void LoadAndUpdate()
        {
            experience = PlayerPrefs.GetInt(EXPERIENCE_KEY, 0);
            level = 1 + experience / experiencePerLevel;
            currentExperience = experience % experiencePerLevel;
            experienceNeededToNextLevel = experiencePerLevel;
            progress = (float)currentExperience / experienceNeededToNextLevel;
        }
    }
}
