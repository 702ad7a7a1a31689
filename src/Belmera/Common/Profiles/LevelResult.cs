/*
 * A serializable record of one level's outcome: its name, whether it was completed and the stars
 * earned, in plain properties with no range checks.
 */
using System;

namespace Belmera.Common.Profiles
{
    [Serializable]
    public class LevelResult
    {
        private string _levelName;
        private bool _complete;
        private int _starsCount;

        public string LevelName
        {
            get { return _levelName; }
            set { _levelName = value; }
        }

        public bool Complete
        {
            get { return _complete; }
            set { _complete = value; }
        }

        public int StarsCount
        {
            get { return _starsCount; }
            set { _starsCount = value; }
        }
    }
}
