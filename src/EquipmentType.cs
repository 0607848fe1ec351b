/*
 * Lists the five kinds of equipment.
 */
namespace Welnolor.Stars
{
    public enum EquipmentType
    {
        Booster, ShelterGenerator, EnergyRegainer, EMP, Teleport
    }
}
