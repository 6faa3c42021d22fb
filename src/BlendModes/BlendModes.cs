/*
 * Declares ObjectType and RenderMode; Unknown comes first, so a default ObjectType is Unknown.
 */
namespace BlendModes
{
    public enum ObjectType
    {
        Unknown,

        UIDefault,
        UIDefaultFont,
        SpriteDefault,

        MeshDefault,
        ParticleDefault
    }

    public enum RenderMode
    {
        Grab,
        UnifiedGrab,
        Framebuffer
    }
}
