/*
 * Four kinds of site; WarpPad picks an icon for each.
 */
namespace Welnolor.Stars
{
    public enum SiteType
    {
        Combat, Relic, StarGate, Shop
    }
}
