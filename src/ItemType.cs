/*
 * Lists the twelve item types.
 */
namespace Welnolor.Stars
{ 
    public enum ItemType
    {
        RG1, RG2, L1, L2, Bomber1, Bomber2, SG1, SG2, ER1, ER2, AR1, AR2
    }

}
