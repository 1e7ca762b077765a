// Plain stand-in for the avatar's blended animation: it plays the animation it is given, from its start,
// and hands out that animation's bone transforms and expression.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Antibody
{
    public class AvatarBlendedAnimation
    {
        private AvatarAnimation current;

        public AvatarBlendedAnimation(AvatarAnimation animation)
        {
            Play(animation);
        }

        public IList<Matrix> BoneTransforms { get { return current.BoneTransforms; } }
        public AvatarExpression Expression { get { return current.Expression; } }

        public void Play(AvatarAnimation animation)
        {
            current = animation;
            current.CurrentPosition = TimeSpan.Zero;
        }

        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            current.Update(elapsedAnimationTime, loop);
        }
    }
}
