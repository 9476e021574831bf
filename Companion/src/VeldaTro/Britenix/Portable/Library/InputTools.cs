using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace VeldaTro.Britenix.Portable.Library
{
	/// <summary>
	/// For input - nothing to do with project types
	/// </summary>
	public class InputTools
	{
		/// <summary>
		/// find out if user wants to abort
		/// false if abort
		/// </summary>
		/// <param name="Pdp"></param>
		/// <param name="usesCAPI"></param>
		/// <param name="usesVerify"></param>
		/// <returns></returns>
		public static bool CheckSessionQuestions(ProjectDetailsPortable Pdp, bool usesCAPI, bool usesVerify)
		{
			EntryPositionsZZZ ep = new EntryPositionsZZZ(Pdp);
			StringBuilder sb = new StringBuilder();
			// A Base1 position of zero means the field is not in the project.
			if (ep.Base1ZZZSEQ == 0)
			{
				sb.Append("ZZZSEQ, ");
			}
			// ZZZRAN is required only for CAPI, and ZZZUNV and ZZZVFC only for verification.
			if (usesCAPI && ep.Base1ZZZRAN == 0)
			{
				sb.Append("ZZZRAN, ");
			}
			if (ep.Base1ZZZUNS == 0)
			{
				sb.Append("ZZZUNS, ");
			}
			if (ep.Base1ZZZDTS == 0)
			{
				sb.Append("ZZZDTS, ");
			}
			if (ep.Base1ZZZTMS == 0)
			{
				sb.Append("ZZZTMS, ");
			}
			if (ep.Base1ZZZCNS == 0)
			{
				sb.Append("ZZZCNS, ");
			}
			if (usesVerify)
			{
				if (ep.Base1ZZZUNV == 0)
				{
					sb.Append("ZZZUNV, ");
				}
				if (ep.Base1ZZZVFC == 0)
				{
					sb.Append("ZZZVFC, ");
				}
			}
			string str = sb.ToString();
			// Each name adds ", ", so anything longer than two characters means at least one field
			// is missing.
			if (str.Length > 2)
			{
				str = str.Substring(0, str.Length - 2);		// remove comma space
				if (MessageBox.Show(AllTexts.QUE_Few_ZZZ + str, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
				{
					return false;
				}
			}
			return true;			// carry on !
		}

		/// <summary>
		/// obtain the names r=named in the panel
		/// </summary>
		/// <param name="suid">user set up</param>
		/// <param name="userNames">output</param>
		/// <returns>success or fail</returns>
		public static bool GetUserZZZList(StartUpInputDetails suid, out List<string> userNames)
		{
			userNames = new List<string>();
			if (suid.EpZZZ.Base1ListZZZUNA == null || suid.EpZZZ.Base1ListZZZUNA.Count == 0)
			{
				return true;			// fine - nothing specified
			}

			try
			{
				foreach (int intUNA in suid.EpZZZ.Base1ListZZZUNA)
				{
					// The list is one based, hence minus one; a column of zero or less is not in
					// the data and is skipped.
					int intCol = ((DataRecordBlock)suid.Drb).ColumnsInData[intUNA - 1];	// zzzuna stored one based in list
					if (intCol > 0)
					{
						string str = GetCell.GetStringFromDR(suid.DataRowForRecord[intCol]);
						if (!string.IsNullOrWhiteSpace(str))
						{
							userNames.Add(str);
						}
					}
				}
				return true;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			return false;
		}

		/// <summary>
		/// Set range of available serials. based on serial width
		/// Inclusive only
		/// </summary>
		/// <param name="Pdp">project details</param>
		/// <param name="low">lowest ohne one</param>
		/// <param name="high">top one</param>
		/// <param name="lowExtra">second lowest one, more secure</param>
		/// <param name="highExtra">second highest one, more secure</param>
		public static void GetSerialRanges(ProjectDetailsPortable Pdp, out long low, out long high, out long lowExtra, out long highExtra)
		{
			low = 0;
			high = 0;
			lowExtra = 0;
			highExtra = 0;
			try
			{
				List<long> lngListReserved = null;
				if (Pdp.ReservedSerials != null && Pdp.ReservedSerials.Count > 0)
				{
					lngListReserved = new List<long>(Pdp.ReservedSerials);
				}
				else
				{
					SetSerialLimits(Pdp.WidthSerial, out lngListReserved);		// not from file but calculated
					if (lngListReserved == null)
					{
						return;
					}
				}
				// Entries 0, 1, 4 and 5 are used; 2 and 3 are skipped, so any reserved list needs
				// at least six entries.
				low = lngListReserved[0];
				high = lngListReserved[1];
				lowExtra = lngListReserved[4];
				highExtra = lngListReserved[5];
				return;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// really silly, relies on a particular, wrong, five-column method
		/// default for width 7 which is pdp defaultCAPI
		/// </summary>
		public static void SetReservedSerials(int WidthSerial, out List<long> ReservedSerials)
		{
			ReservedSerials = null;
			// Below width five no list is made and the caller gets null.
			if (WidthSerial < 5)
				return;			// not set and don't want to use a set method that won't work reliably

			long lngMaxBack = General.GetMaxLong(WidthSerial - 1);
			long lngMaxFwd = General.GetMaxLong(WidthSerial);
			long lngMaxDeduct = lngMaxFwd - lngMaxBack - 1;
			ReservedSerials = new List<long>()
			{
				1,
				lngMaxBack,
				lngMaxBack + 1,
				lngMaxDeduct,
				lngMaxDeduct + 1,
				lngMaxFwd
			};
		}

		/// <summary>
		/// use silly method of setting limits
		/// </summary>
		/// <param name="WidthSerial"></param>
		public static void SetSerialLimits(int WidthSerial, out List<long> ReservedSerialLimits)
		{
			// Same six-entry layout, but every pair is 1 to the largest value; width below one
			// gives null.
			ReservedSerialLimits = null;
			if (WidthSerial < 1)
			{
				return;
			}

			long lngMaxUsed = General.GetMaxLong(WidthSerial);
			ReservedSerialLimits = new List<long>()
			{
				1,
				lngMaxUsed,
				1,
				lngMaxUsed,
				1,
				lngMaxUsed
			};
		}
	}
}
