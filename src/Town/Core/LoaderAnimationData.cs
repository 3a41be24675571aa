/*
 * Serializable loader animation set of three SVGAsset frame arrays plus one AnimationClip; the
 * arrays are null until assigned.
 */
using SVGImporter;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public struct LoaderAnimationData
    {
        public SVGImporter.SVGAsset[] MainAnimation;
        public SVGImporter.SVGAsset[] SecondryAnimation;
        public SVGImporter.SVGAsset[] ThirdAnimation;

        public AnimationClip Clip;
    }
}
