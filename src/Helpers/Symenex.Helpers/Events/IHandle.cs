/*
 * A handler for events of type T, called with their data.
 */
namespace Symenex.Helpers.Events
{
    public interface IHandle<T>
    {
        void Handle(T args);
    }
}
