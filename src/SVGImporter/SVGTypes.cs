/*
 * Declares the contracts for SVG renderers and shapes, plus option enums for asset format, error
 * kind, mesh compression, shape pass and gradient use.
 */
using System;
using System.Collections.Generic;

namespace SVGImporter
{
    public interface ISVGRenderer
    {
        /// <summary>
        /// This is a settable Action property: assigning with = replaces any handler already
        /// stored, while += combines delegates through get and set.
        /// </summary>
        Action<SVGLayer[], SVGAsset, bool> OnPrepareForRendering { get; set; }
        void UpdateRenderer();
        SVGAsset vectorGraphics { get; }
        int lastFrameChanged { get; }
        void AddModifier(ISVGModify modifier);
        void RemoveModifier(ISVGModify modifier);
        List<ISVGModify> modifiers { get; }
    }

    public interface ISVGShape
    {
        SVGPath[] shape { get; }
    }

    public enum SVGAssetFormat
    {
        Opaque = 0,
        Transparent = 1,
        uGUI = 2
    }

    /// <summary>
    /// None is 0, so a default-initialized SVGError holds no error.
    /// </summary>
    public enum SVGError
    {
        None = 0,
        Syntax = 1,
        CorruptedFile = 2,
        ClipPath = 3,
        Symbol = 4,
        Image = 5,
        Mask = 6,
        Unknown = 7
    }

    /// <summary>
    /// Levels rise from Off at 0 to High at 3, so they can be compared numerically.
    /// </summary>
    public enum SVGMeshCompression
    {
        Off = 0,
        Low = 1,
        Medium = 2,
        High = 3
    }

    public enum SVGShapeType
    {
        NONE = 0,
        FILL = 1,
        STROKE = 2,
        ANTIALIASING = 3
    }

    public enum SVGUseGradients
    {
        Always = 0,
        Auto = 1,
        Never = 2
    }
}
