// Plain stand-in for the bloom post-process, a renderer effect: the renderer rasterises nothing,
// so the component only holds its settings.
using Microsoft.Xna.Framework;

namespace Antibody
{
    public class BloomSettings
    {
        public static BloomSettings[] PresetSettings = { new BloomSettings() };
    }

    public class BloomComponent : DrawableGameComponent
    {
        public BloomSettings settings;

        public BloomComponent(Game game) : base(game) { }
    }
}
