/*
 * Serializable wrapper that holds a single array of SVGAsset frames.
 */
using System;
using UnityEngine.UI;
using UnityEngine.Serialization;
using SVGImporter;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public struct LoaderFrameAnimationData
    {
        public SVGAsset[] animation;
    }

}
