// Stand-in for the Spine runtime (Spine, Spine.Unity): the skeleton only remembers its skin name; no renderer is rebuilt and nothing is drawn or animated.
using UnityEngine;

namespace Spine
{
    /// <summary>
    /// A Spine skeleton reduced to its current skin.
    /// </summary>
    public class Skeleton
    {
        /// <summary>Name given to the last SetSkin, or null.</summary>
        public string SkinName { get; private set; }

        public void SetSkin(string skinName)
        {
            SkinName = skinName;
        }
    }
}

namespace Spine.Unity
{
    /// <summary>
    /// Component holding a skeleton.
    /// </summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>Not copied by Instantiate: a copy makes its own skeleton, as Spine rebuilds it.</summary>
        [System.NonSerialized]
        Skeleton skeleton_instance;

        /// <summary>This component's skeleton, made on first use.</summary>
        public Skeleton skeleton
        {
            get
            {
                if (skeleton_instance == null)
                {
                    skeleton_instance = new Skeleton();
                }
                return skeleton_instance;
            }
        }
    }
}
