/*
 * Builds the DataGridViewTextBoxColumn objects for a data grid: fixed columns for the serial and
 * duplicate number, and one column each for a filter, question or variable entry. Every column has
 * a fixed width (AutoSizeMode None), automatic sorting and a DataPropertyName equal to the name of
 * the data column it binds to. Question and variable columns take their value type, and sometimes
 * a display format, from the entry's AnswerType. If the answer type is not handled, an error box
 * is shown, but a column is still returned, with no value type set.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
   public static class GridViewLayout
   {
      /// <summary>
      /// Column for the record serial, typed Int64, read-only, with typed input capped at 18
      /// characters.
      /// </summary>
      public static DataGridViewTextBoxColumn GetColumnSerial()
      {
         return new DataGridViewTextBoxColumn
         {
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DataPropertyName = AllTexts.CON_Serial_Show,
            HeaderText = AllTexts.HDR_Data_Serial,
            Width = 60,
            MinimumWidth = 30,
            MaxInputLength = 18,
            ReadOnly = true,
            SortMode = DataGridViewColumnSortMode.Automatic,
            FillWeight = 1,
            ValueType = typeof(System.Int64),
         };
      }

      /// <summary>
      /// Read-only Int32 column bound to the duplicate-number data column, narrower than the serial
      /// column.
      /// </summary>
      public static DataGridViewTextBoxColumn GetColumnWhich()
      {
         return new DataGridViewTextBoxColumn
         {
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DataPropertyName = AllTexts.CON_DataView_DuplicateNumber,
            HeaderText = AllTexts.HDR_Data_DuplicateNumber,
            Width = 40,
            MinimumWidth = 20,
            MaxInputLength = 10,
            ReadOnly = true,
            SortMode = DataGridViewColumnSortMode.Automatic,
            FillWeight = 1,
            ValueType = typeof(System.Int32),
         };
      }

      /// <summary>
      /// One read-only column per filter, holding Boolean values; the entry name is used both as
      /// the binding name and as the header, and NameAndText is used as the tooltip.
      /// </summary>
      public static DataGridViewTextBoxColumn GetColumnFilter(FilterEntry fe)
      {
         return new DataGridViewTextBoxColumn
         {
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DataPropertyName = fe.Name,
            HeaderText = fe.Name,
            Width = 40,
            MinimumWidth = 20,
            Resizable = DataGridViewTriState.True,
            ReadOnly = true,
            SortMode = DataGridViewColumnSortMode.Automatic,
            ToolTipText = fe.NameAndText,
            FillWeight = 1,
            ValueType = typeof(System.Boolean),
         };
      }

      /// <summary>
      /// Unlike filter and variable columns, question columns are left editable unless their answer
      /// type is a date or a time.
      /// </summary>
      public static DataGridViewTextBoxColumn GetColumnQuestion(QuestionEntry qe)
      {
         DataGridViewTextBoxColumn r = new DataGridViewTextBoxColumn()
         {
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DataPropertyName = qe.Name,
            HeaderText = qe.Name,
            Width = 50,
            MinimumWidth = 20,
            Resizable = DataGridViewTriState.True,
            SortMode = DataGridViewColumnSortMode.Automatic,
            ToolTipText = qe.NameAndText,
            FillWeight = 1,
         };

         // The value type is set on both the column and its CellTemplate, so cells created from
         // the template carry the same type as the column.
         switch (qe.AnswerType)
         {
            case AnswerType.single_MCIF:
               {
                  r.ValueType = typeof(System.Int32);
                  r.CellTemplate.ValueType = typeof(System.Int32);
                  r.MaxInputLength = 10;
                  break;
               }
            case AnswerType.single_CI:
               {
                  r.ValueType = typeof(System.String);
                  r.CellTemplate.ValueType = typeof(System.String);
                  break;
               }
            case AnswerType.Serial:
               {
                  r.ValueType = typeof(System.Int64);
                  r.CellTemplate.ValueType = typeof(System.Int64);
                  r.MaxInputLength = 18;
                  break;
               }
            // Date and time answers are displayed with standard .NET format strings and locked
            // against editing in the grid.
            case AnswerType.QShortDate:
               {
                  r.ValueType = typeof(System.DateTime);
                  // "d" is the culture's short date pattern.
                  r.DefaultCellStyle.Format = "d";
                  r.ReadOnly = true;
                  r.CellTemplate.ValueType = typeof(System.DateTime);
                  break;
               }
            case AnswerType.QShortTime:
               {
                  r.ValueType = typeof(System.DateTime);
                  // "T" is the culture's long time pattern, which shows seconds.
                  r.DefaultCellStyle.Format = "T";
                  r.ReadOnly = true;
                  r.CellTemplate.ValueType = typeof(System.DateTime);
                  break;
               }
            case AnswerType.Numeric:
               {
                  r.ValueType = typeof(double);
                  // With DecimalPlaces 2 the format becomes "n2", so 1234.5 is shown as 1,234.50
                  // where the culture groups thousands with commas; zero or negative values leave
                  // the default format.
                  if (qe.DecimalPlaces > 0)
                     r.DefaultCellStyle.Format = "n" + qe.DecimalPlaces.ToString();

                  r.CellTemplate.ValueType = typeof(double);
                  break;
               }
            case AnswerType.CS_open:
               {
                  r.ValueType = typeof(System.String);
                  r.CellTemplate.ValueType = typeof(System.String);
                  break;
               }
            case AnswerType.CS_multi:
               {
                  r.ValueType = typeof(System.String);
                  r.CellTemplate.ValueType = typeof(System.String);
                  break;
               }
            // Answer types not listed here get a message box, and the column is still returned
            // with no ValueType set.
            default:
               {
                  MessageBox.Show(AllTexts.ERR_Entry_Type, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  break;
               }
         }
         return r;
      }

      /// <summary>
      /// Variable columns are always read-only, and they handle fewer answer types than question
      /// columns: date, time and open-text types fall through to the error message.
      /// </summary>
      public static DataGridViewTextBoxColumn GetColumnVariable(VariableEntry ve)
      {
         DataGridViewTextBoxColumn r = new DataGridViewTextBoxColumn()
         {
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DataPropertyName = ve.Name,
            HeaderText = ve.Name,
            Width = 40,
            MinimumWidth = 20,
            Resizable = DataGridViewTriState.True,
            SortMode = DataGridViewColumnSortMode.Automatic,
            ReadOnly = true,
            ToolTipText = ve.NameAndText,
            FillWeight = 1,
         };

         switch (ve.AnswerType)
         {
            case AnswerType.single_MCIF:
               {
                  r.ValueType = typeof(System.Int32);
                  r.CellTemplate.ValueType = typeof(System.Int32);
                  break;
               }
            case AnswerType.single_CI:
               {
                  r.ValueType = typeof(System.String);
                  r.CellTemplate.ValueType = typeof(System.String);
                  break;
               }
            case AnswerType.Serial:
               {
                  r.ValueType = typeof(System.Int64);
                  r.CellTemplate.ValueType = typeof(System.Int64);
                  break;
               }
            case AnswerType.Numeric:
               {
                  r.ValueType = typeof(double);
                  // Same formatting rule as for questions: "n" followed by the number of decimal
                  // places, only when it is above zero.
                  if (ve.DecimalPlaces > 0)
                     r.DefaultCellStyle.Format = "n" + ve.DecimalPlaces.ToString();

                  r.CellTemplate.ValueType = typeof(double);
                  break;
               }
            default:
               {
                  MessageBox.Show(AllTexts.ERR_Entry_Type, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  break;
               }
         }
         return r;
      }
   }
}
