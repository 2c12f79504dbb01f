/*
 * Three styles, Ghosting, Anamorphic and Combined, pinned to 0 through 2.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum LensflareStyle34
    {
        Ghosting = 0,
        Anamorphic = 1,
        Combined = 2,
    }
}
