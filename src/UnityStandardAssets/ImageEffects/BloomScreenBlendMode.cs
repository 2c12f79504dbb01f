/*
 * Two choices, Screen as 0 and Add as 1, fixed explicitly.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum BloomScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }
}
