using System.Collections.Generic;
using Stimuli.Synthesized;
using UnityEngine;

namespace Vision
{
    /// <summary>
    /// Ask TranslateRequestedCount first, since the number of sub-contours actually made can differ
    /// from the count requested.
    /// </summary>
    public interface IContour
    {
        ContourClass ContourClass { get; }
        /// <summary>
        /// Gets an enumerable sub-contour from this contour.
        /// </summary>
        IEnumerable<ISubContour> GetSubContours();
        /// <summary>
        /// Gets an indexed sub-contour from this contour.
        /// </summary>
        ISubContour GetSubContour(int index);
        /// <summary>
        /// Returns the extents of a Cell
        /// </summary>
        Vector2 GetBaseCellExtents(int gaborCount);

        /// <summary>
        /// Some contours may not be able to generate simple counts.
        /// This allows the client code to figure out what to ask for
        /// and how many subcontours they actually end up getting
        /// </summary>
        int TranslateRequestedCount(int gaborCount);
        void SetOrientation(Quaternion orientation);

        void Regenerate();

        void Reorient();
        IContour GetDistractor();
        /// <summary>
        /// The orientation is read back as a float, though SetOrientation takes a Quaternion.
        /// </summary>
        float GetOrientation();
    }
}
