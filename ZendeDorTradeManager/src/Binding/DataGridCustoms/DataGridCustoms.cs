using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZendeDor.TradeManager.Binding.DataGridCustoms
{
    #region types
    internal delegate Color TColorForItem(object item);
    internal delegate double? TValueExtractor(object item);
    #endregion

    /// <summary>"My" color cell: this cell changes GetFormattedValue() member to extract
    /// colors if delegates are assigned.
    /// </summary>
    internal class MyColoredDataGridViewTextBoxCell : DataGridViewTextBoxCell
    {
        public TColorForItem BGExtractor { get; set; }

        public TColorForItem FGExtractor { get; set; }

        #region construction && etc.
        /// <summary>Cloning to create a template cell, with type, properties, etc. 
        /// </summary>
        public override object Clone()
        {
            // The extractors are copied so that cells cloned from the column template keep the
            // same colouring.
            var res = ((MyColoredDataGridViewTextBoxCell) base.Clone());
            res.BGExtractor = BGExtractor;
            res.FGExtractor = FGExtractor;
            return res;
        }


        /// <summary>Retrieves the formatted value, applying the extracted colors to the cell style</summary>
        protected override object GetFormattedValue(
            object value,
            int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            // The cell is looked up by row so that the colours come from the bound object of the
            // row being painted.
            var cell = DataGridView[OwningColumn.Index, rowIndex];
            try
            {
                if (BGExtractor != null)
                {
                    var bg = BGExtractor(cell.OwningRow.DataBoundItem);
                    // Color.Empty means no colour, so the column's own style stays in place.
                    if (bg != Color.Empty) cellStyle.BackColor = bg;
                }
                if (FGExtractor != null)
                {
                    var fg = FGExtractor(cell.OwningRow.DataBoundItem);
                    if (fg != Color.Empty) cellStyle.ForeColor = fg;
                }
            }
            catch (SystemException)
            {
                //Don't play with bad objects!
            }
            // The formatted value is produced by the base cell in all cases, with or without a
            // colour.
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter,
                                          formattedValueTypeConverter,
                                          context);
        }
        #endregion
    }
}
