/*
 * Exposes a static Register method whose body is empty, so calling it does nothing.
 */
namespace Taxi.Mobile.Velvero
{
    public static class ComponentRegistrationModule
    {
        public static void Register()
        {
        }
    }
}
