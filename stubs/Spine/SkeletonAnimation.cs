// Stand-in for Spine's Unity runtime (namespace Spine.Unity): SkeletonAnimation without rendering,
// and the inspector attributes. SkeletonDataAsset plays the skeleton file: the host fills
// animationLengths (animation name -> length in seconds), shared by a prefab and its copies as the
// real asset is; a name it does not list, or a skeleton without data, lasts DefaultLength (1 s).
// Each frame Update advances the state by Time.deltaTime * timeScale.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity {
    public class SkeletonDataAsset : ScriptableObject {
        public Dictionary<string, float> animationLengths = new Dictionary<string, float>();
    }

    public class SkeletonRenderer : MonoBehaviour {
        public SkeletonDataAsset skeletonDataAsset;
        readonly Skeleton skeleton = new Skeleton();
        public Skeleton Skeleton { get { return skeleton; } }
    }

    public class SkeletonAnimation : SkeletonRenderer {
        const float DefaultLength = 1f;
        public float timeScale = 1f;
        AnimationState _state;

        public AnimationState state {
            get { return _state ?? (_state = new AnimationState(Length)); }
        }

        float Length(string name) {
            float len;
            return skeletonDataAsset != null && skeletonDataAsset.animationLengths.TryGetValue(name, out len) ? len : DefaultLength;
        }

        void Update() {
            state.Update(Time.deltaTime * timeScale);
        }
    }

    public abstract class SpineAttributeBase : PropertyAttribute { }

    public class SpineAnimation : SpineAttributeBase { }

    public class SpineEvent : SpineAttributeBase { }
}
