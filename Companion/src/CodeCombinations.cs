using System;
using System.Data;
using System.Text;

namespace VeldaTro.Britenix.Program
{
	using VeldaTro.Britenix.Portable.Library;
	public class CodeCombinations
	{
		/// <summary>
		/// show the combinations of codes across the whole px block
		/// </summary>
		/// <param name="Drb">main data holder</param>
		/// <param name="Qve">question</param>
		/// <param name="Column">column of data block to analyse</param>
		/// <param name="Dt">datatable to hold results</param>
		public static void Calculate(DataRecordBlock Drb, QueVarEntry Qve, int Column, System.Data.DataTable Dt)
		{
			DataColumn dt = null;
			int intCol = Drb.ColumnsInData[Column];
			dt = new DataColumn("Sequence", typeof(long));
			Dt.Columns.Add(dt);
			dt = new DataColumn("Count", typeof(long));
			Dt.Columns.Add(dt);
			dt = new DataColumn("Records", typeof(long));
			Dt.Columns.Add(dt);
			dt = new DataColumn("Combinations", typeof(string));
			Dt.Columns.Add(dt);

			int[] intUsed = new int[Qve.ResponseList.Count];
			for (int intResp = 0; intResp < Qve.ResponseList.Count; intResp++)
			{
				Response Resp = Qve.ResponseList[intResp];
				string strIn = Resp.Text;
				// Blank, single-only and supplemental-rejecting responses get no column, leaving
				// intUsed at zero.
				if (string.IsNullOrWhiteSpace(strIn) || Resp.SingleOnly || Resp.RejectSupplemental)
					continue;
				if (strIn.Length > 50)
					strIn = strIn.Substring(0, 50);
				// Duplicate headings get "(2)" to "(999)"; when all are taken the response gets no
				// column.
				if (Dt.Columns.Contains(strIn))
				{
					bool boolHasIt = false;
					for (int i = 2; i < 1000; i++)
					{
						string strCheck = strIn + "(" + i.ToString() + ")";
						if (!Dt.Columns.Contains(strCheck))
						{
							strIn = strCheck;
							boolHasIt = true;
							break;
						}
					}
					if (!boolHasIt)
						continue;
				}
				dt = new DataColumn(strIn, typeof(int));		// need one for all in list or will be excluded from a specific combination
				// Index taken before Add, so it is the new column's position; it is always above
				// zero as four columns come first.
				intUsed[intResp] = Dt.Columns.Count;
				Dt.Columns.Add(dt);
			}

			HashtableStringCount hstm = new HashtableStringCount();
			foreach (object objRow in Drb.DataTable.Rows)
			{
				string strOne = GetCell.GetStringFromDR(((System.Data.DataRow)objRow)[intCol]);
				if (string.IsNullOrWhiteSpace(strOne))
					strOne = " ";					// want this one too
				ListStringCount lscOne = new ListStringCount(strOne, 1);
				hstm.IncludeOrAdd(lscOne);
			}

			ListStringCountCollection lsClean = new ListStringCountCollection(hstm, true);
			// sort out identifiers
			foreach (ListStringCount lscThis in lsClean)		// each combo
			{
				StringBuilder sb = new StringBuilder();
				foreach (int i in DataConvert.GetMultiIntFromDataQuick(lscThis.Identifier))		// could use split but want padding for sorting
				{
					if (sb.Length > 0)
						sb.Append(" ");							// will sort letters before numbers...
					// Zero padded to five digits so the text sort orders codes numerically, e.g. 2
					// before 10.
					sb.Append(i.ToString("00000"));
				}
				lscThis.Identifier = sb.ToString();
			}
			lsClean.Sort();				// now sort neatly

			int intRow = 0;
			// now add to datatable
			foreach (ListStringCount lscThis in lsClean)		// each combo
			{
				int[] intValues = DataConvert.GetMultiIntFromDataQuick(lscThis.Identifier);
				System.Data.DataRow drNew = Dt.NewRow();
				drNew[0] = ++intRow;
				drNew[1] = intValues.Length;
				drNew[2] = lscThis.Count;
				drNew[3] = DataConvert.PutMultiToData(intValues);
				// now set up usage columns
				foreach (int i in intValues)
				{
					// Code i uses the column of its place in the response list.
					int r = Qve.ResponseList.FindIndexOfNumber(i);
					if (r >= 0 && intUsed[r] > 0)
					{
						drNew[intUsed[r]] = i;
					}
				}
				Dt.Rows.Add(drNew);
			}
		}
	}
}
