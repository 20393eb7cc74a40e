/*
 * Empty abstract base class that the generic DataManager derives from.
 */
namespace DataManagement
{
    public abstract class DataBase
    {
    }
}
