namespace DORRENO.CALTANOR.AlroTia
{
    /// <summary>
    ///     Collection of enums used throughout the app.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        ///     Defines the types of content represented by data in the content source.
        /// </summary>
        public enum ContentTypes
        {
            /// <summary>
            ///     No valid content type. Mainly used as a safety net because the UI dropdown defaults to 0.
            /// </summary>
            Unset = 0,

            /// <summary>
            ///     Indicates a revit macro.
            /// </summary>
            Macro = 721,

            /// <summary>
            ///     Indicates a family file (*.rfa).
            /// </summary>
            Family = 722,

            /// <summary>
            ///     Indicates a block of code. Not offered as a filter.
            /// </summary>
            Code_Block = 723,

            /// <summary>
            ///     Indicates a model (*.rvt).
            /// </summary>
            Rvt = 728,

            /// <summary>
            ///     Indicates Dynamo project (*.dyn).
            /// </summary>
            Dynamo = 724,

            /// <summary>
            ///     Indicates is an html or other link.
            /// </summary>
            Video = 727,

            /// <summary>
            ///     Indicates is an html or other link.
            /// </summary>
            WhitePaper = 725,

            /// <summary>
            ///     Indicates is an html or other link.
            /// </summary>
            Blog = 726,
        }

        /// <summary>
        ///     Collection of industries the content piece is intended to work in.
        /// </summary>
        public enum Industries
        {
            /// <summary>
            ///     Specifies the content piece is intended for use in the architecture industry.
            /// </summary>
            Architecture,

            /// <summary>
            ///     Specifies the content piece is intended for use in the quamera or bim management industry.
            /// </summary>
            CadBimManagement,

            /// <summary>
            ///     Specifies the content piece is intended for use in the civil engineering industry.
            /// </summary>
            Civil,

            /// <summary>
            ///     Specifies the content piece is intended for use in the construction industry.
            /// </summary>
            Construction,

            /// <summary>
            ///     Specifies the content piece is intended for use in the facilities management industry.
            /// </summary>
            FacilitiesManagement,

            /// <summary>
            ///     Specifies the content piece is intended for use in the mep engineering industry.
            /// </summary>
            MEP,

            /// <summary>
            ///     Specifies the content piece is intended for use by an owner or third party manager.
            /// </summary>
            Owner,

            /// <summary>
            ///     Specifies the content piece is intended for use in the structural engineering industry.
            /// </summary>
            Structural,

            /// <summary>
            ///     Indicates no valid industry has been selected.
            /// </summary>
            Unset
        }

        /// <summary>
        ///     Alerts the calling method of the result of a toolbox command click event.
        /// </summary>
        public enum ToolboxCommandResult
        {
            /// <summary>
            ///     Indicates the command was not executed at the user's request.
            /// </summary>
            Canceled,

            /// <summary>
            ///     Indicates the command was not successful.
            /// </summary>
            Failed,

            /// <summary>
            ///     Indicates the command was successful.
            /// </summary>
            Succeeded
        }
    }
}
