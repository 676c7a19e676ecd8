/*
 * Derives a content-type icon file name from the type, a size choice and an active flag; the image
 * converters prepend the pack URI folder.
 */
using DORRENO.CALTANOR.AlroTia.DataModel;
using System;

namespace DORRENO.CALTANOR.AlroTia
{
    /// <summary>
    /// Builds resource file names for content-type icons under the Images folder of the AlroTia
    /// assembly.
    /// </summary>
    internal static class ConverterUtilities
    {
        /// <summary>
        /// The name takes the form Icon_&lt;Type&gt;_&lt;size&gt;.png. Small and active gives
        /// Active_16, small and inactive gives Inactive_16, and large gives 512, where getActive is
        /// ignored.
        /// </summary>
        public static string GetContentTypeImage(Enums.ContentTypes contentType, bool getSmallImage, bool getActive)
        {
            // check image name
            string imgSize = getSmallImage ? getActive ? "Active_16" : "Inactive_16" : "512";
            switch (contentType)
            {
                case Enums.ContentTypes.Macro:
                    return "Icon_Macro_" + imgSize + ".png";
                case Enums.ContentTypes.Family:
                    return "Icon_Family_" + imgSize + ".png";
                case Enums.ContentTypes.Rvt:
                    return "Icon_Rvt_" + imgSize + ".png";
                case Enums.ContentTypes.Dynamo:
                    return "Icon_Dynamo_" + imgSize + ".png";
                case Enums.ContentTypes.Video:
                    return "Icon_Video_" + imgSize + ".png";
                case Enums.ContentTypes.WhitePaper:
                    return "Icon_Whitepaper_" + imgSize + ".png";
                case Enums.ContentTypes.Blog:
                    return "Icon_Blog_" + imgSize + ".png";
                // Unset maps to the error icon, so Unset, true, true yields
                // Icon_Error_Active_16.png.
                case Enums.ContentTypes.Unset:
                    return "Icon_Error_" + imgSize + ".png";
                // Other values throw, so callers passing a cast integer must expect
                // ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
