namespace Vision
{
    //Base Enumerator for which Contour Type will be generated
    public enum ContourClass
    {
        //Naming Convention
        //If a contour has constraints using _V or _H instead of using _General

        Circle_General,
        SemiCircle_General,
        Ellipse_General,
        Ellipse_V_Fixed,
        Ellipse_H_Fixed,
        Ellipse_R_Fixed,
        Blob_General,
        /// <summary>
        /// Blob_1 through Blob_10 take the values 7 to 16, after Blob_General at 6.
        /// </summary>
        Blob_1,
        Blob_2,
        Blob_3,
        Blob_4,
        Blob_5,
        Blob_6,
        Blob_7,
        Blob_8,
        Blob_9,
        Blob_10,
        Line_General,
        Line_H,
        Line_V,
        Spiral_General,
        SCurve_General,
        Squiggle_General,
        Squiggle_H_Locked_LC,
        Squiggle_V_Locked_LC,
        Squiggle_H_Locked,
        Squiggle_V_Locked,
        Squiggle_H_Roving,
        Squiggle_V_Roving,
        Squiggle_R_Roving,
        Letter_General,
        Letter_P,
        Letter_B,
        Letter_Q,
        Letter_D,
        RandLetter,
        RandClosed_Easy,
        RandClosed_Hard,
        RandOpen,
        /// <summary>
        /// MAX is 39, the number of classes before it; add new classes above it to keep that count
        /// right.
        /// </summary>
        MAX
    };
}
