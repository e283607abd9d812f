/*
 * Supplies procedure names for inserting and updating POS label settings, plus SQL that reads
 * those settings from TA_POS_CONFIG_LABELS per company.
 */
namespace GarnoVio.SimplitPOS.Query
{
    public static class ConfigLabelQuery
    {
        #region insert
        /// <summary>
        /// A bare procedure name with no placeholders, like TranPutConfigLabel below.
        /// </summary>
        public static string TranPostConfigLabel => @"TranPostConfigLabel";
        #endregion

        #region update
        public static string TranPutConfigLabel => @"TranPutConfigLabel";
        #endregion

        #region get
        /// <summary>
        /// {0} is the company id. Returns every label of that company, including old_internal_name
        /// and external_name.
        /// </summary>
        public static string GetConfigLabel => @"SELECT internal_name,old_internal_name,external_name,label_id,type_label,caption,export_file_name,font_name,font_size,bold,italic,color_rgb,X1,Y1,X2,Y2
                                                    ,justify,justify_italic,alignment,alignment_italic,mask
                                                    FROM TA_POS_CONFIG_LABELS
                                                    where company_id={0}";

        /// <summary>
        /// Returns labels of company {0} whose caption equals {1}. It adds seed and leaves out
        /// old_internal_name and external_name. Nothing here keeps captions unique, so several rows
        /// may come back.
        /// </summary>
        public static string GetConfigLabelDetail => @"SELECT internal_name, label_id, type_label, caption, export_file_name, font_name, font_size, bold, italic, color_rgb, x1, x2, y1, y2
                                                        ,justify, justify_italic,alignment, alignment_italic, mask, seed FROM TA_POS_CONFIG_LABELS
                                                        WHERE company_id ={0}
                                                        AND caption = '{1}'";
        #endregion
    }
}
