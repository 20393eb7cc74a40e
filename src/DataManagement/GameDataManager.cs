/*
 * Persisted game settings; the DataManager base saves and restores each field by reflection.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace DataManagement
{
    public class GameDataManager : DataManager<GameDataManager>
    {
        public float delay = 1f;
        
        public bool robot_active=false;

        public bool ad_is_active=false;

        public bool[] employee_is_active=new bool[4];
    }
}
