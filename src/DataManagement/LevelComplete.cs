/*
 * Serializable record pairing a level ID with a difficulty; the one-argument constructor sets
 * difficulty to zero.
 */
using System;

namespace DataManagement
{
    [Serializable]
    public class LevelComplete
    {
        //Values for using in camparison    
        public int LevelID;

        //Level difficulty
        public int Difficulty;

        public LevelComplete(int id)
        {
            LevelID = id;
            Difficulty = 0;
        }

        public LevelComplete(int id, int dif)
        {
            LevelID = id;
            Difficulty = dif;
        }
    }
}
