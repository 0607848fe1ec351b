/*
 * Contract exposing a single float reading through GetState.
 */
namespace Welnolor.Stars
{
    public interface IStatable
    {
        float GetState();
    }
}
