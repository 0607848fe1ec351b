/*
 * Contract for ships carrying several turrets: expose them and assign a weapon type by index.
 */
namespace Welnolor.Stars
{
    public interface IMutiWeapon
    {
        ShipTurret[] GetTurrets();
        void SetTWeapon(int index, ItemType weapon);
    }
}
