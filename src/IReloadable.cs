/*
 * Contract for things that can be reloaded by an amount and report whether reloading is under way.
 */
namespace Welnolor.Stars
{
    public interface IReloadable
    {
        void OnReload(float amount);
        bool GetReloading();
    }
}
