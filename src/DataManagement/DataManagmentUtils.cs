using Interfaces;

namespace DataManagement
{
    /// <summary>
    /// This class need to give additional functional to debug menu, when we working with DataManagers
    /// </summary>
    public static class DataManagmentUtils
    {
        public static void OpenCurrencyWindow()
        {

        }

        public static void OpenGameWindow()
        {

        }

        public static void OpenLevelWindow()
        { 

        }

        public static void OpenMainWindow()
        {

        }
    }
}
