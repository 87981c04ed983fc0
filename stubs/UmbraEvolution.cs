// A replacement for the per-layer culling kit (UmbraEvolution): the cull distances a camera's
// layers are given. Nothing is rendered, so nothing is culled.
using UnityEngine;

namespace UmbraEvolution
{
    public class PerLayerCulling : MonoBehaviour
    {
        [System.Serializable]
        public class LayerCullInfo
        {
            public string layerName;
            public float cullDistance;
        }

        public LayerCullInfo[] layerCullInfos = new LayerCullInfo[0];
    }
}
