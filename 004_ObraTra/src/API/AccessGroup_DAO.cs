/*
 * Holds an empty class with only a default constructor.
 */
namespace ObraTra.API
{
    public class AccessGroup_DAO
    {
        public AccessGroup_DAO()
        {
        }
    }
}
