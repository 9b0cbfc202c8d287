/*
 * Contract for creating an object from a ProgID string.
 */
namespace DORVODOR.LoaderService
{
    public interface ICOMObjectLoader
    {
        object GetObjectFromProgID(string progid);
    }
}
