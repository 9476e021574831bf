/*
 * Builds a project's table of format entries, then reads it and overrides it through lists of
 * single format settings. MakeFormatInfoArray fills Pdp.FiArray with one typed entry per FormatID,
 * placed at the index (int)FormatID, and then sets a few extra flags. MakeFormatDictionary must
 * run after it, because it turns that array into a name-to-index map. Setting lists are applied
 * through InfoArrayUpdateFromSetting, either to a new copy of the array or to the array in place.
 * The getters search a setting list first and fall back to the array, and the add and remove
 * helpers edit such a list directly; throughout, a format's array position and a setting's
 * WhichFormat are the same integer index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;



namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Has only static members and no fields. All state it touches lives in the
    /// ProjectDetailsPortable instance, or in the arrays and setting lists the caller passes in.
    /// </summary>
    public class HandleFormats
    {
        /// <summary>
        /// Set up list of formats with default values and attributes
        /// Either asked for, or not allowed as global, or allowed on overlay, or usable
        /// </summary>
        public static void MakeFormatInfoArray(ProjectDetailsPortable Pdp)
        {


            // A slot whose FormatID has no line below stays null. Every reader in this class tests
            // with as, is or a null check, so a null slot reads as false or 0, or counts as a
            // failed update. A FormatID whose int value is MaxFormats or more would throw
            // IndexOutOfRangeException at its assignment.
            Pdp.FiArray = new FormatInfo[EntryConstants.MaxFormats];

            // Each entry goes at the index of its FormatID cast to int, so a getter reading with
            // (int)fid finds the entry written here. The name passed first is the member's name
            // text, which MakeFormatDictionary later uses as the key. After the usage value,
            // boolean entries take one bool, numeric entries three longs and character entries one
            // char.
            Pdp.FiArray[(int)FormatID.ABF] = new FormatInfoBoolean(FormatID.ABF.ToString(), AllTexts.INF_Format_ABF, FormatUsable.CLExecute, true);
            Pdp.FiArray[(int)FormatID.ADF] = new FormatInfoBoolean(FormatID.ADF.ToString(), AllTexts.INF_Format_ADF, FormatUsable.CLExecute, false);
            Pdp.FiArray[(int)FormatID.AID] = new FormatInfoBoolean(FormatID.AID.ToString(), AllTexts.INF_Format_AID, FormatUsable.TXPrintOnly, true);
            // The three numbers of this numeric entry include a negative one, so nothing in the
            // table limits these numbers to zero or more. InfoArrayUpdateFromSetting passes a
            // setting's number straight to NewValue and checks it against nothing itself.
            Pdp.FiArray[(int)FormatID.ANC] = new FormatInfoNumeric(FormatID.ANC.ToString(), AllTexts.INF_Format_ANC, FormatUsable.ExecuteOnly, 0, -1000, 1);
            Pdp.FiArray[(int)FormatID.ANF] = new FormatInfoBoolean(FormatID.ANF.ToString(), AllTexts.INF_Format_ANF, FormatUsable.CLExecute, true);
            Pdp.FiArray[(int)FormatID.ANR] = new FormatInfoNumeric(FormatID.ANR.ToString(), AllTexts.INF_Format_ANR, FormatUsable.ExecuteOnly, 0, -1000, 1);
            Pdp.FiArray[(int)FormatID.ANV] = new FormatInfoBoolean(FormatID.ANV.ToString(), AllTexts.INF_Format_ANV, FormatUsable.ExecuteOnly, false);
            Pdp.FiArray[(int)FormatID.ATF] = new FormatInfoBoolean(FormatID.ATF.ToString(), AllTexts.INF_Format_ATF, FormatUsable.CLExecute, false);
            Pdp.FiArray[(int)FormatID.ATN] = new FormatInfoBoolean(FormatID.ATN.ToString(), AllTexts.INF_Format_ATN, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.AVG] = new FormatInfoBoolean(FormatID.AVG.ToString(), AllTexts.INF_Format_AVG, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.BAL] = new FormatInfoBoolean(FormatID.BAL.ToString(), AllTexts.INF_Format_BAL, FormatUsable.TXPrintOnly, false);
            // nameof gives the same name text as ToString for these members, fixed at compile
            // time. The table mixes the two forms, and both give the same dictionary key.
            Pdp.FiArray[(int)FormatID.BCS] = new FormatInfoBoolean(nameof(FormatID.BCS), AllTexts.INF_Format_BCS, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.BRS] = new FormatInfoBoolean(FormatID.BRS.ToString(), AllTexts.INF_Format_BRS, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.BST] = new FormatInfoBoolean(FormatID.BST.ToString(), AllTexts.INF_Format_BST, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.BTR] = new FormatInfoBoolean(FormatID.BTR.ToString(), AllTexts.INF_Format_BTR, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.BTS] = new FormatInfoBoolean(nameof(FormatID.BTS), AllTexts.INF_Format_BTS, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.BTV] = new FormatInfoBoolean(FormatID.BTV.ToString(), AllTexts.INF_Format_BTV, FormatUsable.CLCompile, false);
            Pdp.FiArray[(int)FormatID.CAP] = new FormatInfoBoolean(FormatID.CAP.ToString(), AllTexts.INF_Format_CAP, FormatUsable.CLCompile, false);
            // Character entries take a single char. The values include a space (CDS, OFO, OFU) and
            // a backslash written as the escape '\\', so a stored space is a real value here, not
            // an absence.
            Pdp.FiArray[(int)FormatID.CAZ] = new FormatInfoCharacter(FormatID.CAZ.ToString(), AllTexts.INF_Format_CAZ, FormatUsable.TXPrintOnly, '-');
            Pdp.FiArray[(int)FormatID.CDH] = new FormatInfoCharacter(FormatID.CDH.ToString(), AllTexts.INF_Format_CDH, FormatUsable.CLCompile, '\\');
            Pdp.FiArray[(int)FormatID.CDI] = new FormatInfoCharacter(FormatID.CDI.ToString(), AllTexts.INF_Format_CDI, FormatUsable.CLCompile, ';');
            Pdp.FiArray[(int)FormatID.CDL] = new FormatInfoCharacter(FormatID.CDL.ToString(), AllTexts.INF_Format_CDL, FormatUsable.CLCompile, '*');
            Pdp.FiArray[(int)FormatID.CDO] = new FormatInfoCharacter(FormatID.CDO.ToString(), AllTexts.INF_Format_CDO, FormatUsable.CLCompile, '^');
            Pdp.FiArray[(int)FormatID.CDS] = new FormatInfoCharacter(FormatID.CDS.ToString(), AllTexts.INF_Format_CDS, FormatUsable.CLCompile, ' ');
            Pdp.FiArray[(int)FormatID.CHG] = new FormatInfoNumeric(FormatID.CHG.ToString(), AllTexts.INF_Format_CHG, FormatUsable.TXPrintOnly, 3, 0, 100);
            Pdp.FiArray[(int)FormatID.CHI] = new FormatInfoNumeric(FormatID.CHI.ToString(), AllTexts.INF_Format_CHI, FormatUsable.TXPrintOnly, 0, 0, 2);
            Pdp.FiArray[(int)FormatID.CIT] = new FormatInfoBoolean(FormatID.CIT.ToString(), AllTexts.INF_Format_CIT, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.CKT] = new FormatInfoBoolean(FormatID.CKT.ToString(), AllTexts.INF_Format_CKT, FormatUsable.CLExecute, false);
            Pdp.FiArray[(int)FormatID.CLG] = new FormatInfoNumeric(FormatID.CLG.ToString(), AllTexts.INF_Format_CLG, FormatUsable.TXPrintOnly, 1, 0, 100);
            Pdp.FiArray[(int)FormatID.CLW] = new FormatInfoNumeric(nameof(FormatID.CLW), AllTexts.INF_Format_CLW, FormatUsable.PrintOnly, 9, 1, 100);
            Pdp.FiArray[(int)FormatID.CMS] = new FormatInfoCharacter(FormatID.CMS.ToString(), AllTexts.INF_Format_CMS, FormatUsable.PrintOnly, '~');
            Pdp.FiArray[(int)FormatID.CNF] = new FormatInfoBoolean(FormatID.CNF.ToString(), AllTexts.INF_Format_CNF, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.CNT] = new FormatInfoBoolean(FormatID.CNT.ToString(), AllTexts.INF_Format_CNT, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.CNZ] = new FormatInfoCharacter(FormatID.CNZ.ToString(), AllTexts.INF_Format_CNZ, FormatUsable.TXPrintOnly, '*');
            Pdp.FiArray[(int)FormatID.CON] = new FormatInfoBoolean(FormatID.CON.ToString(), AllTexts.INF_Format_CON, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.CPC] = new FormatInfoCharacter(FormatID.CPC.ToString(), AllTexts.INF_Format_CPC, FormatUsable.CLCompile, '!');
            Pdp.FiArray[(int)FormatID.CRH] = new FormatInfoBoolean(FormatID.CRH.ToString(), AllTexts.INF_Format_CRH, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.CRV] = new FormatInfoBoolean(FormatID.CRV.ToString(), AllTexts.INF_Format_CRV, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.CTU] = new FormatInfoCharacter(FormatID.CTU.ToString(), AllTexts.INF_Format_CTU, FormatUsable.TXPrintOnly, '-');
            // Entries built with FormatUsable.Obsolete are still placed in the array. They still
            // get a dictionary key and can still be read or overridden by a setting, just like any
            // other entry.
            Pdp.FiArray[(int)FormatID.CUM] = new FormatInfoNumeric(FormatID.CUM.ToString(), AllTexts.INF_Format_CUM, FormatUsable.Obsolete, 0, 0, 0);
            Pdp.FiArray[(int)FormatID.CUV] = new FormatInfoCharacter(FormatID.CUV.ToString(), AllTexts.INF_Format_CUV, FormatUsable.TXPrintOnly, '-');
            Pdp.FiArray[(int)FormatID.CZP] = new FormatInfoCharacter(FormatID.CZP.ToString(), AllTexts.INF_Format_CZP, FormatUsable.TXPrintOnly, '-');
            Pdp.FiArray[(int)FormatID.DAT] = new FormatInfoBoolean(FormatID.DAT.ToString(), AllTexts.INF_Format_DAT, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.DBL] = new FormatInfoBoolean(FormatID.DBL.ToString(), AllTexts.INF_Format_DBL, FormatUsable.CLExecute, true);
            Pdp.FiArray[(int)FormatID.DIS] = new FormatInfoBoolean(FormatID.DIS.ToString(), AllTexts.INF_Format_DIS, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.DPA] = new FormatInfoNumeric(nameof(FormatID.DPA), AllTexts.INF_Format_DPA, FormatUsable.PrintOnly, 1, 0, 15);
            Pdp.FiArray[(int)FormatID.DPL] = new FormatInfoBoolean(FormatID.DPL.ToString(), AllTexts.INF_Format_DPL, FormatUsable.TXPrintOnly, true);
            Pdp.FiArray[(int)FormatID.DPR] = new FormatInfoNumeric(nameof(FormatID.DPR), AllTexts.INF_Format_DPR, FormatUsable.PrintOnly, 0, 0, 15);
            Pdp.FiArray[(int)FormatID.DPS] = new FormatInfoNumeric(nameof(FormatID.DPS), AllTexts.INF_Format_DPS, FormatUsable.PrintOnly, 2, 0, 15);
            Pdp.FiArray[(int)FormatID.DPT] = new FormatInfoNumeric(nameof(FormatID.DPT), AllTexts.INF_Format_DPT, FormatUsable.PrintOnly, 0, 0, 15);
            Pdp.FiArray[(int)FormatID.DPW] = new FormatInfoNumeric(FormatID.DPW.ToString(), AllTexts.INF_Format_DPW, FormatUsable.PrintOnly, 5, 0, 15);
            Pdp.FiArray[(int)FormatID.EMS] = new FormatInfoBoolean(FormatID.EMS.ToString(), AllTexts.INF_Format_EMS, FormatUsable.CLExecute, false);
            Pdp.FiArray[(int)FormatID.EMU] = new FormatInfoNumeric(FormatID.EMU.ToString(), AllTexts.INF_Format_EMU, FormatUsable.CLCompile, 10000, 0, 10000);
            Pdp.FiArray[(int)FormatID.ESR] = new FormatInfoBoolean(FormatID.ESR.ToString(), AllTexts.INF_Format_ESR, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.ESS] = new FormatInfoBoolean(nameof(FormatID.ESS), AllTexts.INF_Format_ESS, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.EVR] = new FormatInfoBoolean(FormatID.EVR.ToString(), AllTexts.INF_Format_EVR, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.FAZ] = new FormatInfoBoolean(FormatID.FAZ.ToString(), AllTexts.INF_Format_FAZ, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.FNZ] = new FormatInfoBoolean(FormatID.FNZ.ToString(), AllTexts.INF_Format_FNZ, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.FSL] = new FormatInfoBoolean(nameof(FormatID.FSL), AllTexts.INF_Format_FSL, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.FTC] = new FormatInfoBoolean(FormatID.FTC.ToString(), AllTexts.INF_Format_FTC, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.FTL] = new FormatInfoBoolean(FormatID.FTL.ToString(), AllTexts.INF_Format_FTL, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.FUV] = new FormatInfoBoolean(FormatID.FUV.ToString(), AllTexts.INF_Format_FUV, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.HAL] = new FormatInfoBoolean(FormatID.HAL.ToString(), AllTexts.INF_Format_HAL, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.HLS] = new FormatInfoNumeric(FormatID.HLS.ToString(), AllTexts.INF_Format_HLS, FormatUsable.TXPrintOnly, 1, 0, 10);
            Pdp.FiArray[(int)FormatID.HTN] = new FormatInfoBoolean(nameof(FormatID.HTN), AllTexts.INF_Format_HTN, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.IAJ] = new FormatInfoNumeric(FormatID.IAJ.ToString(), AllTexts.INF_Format_IAJ, FormatUsable.TXPrintOnly, 25, 0, 1000);
            Pdp.FiArray[(int)FormatID.IAT] = new FormatInfoNumeric(FormatID.IAT.ToString(), AllTexts.INF_Format_IAT, FormatUsable.TXPrintOnly, 28, 0, 1000);
            Pdp.FiArray[(int)FormatID.IBF] = new FormatInfoNumeric(FormatID.IBF.ToString(), AllTexts.INF_Format_IBF, FormatUsable.TXPrintOnly, 0, 0, 1000);
            Pdp.FiArray[(int)FormatID.IBH] = new FormatInfoNumeric(FormatID.IBH.ToString(), AllTexts.INF_Format_IBH, FormatUsable.TXPrintOnly, 0, 0, 1000);
            Pdp.FiArray[(int)FormatID.IBJ] = new FormatInfoNumeric(FormatID.IBJ.ToString(), AllTexts.INF_Format_IBJ, FormatUsable.TXPrintOnly, 25, 0, 1000);
            Pdp.FiArray[(int)FormatID.IBM] = new FormatInfoNumeric(FormatID.IBM.ToString(), AllTexts.INF_Format_IBM, FormatUsable.TXPrintOnly, 0, 0, 1000);
            Pdp.FiArray[(int)FormatID.IBR] = new FormatInfoNumeric(FormatID.IBR.ToString(), AllTexts.INF_Format_IBR, FormatUsable.TXPrintOnly, 0, 0, 100);
            Pdp.FiArray[(int)FormatID.IBT] = new FormatInfoNumeric(FormatID.IBT.ToString(), AllTexts.INF_Format_IBT, FormatUsable.TXPrintOnly, 28, 0, 1000);
            Pdp.FiArray[(int)FormatID.ICC] = new FormatInfoBoolean(FormatID.ICC.ToString(), AllTexts.INF_Format_ICC, FormatUsable.CLExecute, false);
            // ICT is the only entry built with FormatUsable.ExecuteAndPrint. The other usage
            // values in the table are CLExecute, CLCompile, CLPrint, ExecuteOnly, PrintOnly,
            // TXPrintOnly and Obsolete.
            Pdp.FiArray[(int)FormatID.ICT] = new FormatInfoNumeric(FormatID.ICT.ToString(), AllTexts.INF_Format_ICT, FormatUsable.ExecuteAndPrint, 0, 0, 3);
            Pdp.FiArray[(int)FormatID.IFB] = new FormatInfoNumeric(FormatID.IFB.ToString(), AllTexts.INF_Format_IFB, FormatUsable.CLExecute, 0, -10000, 10000);
            // This entry's first number is long.MinValue rather than a small literal.
            // GetFormatValueNumeric returns ValueLong unchanged, so whatever the entry stores
            // reaches callers without any clamping.
            Pdp.FiArray[(int)FormatID.IFF] = new FormatInfoNumeric(FormatID.IFF.ToString(), AllTexts.INF_Format_IFF, FormatUsable.CLExecute, long.MinValue, -10000, 10000);
            Pdp.FiArray[(int)FormatID.ILE] = new FormatInfoNumeric(FormatID.ILE.ToString(), AllTexts.INF_Format_ILE, FormatUsable.PrintOnly, 0, 0, 100);
            Pdp.FiArray[(int)FormatID.ILH] = new FormatInfoBoolean(FormatID.ILH.ToString(), AllTexts.INF_Format_ILH, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.ILL] = new FormatInfoBoolean(FormatID.ILL.ToString(), AllTexts.INF_Format_ILL, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.IMB] = new FormatInfoBoolean(FormatID.IMB.ToString(), AllTexts.INF_Format_IMB, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.IRO] = new FormatInfoNumeric(FormatID.IRO.ToString(), AllTexts.INF_Format_IRO, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiArray[(int)FormatID.ITB] = new FormatInfoBoolean(FormatID.ITB.ToString(), AllTexts.INF_Format_ITB, FormatUsable.ExecuteOnly, true);
            Pdp.FiArray[(int)FormatID.ITC] = new FormatInfoBoolean(FormatID.ITC.ToString(), AllTexts.INF_Format_ITC, FormatUsable.ExecuteOnly, true);
            Pdp.FiArray[(int)FormatID.ITR] = new FormatInfoBoolean(FormatID.ITR.ToString(), AllTexts.INF_Format_ITR, FormatUsable.ExecuteOnly, true);
            Pdp.FiArray[(int)FormatID.JUX] = new FormatInfoBoolean(FormatID.JUX.ToString(), AllTexts.INF_Format_JUX, FormatUsable.Obsolete, false);
            Pdp.FiArray[(int)FormatID.KST] = new FormatInfoBoolean(FormatID.KST.ToString(), AllTexts.INF_Format_KST, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.LAB] = new FormatInfoNumeric(FormatID.LAB.ToString(), AllTexts.INF_Format_LAB, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiArray[(int)FormatID.LAH] = new FormatInfoNumeric(FormatID.LAH.ToString(), AllTexts.INF_Format_LAH, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiArray[(int)FormatID.LBB] = new FormatInfoNumeric(FormatID.LBB.ToString(), AllTexts.INF_Format_LBB, FormatUsable.TXPrintOnly, 1, 0, 20);
            Pdp.FiArray[(int)FormatID.LBF] = new FormatInfoNumeric(FormatID.LBF.ToString(), AllTexts.INF_Format_LBF, FormatUsable.TXPrintOnly, 1, 0, 20);
            Pdp.FiArray[(int)FormatID.LBH] = new FormatInfoNumeric(FormatID.LBH.ToString(), AllTexts.INF_Format_LBH, FormatUsable.TXPrintOnly, 1, 0, 20);
            Pdp.FiArray[(int)FormatID.LBJ] = new FormatInfoNumeric(FormatID.LBJ.ToString(), AllTexts.INF_Format_LBJ, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiArray[(int)FormatID.LBR] = new FormatInfoNumeric(FormatID.LBR.ToString(), AllTexts.INF_Format_LBR, FormatUsable.TXPrintOnly, 1, 0, 20);
            Pdp.FiArray[(int)FormatID.LBS] = new FormatInfoNumeric(FormatID.LBS.ToString(), AllTexts.INF_Format_LBS, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiArray[(int)FormatID.LBT] = new FormatInfoNumeric(FormatID.LBT.ToString(), AllTexts.INF_Format_LBT, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiArray[(int)FormatID.LMA] = new FormatInfoNumeric(FormatID.LMA.ToString(), AllTexts.INF_Format_LMA, FormatUsable.TXPrintOnly, 0, 0, 10000);
            Pdp.FiArray[(int)FormatID.LMB] = new FormatInfoNumeric(FormatID.LMB.ToString(), AllTexts.INF_Format_LMB, FormatUsable.TXPrintOnly, 0, 0, 10000);
            Pdp.FiArray[(int)FormatID.LPP] = new FormatInfoNumeric(FormatID.LPP.ToString(), AllTexts.INF_Format_LPP, FormatUsable.TXPrintOnly, 57, -1, 10000);
            Pdp.FiArray[(int)FormatID.LST] = new FormatInfoBoolean(FormatID.LST.ToString(), AllTexts.INF_Format_LST, FormatUsable.CLCompile, true);
            Pdp.FiArray[(int)FormatID.MCB] = new FormatInfoNumeric(FormatID.MCB.ToString(), AllTexts.INF_Format_MCB, FormatUsable.TXPrintOnly, 0, 0, 10000);
            Pdp.FiArray[(int)FormatID.MCF] = new FormatInfoNumeric(FormatID.MCF.ToString(), AllTexts.INF_Format_MCF, FormatUsable.PrintOnly, 0, 0, 10000);
            Pdp.FiArray[(int)FormatID.MCM] = new FormatInfoNumeric(nameof(FormatID.MCM), AllTexts.INF_Format_MCM, FormatUsable.PrintOnly, 2, 1, 100);
            Pdp.FiArray[(int)FormatID.MCS] = new FormatInfoNumeric(FormatID.MCS.ToString(), AllTexts.INF_Format_MCS, FormatUsable.PrintOnly, 0, 0, 10000);
            Pdp.FiArray[(int)FormatID.MCT] = new FormatInfoNumeric(nameof(FormatID.MCT), AllTexts.INF_Format_MCT, FormatUsable.PrintOnly, 30, 1, 100);
            Pdp.FiArray[(int)FormatID.MDR] = new FormatInfoNumeric(FormatID.MDR.ToString(), AllTexts.INF_Format_MDR, FormatUsable.CLExecute, 0, 0, 100);
            Pdp.FiArray[(int)FormatID.MED] = new FormatInfoBoolean(FormatID.MED.ToString(), AllTexts.INF_Format_MED, FormatUsable.PrintOnly, false);
            // MMC and CUM are the only numeric entries whose three numbers are all zero. MMC is
            // also one of three CLPrint entries, the others being WSH and WST.
            Pdp.FiArray[(int)FormatID.MMC] = new FormatInfoNumeric(FormatID.MMC.ToString(), AllTexts.INF_Format_MMC, FormatUsable.CLPrint, 0, 0, 0);
            Pdp.FiArray[(int)FormatID.MOD] = new FormatInfoBoolean(FormatID.MOD.ToString(), AllTexts.INF_Format_MOD, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.MPS] = new FormatInfoNumeric(FormatID.MPS.ToString(), AllTexts.INF_Format_MPS, FormatUsable.PrintOnly, 0, 0, 1000);
            Pdp.FiArray[(int)FormatID.MRC] = new FormatInfoNumeric(FormatID.MRC.ToString(), AllTexts.INF_Format_MRC, FormatUsable.TXPrintOnly, 0, 0, 100);
            Pdp.FiArray[(int)FormatID.MSE] = new FormatInfoBoolean(FormatID.MSE.ToString(), AllTexts.INF_Format_MSE, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.MWW] = new FormatInfoBoolean(FormatID.MWW.ToString(), AllTexts.INF_Format_MWW, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.OBJ] = new FormatInfoBoolean(FormatID.OBJ.ToString(), AllTexts.INF_Format_OBJ, FormatUsable.CLCompile, false);
            Pdp.FiArray[(int)FormatID.OFD] = new FormatInfoNumeric(FormatID.OFD.ToString(), AllTexts.INF_Format_OFD, FormatUsable.CLExecute, 0, 0, 15);
            Pdp.FiArray[(int)FormatID.OFO] = new FormatInfoCharacter(FormatID.OFO.ToString(), AllTexts.INF_Format_OFO, FormatUsable.CLExecute, ' ');
            Pdp.FiArray[(int)FormatID.OFU] = new FormatInfoCharacter(FormatID.OFU.ToString(), AllTexts.INF_Format_OFU, FormatUsable.CLExecute, ' ');
            Pdp.FiArray[(int)FormatID.ONO] = new FormatInfoBoolean(FormatID.ONO.ToString(), AllTexts.INF_Format_ONO, FormatUsable.TXPrintOnly, true);
            Pdp.FiArray[(int)FormatID.PBL] = new FormatInfoBoolean(FormatID.PBL.ToString(), AllTexts.INF_Format_PBL, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.PBT] = new FormatInfoBoolean(nameof(FormatID.PBT), AllTexts.INF_Format_PBT, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.PCB] = new FormatInfoBoolean(FormatID.PCB.ToString(), AllTexts.INF_Format_PCB, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.PCS] = new FormatInfoBoolean(FormatID.PCS.ToString(), AllTexts.INF_Format_PCS, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.PCT] = new FormatInfoBoolean(FormatID.PCT.ToString(), AllTexts.INF_Format_PCT, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.PCZ] = new FormatInfoBoolean(FormatID.PCZ.ToString(), AllTexts.INF_Format_PCZ, FormatUsable.TXPrintOnly, true);
            Pdp.FiArray[(int)FormatID.PEC] = new FormatInfoBoolean(FormatID.PEC.ToString(), AllTexts.INF_Format_PEC, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.PGN] = new FormatInfoBoolean(FormatID.PGN.ToString(), AllTexts.INF_Format_PGN, FormatUsable.TXPrintOnly, true);
            Pdp.FiArray[(int)FormatID.PHG] = new FormatInfoNumeric(FormatID.PHG.ToString(), AllTexts.INF_Format_PHG, FormatUsable.TXPrintOnly, 1, 0, 3);
            Pdp.FiArray[(int)FormatID.PHT] = new FormatInfoBoolean(nameof(FormatID.PHT), AllTexts.INF_Format_PHT, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.PLM] = new FormatInfoBoolean(FormatID.PLM.ToString(), AllTexts.INF_Format_PLM, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.PNL] = new FormatInfoBoolean(FormatID.PNL.ToString(), AllTexts.INF_Format_PNL, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.PNN] = new FormatInfoBoolean(FormatID.PNN.ToString(), AllTexts.INF_Format_PNN, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.PNS] = new FormatInfoNumeric(FormatID.PNS.ToString(), AllTexts.INF_Format_PNS, FormatUsable.TXPrintOnly, 0, 0, 2);
            Pdp.FiArray[(int)FormatID.POP] = new FormatInfoBoolean(FormatID.POP.ToString(), AllTexts.INF_Format_POP, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.PRC] = new FormatInfoBoolean(FormatID.PRC.ToString(), AllTexts.INF_Format_PRC, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.PRO] = new FormatInfoBoolean(FormatID.PRO.ToString(), AllTexts.INF_Format_PRO, FormatUsable.TXPrintOnly, true);
            Pdp.FiArray[(int)FormatID.PSD] = new FormatInfoNumeric(FormatID.PSD.ToString(), AllTexts.INF_Format_PSD, FormatUsable.PrintOnly, 1, 0, 15);
            Pdp.FiArray[(int)FormatID.PSP] = new FormatInfoBoolean(FormatID.PSP.ToString(), AllTexts.INF_Format_PSP, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.PSV] = new FormatInfoBoolean(nameof(FormatID.PSV), AllTexts.INF_Format_PSV, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.PTB] = new FormatInfoBoolean(FormatID.PTB.ToString(), AllTexts.INF_Format_PTB, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.PTC] = new FormatInfoBoolean(nameof(FormatID.PTC), AllTexts.INF_Format_PTC, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.PTP] = new FormatInfoBoolean(FormatID.PTP.ToString(), AllTexts.INF_Format_PTP, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.PTR] = new FormatInfoBoolean(nameof(FormatID.PTR), AllTexts.INF_Format_PTR, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.PUC] = new FormatInfoBoolean(FormatID.PUC.ToString(), AllTexts.INF_Format_PUC, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.PVT] = new FormatInfoBoolean(nameof(FormatID.PVT), AllTexts.INF_Format_PVT, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.RBA] = new FormatInfoBoolean(FormatID.RBA.ToString(), AllTexts.INF_Format_RBA, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.RBL] = new FormatInfoBoolean(FormatID.RBL.ToString(), AllTexts.INF_Format_RBL, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.RHW] = new FormatInfoNumeric(FormatID.RHW.ToString(), AllTexts.INF_Format_RHW, FormatUsable.TXPrintOnly, 45, 5, 1000);
            Pdp.FiArray[(int)FormatID.RLW] = new FormatInfoNumeric(nameof(FormatID.RLW), AllTexts.INF_Format_RLW, FormatUsable.PrintOnly, 30, 5, 1000);
            Pdp.FiArray[(int)FormatID.RMN] = new FormatInfoNumeric(FormatID.RMN.ToString(), AllTexts.INF_Format_RMN, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiArray[(int)FormatID.RMX] = new FormatInfoNumeric(FormatID.RMX.ToString(), AllTexts.INF_Format_RMX, FormatUsable.TXPrintOnly, 20, 1, 20);
            Pdp.FiArray[(int)FormatID.RNA] = new FormatInfoBoolean(FormatID.RNA.ToString(), AllTexts.INF_Format_RNA, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.RNB] = new FormatInfoBoolean(FormatID.RNB.ToString(), AllTexts.INF_Format_RNB, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.RNC] = new FormatInfoNumeric(FormatID.RNC.ToString(), AllTexts.INF_Format_RNC, FormatUsable.PrintOnly, 0, 0, 1000);
            Pdp.FiArray[(int)FormatID.RNI] = new FormatInfoNumeric(FormatID.RNI.ToString(), AllTexts.INF_Format_RNI, FormatUsable.TXPrintOnly, 0, 0, 10);
            Pdp.FiArray[(int)FormatID.RNK] = new FormatInfoNumeric(FormatID.RNK.ToString(), AllTexts.INF_Format_RNK, FormatUsable.PrintOnly, 1, 0, 2);
            Pdp.FiArray[(int)FormatID.RNS] = new FormatInfoNumeric(FormatID.RNS.ToString(), AllTexts.INF_Format_RNS, FormatUsable.PrintOnly, 0, 0, 2);
            Pdp.FiArray[(int)FormatID.RTH] = new FormatInfoBoolean(FormatID.RTH.ToString(), AllTexts.INF_Format_RTH, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.RTI] = new FormatInfoBoolean(FormatID.RTI.ToString(), AllTexts.INF_Format_RTI, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.RTT] = new FormatInfoBoolean(FormatID.RTT.ToString(), AllTexts.INF_Format_RTT, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.RTV] = new FormatInfoBoolean(FormatID.RTV.ToString(), AllTexts.INF_Format_RTV, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.RWU] = new FormatInfoBoolean(FormatID.RWU.ToString(), AllTexts.INF_Format_RWU, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.SDV] = new FormatInfoBoolean(FormatID.SDV.ToString(), AllTexts.INF_Format_SDV, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.SER] = new FormatInfoBoolean(FormatID.SER.ToString(), AllTexts.INF_Format_SER, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.SFR] = new FormatInfoNumeric(FormatID.SFR.ToString(), AllTexts.INF_Format_SFR, FormatUsable.TXPrintOnly, 100, 1, 10000);
            Pdp.FiArray[(int)FormatID.SFX] = new FormatInfoNumeric(FormatID.SFX.ToString(), AllTexts.INF_Format_SFX, FormatUsable.TXPrintOnly, 1, 1, 10000);
            Pdp.FiArray[(int)FormatID.SHG] = new FormatInfoNumeric(nameof(FormatID.SHG), AllTexts.INF_Format_SHG, FormatUsable.PrintOnly, 11, 0, 13);
            Pdp.FiArray[(int)FormatID.SIG] = new FormatInfoNumeric(nameof(FormatID.SIG), AllTexts.INF_Format_SIG, FormatUsable.PrintOnly, 0, 0, 8);
            // SLA to SLD are numeric entries whose second and third numbers are 50 and 101.
            // GetSigValueAsDouble, which accepts any FormatID, returns 101 for every value from
            // 101 upward, so in that method 101 and any larger value read the same.
            Pdp.FiArray[(int)FormatID.SLA] = new FormatInfoNumeric(nameof(FormatID.SLA), AllTexts.INF_Format_SLA, FormatUsable.PrintOnly, 95, 50, 101);
            Pdp.FiArray[(int)FormatID.SLB] = new FormatInfoNumeric(nameof(FormatID.SLB), AllTexts.INF_Format_SLB, FormatUsable.PrintOnly, 99, 50, 101);
            Pdp.FiArray[(int)FormatID.SLC] = new FormatInfoNumeric(nameof(FormatID.SLC), AllTexts.INF_Format_SLC, FormatUsable.PrintOnly, 101, 50, 101);
            Pdp.FiArray[(int)FormatID.SLD] = new FormatInfoNumeric(FormatID.SLD.ToString(), AllTexts.INF_Format_SLD, FormatUsable.PrintOnly, 101, 50, 101);
            Pdp.FiArray[(int)FormatID.SMA] = new FormatInfoCharacter(nameof(FormatID.SMA), AllTexts.INF_Format_SMA, FormatUsable.PrintOnly, '+');
            Pdp.FiArray[(int)FormatID.SMB] = new FormatInfoCharacter(nameof(FormatID.SMB), AllTexts.INF_Format_SMB, FormatUsable.PrintOnly, '+');
            Pdp.FiArray[(int)FormatID.SMS] = new FormatInfoNumeric(FormatID.SMS.ToString(), AllTexts.INF_Format_SMS, FormatUsable.TXPrintOnly, 0, 0, 99);
            Pdp.FiArray[(int)FormatID.SPL] = new FormatInfoNumeric(FormatID.SPL.ToString(), AllTexts.INF_Format_SPL, FormatUsable.TXPrintOnly, 131, 50, 10000);
            Pdp.FiArray[(int)FormatID.SPN] = new FormatInfoNumeric(FormatID.SPN.ToString(), AllTexts.INF_Format_SPN, FormatUsable.TXPrintOnly, 0, 0, 10000);
            Pdp.FiArray[(int)FormatID.SSQ] = new FormatInfoBoolean(FormatID.SSQ.ToString(), AllTexts.INF_Format_SSQ, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.STN] = new FormatInfoNumeric(FormatID.STN.ToString(), AllTexts.INF_Format_STN, FormatUsable.TXPrintOnly, 0, 0, 10000);
            Pdp.FiArray[(int)FormatID.SUM] = new FormatInfoBoolean(FormatID.SUM.ToString(), AllTexts.INF_Format_SUM, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.TID] = new FormatInfoBoolean(FormatID.TID.ToString(), AllTexts.INF_Format_TID, FormatUsable.TXPrintOnly, true);
            Pdp.FiArray[(int)FormatID.TLT] = new FormatInfoBoolean(FormatID.TLT.ToString(), AllTexts.INF_Format_TLT, FormatUsable.ExecuteOnly, false);
            Pdp.FiArray[(int)FormatID.TOC] = new FormatInfoBoolean(FormatID.TOC.ToString(), AllTexts.INF_Format_TOC, FormatUsable.TXPrintOnly, true);
            Pdp.FiArray[(int)FormatID.TPC] = new FormatInfoBoolean(FormatID.TPC.ToString(), AllTexts.INF_Format_TPC, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.TRU] = new FormatInfoBoolean(FormatID.TRU.ToString(), AllTexts.INF_Format_TRU, FormatUsable.Obsolete, false);
            Pdp.FiArray[(int)FormatID.TTB] = new FormatInfoBoolean(FormatID.TTB.ToString(), AllTexts.INF_Format_TTB, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.TTF] = new FormatInfoBoolean(FormatID.TTF.ToString(), AllTexts.INF_Format_TTF, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.TTR] = new FormatInfoBoolean(FormatID.TTR.ToString(), AllTexts.INF_Format_TTR, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.TTT] = new FormatInfoNumeric(FormatID.TTT.ToString(), AllTexts.INF_Format_TTT, FormatUsable.TXPrintOnly, 0, 0, 2);
            Pdp.FiArray[(int)FormatID.TTV] = new FormatInfoNumeric(nameof(FormatID.TTV), AllTexts.INF_Format_TTV, FormatUsable.PrintOnly, 1, 0, 4);
            Pdp.FiArray[(int)FormatID.UAU] = new FormatInfoBoolean(FormatID.UAU.ToString(), AllTexts.INF_Format_UAU, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.UCB] = new FormatInfoBoolean(FormatID.UCB.ToString(), AllTexts.INF_Format_UCB, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.UCH] = new FormatInfoBoolean(FormatID.UCH.ToString(), AllTexts.INF_Format_UCH, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.UCL] = new FormatInfoBoolean(FormatID.UCL.ToString(), AllTexts.INF_Format_UCL, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.UCR] = new FormatInfoBoolean(FormatID.UCR.ToString(), AllTexts.INF_Format_UCR, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.UCS] = new FormatInfoBoolean(FormatID.UCS.ToString(), AllTexts.INF_Format_UCS, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.UNC] = new FormatInfoBoolean(nameof(FormatID.UNC), AllTexts.INF_Format_UNC, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.UNE] = new FormatInfoBoolean(FormatID.UNE.ToString(), AllTexts.INF_Format_UNE, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.UNO] = new FormatInfoBoolean(FormatID.UNO.ToString(), AllTexts.INF_Format_UNO, FormatUsable.TXPrintOnly, true);
            Pdp.FiArray[(int)FormatID.UNR] = new FormatInfoBoolean(FormatID.UNR.ToString(), AllTexts.INF_Format_UNR, FormatUsable.PrintOnly, true);
            Pdp.FiArray[(int)FormatID.UPC] = new FormatInfoBoolean(FormatID.UPC.ToString(), AllTexts.INF_Format_UPC, FormatUsable.PrintOnly, false);
            Pdp.FiArray[(int)FormatID.URH] = new FormatInfoBoolean(FormatID.URH.ToString(), AllTexts.INF_Format_URH, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.URS] = new FormatInfoBoolean(FormatID.URS.ToString(), AllTexts.INF_Format_URS, FormatUsable.TXPrintOnly, false);
            Pdp.FiArray[(int)FormatID.UZA] = new FormatInfoBoolean(FormatID.UZA.ToString(), AllTexts.INF_Format_UZA, FormatUsable.CLExecute, false);
            Pdp.FiArray[(int)FormatID.VNL] = new FormatInfoBoolean(FormatID.VNL.ToString(), AllTexts.INF_Format_VNL, FormatUsable.CLExecute, true);
            Pdp.FiArray[(int)FormatID.VWL] = new FormatInfoBoolean(FormatID.VWL.ToString(), AllTexts.INF_Format_VWL, FormatUsable.CLExecute, true);
            Pdp.FiArray[(int)FormatID.WBJ] = new FormatInfoBoolean(FormatID.WBJ.ToString(), AllTexts.INF_Format_WBJ, FormatUsable.CLCompile, true);
            Pdp.FiArray[(int)FormatID.WBP] = new FormatInfoBoolean(FormatID.WBP.ToString(), AllTexts.INF_Format_WBP, FormatUsable.Obsolete, false);
            Pdp.FiArray[(int)FormatID.WBZ] = new FormatInfoBoolean(FormatID.WBZ.ToString(), AllTexts.INF_Format_WBZ, FormatUsable.CLCompile, true);
            Pdp.FiArray[(int)FormatID.WET] = new FormatInfoBoolean(FormatID.WET.ToString(), AllTexts.INF_Format_WET, FormatUsable.CLCompile, true);
            Pdp.FiArray[(int)FormatID.WFS] = new FormatInfoBoolean(FormatID.WFS.ToString(), AllTexts.INF_Format_WFS, FormatUsable.CLCompile, true);
            Pdp.FiArray[(int)FormatID.WOF] = new FormatInfoBoolean(FormatID.WOF.ToString(), AllTexts.INF_Format_WOF, FormatUsable.CLCompile, false);
            Pdp.FiArray[(int)FormatID.WRT] = new FormatInfoBoolean(FormatID.WRT.ToString(), AllTexts.INF_Format_WRT, FormatUsable.CLCompile, false);
            Pdp.FiArray[(int)FormatID.WRV] = new FormatInfoBoolean(FormatID.WRV.ToString(), AllTexts.INF_Format_WRV, FormatUsable.CLCompile, false);
            Pdp.FiArray[(int)FormatID.WSH] = new FormatInfoBoolean(FormatID.WSH.ToString(), AllTexts.INF_Format_WSH, FormatUsable.CLPrint, false);
            Pdp.FiArray[(int)FormatID.WST] = new FormatInfoBoolean(FormatID.WST.ToString(), AllTexts.INF_Format_WST, FormatUsable.CLPrint, false);
            Pdp.FiArray[(int)FormatID.WVT] = new FormatInfoBoolean(FormatID.WVT.ToString(), AllTexts.INF_Format_WVT, FormatUsable.CLCompile, false);
            // A FormatID with no line in this table keeps a null slot. It then reads as false or
            // 0, every update to it fails, and it gets no key in DictFormats.
            Pdp.FiArray[(int)FormatID.ZBD] = new FormatInfoBoolean(FormatID.ZBD.ToString(), AllTexts.INF_Format_ZBD, FormatUsable.TXPrintOnly, false);

            // do not allow certain by making them not usable in Global Settings, if they are usable there
            Pdp.FiArray[(int)FormatID.SPN].NotAllowedInGlobal = true;
            // These flag assignments must come after the constructor calls above, because a slot
            // that is still null here would throw NullReferenceException. The flags are set on the
            // entry objects themselves, not on the array.
            Pdp.FiArray[(int)FormatID.STN].NotAllowedInGlobal = true;


            // allow certain on an overlay
            Pdp.FiArray[(int)FormatID.ITB].AllowedOnOverlay = true;
            // ITB, ITC and ITR are the ExecuteOnly boolean entries built with true above. WFS is a
            // CLCompile boolean, also built with true.
            Pdp.FiArray[(int)FormatID.ITC].AllowedOnOverlay = true;
            Pdp.FiArray[(int)FormatID.ITR].AllowedOnOverlay = true;
            Pdp.FiArray[(int)FormatID.WFS].AllowedOnOverlay = true;


            // set up list of what should be asked for if printer cannot be found
            Pdp.FiArray[(int)FormatID.RLW].AskForSTP = true;
            // All six entries flagged here are numeric PrintOnly entries built above. Every other
            // slot keeps whatever default value the AskForSTP property has.
            Pdp.FiArray[(int)FormatID.CLW].AskForSTP = true;
            Pdp.FiArray[(int)FormatID.DPT].AskForSTP = true;
            Pdp.FiArray[(int)FormatID.DPR].AskForSTP = true;
            Pdp.FiArray[(int)FormatID.DPA].AskForSTP = true;
            Pdp.FiArray[(int)FormatID.DPS].AskForSTP = true;
        }

        /// <summary>
        /// using the fi array, make up the dictionary of each format's name and position in the array.
        /// should only be called during load at the very start
        /// </summary>
        public static void MakeFormatDictionary(ProjectDetailsPortable Pdp)
        {
            // The map is created new on each call, so calling this again replaces it rather than
            // adding to it. The default string comparer makes lookups case-sensitive, so a key
            // must match the name text exactly as the constructor received it.
            Pdp.DictFormats = new Dictionary<String, int>(); // names are known constant strings
            // If MakeFormatInfoArray has not run, FiArray is null and reading Length throws.
            // Otherwise the loop walks all MaxFormats slots and records each index, so a name maps
            // back to the same (int)FormatID position used everywhere else.
            for (int i = 0; i < Pdp.FiArray.Length; i++)
            {
                // Null slots are skipped, so formats with no table line get no key.
                if (Pdp.FiArray[i] != null)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so two entries
                    // built with the same name text would stop the load here. A null StrName would
                    // throw ArgumentNullException.
                    Pdp.DictFormats.Add(Pdp.FiArray[i].StrName, i);
                }
            }
        }

        /// <summary>
        /// Use a list of FormatSettings, presumably from a label or print or overlay information, to
        /// update a copy of the Format Info Array (on Empty list do nothing)
        /// </summary>
        public static FormatInfo[] NewArrayUpdateFromList(FormatInfo[] fiArrayStart, FormatSettingList fsl)
        {
            // The method works on a copy, so the caller's array stays as it was. The updates below
            // replace slots only in the copy, and the caller gets a separate array even when no
            // update applies.
            FormatInfo[] fiArrayNew = HandleFormats.CopyFormatArray(fiArrayStart);

            // A null list is accepted here and returns the copy unchanged.
            // FormatArrayUpdateFromList, by contrast, enumerates its list without any check.
            if (fsl != null)
            {
                foreach (FormatSetting fs in fsl)
                {
                    // The boolean result is dropped, so a setting whose kind does not match its
                    // slot is skipped silently. Settings are applied in list order, so the later
                    // of two matching settings for one format wins. For example, numeric settings
                    // for DPW holding 3 and then 7 leave the copy's DPW entry built from 7.
                    InfoArrayUpdateFromSetting(fiArrayNew, fs);
                }
            }

            return fiArrayNew;
        }

        /// <summary>
        /// Make a copy of the format info array
        /// </summary>
        public static FormatInfo[] CopyFormatArray(FormatInfo[] fiArrayToCopy)
        {
            // The copy is MaxFormats long whatever the source length. A shorter source leaves null
            // slots at the end, a longer one makes CopyTo throw ArgumentException, and a null
            // source throws NullReferenceException at CopyTo.
            FormatInfo[] fiArrayCopy = new FormatInfo[EntryConstants.MaxFormats];

            // Array.CopyTo copies element references, not the FormatInfo objects, so the copy and
            // the source share entries until a slot in one of them is overwritten.
            // InfoArrayUpdateFromSetting overwrites slots with NewValue's result and does not
            // assign to the entry's fields itself.
            fiArrayToCopy.CopyTo(fiArrayCopy, 0);

            return fiArrayCopy;
        }

        /// <summary>
        /// Use a list of FormatSettings, presumably from an overlay, to update the Format Info Array, parameter must
        /// be non-null and of supplied length (both passed by reference to the array)
        /// </summary>
        public static bool FormatArrayUpdateFromList(FormatInfo[] fiToChange, FormatSettingList fsl)
        {
            // The result starts true and can only turn false. One mismatched setting makes the
            // whole call report false, while the rest of the list is still applied.
            bool returnValue = true;

            // fsl is enumerated without a null check, so a null list throws NullReferenceException
            // here. An empty list leaves the array untouched and returns true.
            foreach (FormatSetting fs in fsl)
            {
                // Updates land in fiToChange itself, so the caller's array changes in place.
                // NewArrayUpdateFromList instead works on a copy.
                if (!InfoArrayUpdateFromSetting(fiToChange, fs))
                {
                    returnValue = false;
                }

            }

            return returnValue;
        }

        /// <summary>
        /// Set up an individual format info array item using a format and supplied format setting
        /// </summary>
        /// <returns>true if set and all ok</returns>
        public static bool InfoArrayUpdateFromSetting(FormatInfo[] fiToChange, FormatSetting fs)
        {
            // WhichFormat is used directly as an array index with no bounds check, so a value
            // outside the array's length throws IndexOutOfRangeException. A null setting throws
            // NullReferenceException here.
            int whichFormat = fs.WhichFormat;         // get the actual format out of the setting

            // The setting's runtime type is tried as boolean, then numeric, then character. Each
            // branch applies only if the slot holds the info type of the same kind; otherwise
            // control falls through to the next test. For example, a numeric setting aimed at a
            // boolean slot fails the first cast and passes the second, but finds no
            // FormatInfoNumeric in the slot. It then fails the third cast and returns false,
            // leaving the slot unchanged.
            FormatSettingBoolean fsBoolean = fs as FormatSettingBoolean;
            if (fsBoolean != null)
            {
                // there is a boolean value - use it
                FormatInfoBoolean fi = fiToChange[whichFormat] as FormatInfoBoolean;
                if (fi != null)
                {
                    // The slot is replaced by whatever NewValue returns, so the array carries the
                    // new value. A null slot never gets here, because as yields null for it.
                    fiToChange[whichFormat] = fi.NewValue(fsBoolean.ValueBool);
                    return true;
                }

            }

            FormatSettingNumeric fsNumeric = fs as FormatSettingNumeric;
            if (fsNumeric != null)
            {
                // there is a numeric value - use it
                FormatInfoNumeric fi = fiToChange[whichFormat] as FormatInfoNumeric;
                if (fi != null)
                {
                    // The setting's long goes to NewValue as it is. This method does no range
                    // check of its own.
                    fiToChange[whichFormat] = fi.NewValue(fsNumeric.ValueLong);
                    return true;
                }

            }

            FormatSettingCharacter fsChar = fs as FormatSettingCharacter;
            if (fsChar != null)
            {
                // there is a character value - use it
                FormatInfoCharacter fi = fiToChange[whichFormat] as FormatInfoCharacter;
                if (fi != null)
                {
                    // Characters follow the same pattern: the char, a space included, is passed on
                    // unchanged.
                    fiToChange[whichFormat] = fi.NewValue(fsChar.ValueChar);
                    return true;
                }

            }

            // unrecognized or mismatched type of format setting, leave as is
            return false;
        }

        /// <summary>
        /// Given a boolean format enum and a Format Setting List (could be null), look for a boolean interim value stored as a FormatSettingBoolean
        /// in that list
        /// could return null, which is ok
        /// </summary>
        /// <param name="fid"></param>
        /// <param name="fsl"></param>
        /// <returns></returns>
        static public Nullable<bool> GetFormatValueBoolean(FormatID fid, FormatSettingList fsl)
        {
            // Only the list is searched, never the array. A null result therefore means the list
            // holds no boolean setting for this format, not that the format is false, which
            // separates an explicit setting from the array value.
            if (fsl != null)
            {
                foreach (FormatSetting fs in fsl)
                {
                    // Settings are matched by integer index. A non-boolean setting for this format
                    // is skipped and the search goes on, so a later boolean setting for the same
                    // format can still be found; the first boolean match wins.
                    if (fs.WhichFormat == (int)fid)
                    {
                        FormatSettingBoolean fsBoolean = fs as FormatSettingBoolean;
                        if (fsBoolean != null)
                        {
                            return fsBoolean.ValueBool;
                        }
                    }
                }
            }

            return null;        // not found or no list
        }

        /// <summary>
        /// Given a boolean format enum and a Format Setting List (could be null), look for a boolean value stored as a FormatSettingBoolean
        /// in that list, if not, look into the FormatInfo Boolean global array to get the value instead.
        /// </summary>
        /// <param name="fiArray">the used global database</param>
        /// <param name="fid">which format is being obtained</param>
        /// <param name="fsl">the list of interim values, may be null</param>
        /// <returns></returns>
        static public bool GetFormatValueBoolean(FormatInfo[] fiArray, FormatID fid, FormatSettingList fsl)
        {
            // Delegates to the four-argument overload and discards the record of where the value
            // came from.
            bool setFromList;
            return GetFormatValueBoolean(fiArray, fid, fsl, out setFromList);
        }

        /// <summary>
        /// Given a boolean format enum and a Format Setting List (could be null), look for a boolean value stored as a FormatSettingBoolean
        /// in that list, if not, look into the FormatInfo Boolean global array to get the value instead.
        /// </summary>
        /// <param name="fiArray">the used global database</param>
        /// <param name="fid">which format is being obtained</param>
        /// <param name="fsl">the list of interim values, may be null</param>
        /// <param name="setFromList">false if it comes from database (not in the list)</param>
        /// <returns></returns>
        static public bool GetFormatValueBoolean(FormatInfo[] fiArray, FormatID fid, FormatSettingList fsl, out bool setFromList)
        {
            // This is set before any return, so the out parameter is assigned on every path. It
            // stays false when fsl is null or empty, or holds no boolean setting for fid.
            setFromList = false;      // usually comes from table

            if (fsl != null)
            {
                foreach (FormatSetting fs in fsl)
                {
                    if (fs.WhichFormat == (int)fid)
                    {
                        FormatSettingBoolean fsBoolean = fs as FormatSettingBoolean;
                        if (fsBoolean != null)
                        {
                            // This is true only on this path, where the list rather than the array
                            // supplied the value. A false value taken from the list still sets it
                            // to true.
                            setFromList = true;
                            return fsBoolean.ValueBool;
                        }
                    }
                }
            }

            // Falls back to the array-only overload. That overload gives false when the slot is
            // null or holds something other than a FormatInfoBoolean.
            return HandleFormats.GetFormatValueBoolean(fiArray, fid);
        }

        /// <summary>
        /// Given a boolean format enum, get from the FormatInfo Boolean global array to get the database value
        /// </summary>
        /// <param name="fiArray">the used global database</param>
        /// <param name="fid">which format is being obtained</param>
        /// <returns>boolean value</returns>
        static public bool GetFormatValueBoolean(FormatInfo[] fiArray, FormatID fid)
        {
            // fid must lie inside fiArray's length, or indexing throws. A null slot or an entry of
            // another kind makes as return null.
            FormatInfoBoolean fib = fiArray[(int)fid] as FormatInfoBoolean;

            return fib != null && fib.ValueBool;      // should be fine, but if not, treat as false/0/no
        }

        /// <summary>
        /// get the sigma factor as a double from long, checking value in range
        /// </summary>
        /// <returns>101 if outside 50 to 100, 99.9 for 100, otherwise the value</returns>
        static public double GetSigValueAsDouble(FormatInfo[] fiArray, FormatID fid, FormatSettingList fsl)
        {
            // Uses the list-then-array lookup, so a numeric setting in fsl overrides the array
            // value. A missing or non-numeric slot reads as 0, and 0 then comes back as 101.
            long lc = HandleFormats.GetFormatValueNumeric(fiArray, fid, fsl);

            // For example, 0 and 49 give 101, 101 gives 101, and 50 and 75 come back as 50.0 and
            // 75.0.
            if (lc < 50 || lc > 100)
                return 101;
            // 100 is the only in-range value that changes: it returns 99.9, so the method never
            // returns exactly 100.
            if (lc == 100)
                return 99.9;

            return lc;
        }

        /// <summary>
        /// Given a number format enum and a Format Setting List (could be null), look for a numeric value stored as a FormatSettingNumeric
        /// in that list, if not, look into the FormatInfo Number global array to get the value instead
        /// </summary>
        static public long GetFormatValueNumeric(FormatInfo[] fiArray, FormatID fid, FormatSettingList fsl)
        {
            // The search works like the boolean getters. The first FormatSettingNumeric with a
            // matching WhichFormat wins, non-numeric settings for the format are skipped, and a
            // null or empty list goes straight to the array.
            if (fsl != null)
            {
                foreach (FormatSetting fs in fsl)
                {
                    if (fs.WhichFormat == (int)fid)
                    {
                        FormatSettingNumeric fsNum = fs as FormatSettingNumeric;
                        if (fsNum != null)
                        {
                            return fsNum.ValueLong;
                        }
                    }
                }
            }

            return HandleFormats.GetFormatValueNumeric(fiArray, fid);
        }

        static public long GetFormatValueNumeric(FormatInfo[] fiArray, FormatID fid)
        {


            // A boolean or character entry at this index also fails the test, so asking for a
            // numeric value of a non-numeric format returns 0 rather than throwing. An fid beyond
            // the array's length still throws IndexOutOfRangeException.
            if (fiArray[(int)fid] is FormatInfoNumeric)       // false for a missing entry as well
            {
                // After the is test this cast cannot yield null, so ValueLong is read without a
                // further check.
                FormatInfoNumeric fit = fiArray[(int)fid] as FormatInfoNumeric;
                return fit.ValueLong;                               // should be the case
            }

            // 0 can also be a real stored value, so through this method a caller cannot tell a
            // missing entry from one that holds 0.
            return 0;           // not set or not numeric
        }


        /// <summary>
        /// When needing to remember a boolean, it may already be in the list - add or update it list (could be null)
        /// </summary>
        /// <param name="fid"></param>
        /// <param name="valueBool"></param>
        /// <param name="fsl"></param>
        static public void AddFormatValueBoolean(FormatID fid, bool valueBool, FormatSettingList fsl)
        {
            // With a null list the value is stored nowhere, and the caller gets no sign of that.
            // When no setting in the list has this format index, the loop ends and a new
            // FormatSettingBoolean is appended, carrying the index, the name from
            // EnumNames.FirstName and the value, so the list grows by one.
            if (fsl != null)
            {
                // there is a list
                foreach (FormatSetting fs in fsl)
                {
                    // Only the first setting with this format index is considered. If it is
                    // boolean, its value is changed in place, and every holder of the list sees
                    // the change. If it is numeric or character, it is left alone and no boolean
                    // is added, so the list keeps a single setting for the format.
                    if (fs.WhichFormat == (int)fid)
                    {
                        FormatSettingBoolean fsBoolean = fs as FormatSettingBoolean;
                        if (fsBoolean != null)
                        {
                            // already a BOOLEAN element for that format
                            fsBoolean.ValueBool = valueBool;      // update the value
                        }
                        return;   // either updated or is not Boolean parameter, leave alone
                    }
                }

                // not in list, add it
                fsl.Add(new FormatSettingBoolean((int)fid, EnumNames.FirstName(fid), valueBool));
            }
            return;
        }

        /// <summary>
        /// When needing to remove a format setting, remove it from the list (could be null)
        /// </summary>
        /// <param name="fid"></param>
        /// <param name="fsl"></param>
        static public void RemoveFormatValue(FormatID fid, FormatSettingList fsl)
        {

            // Only the first setting with this format index is removed, whatever its kind, and any
            // later ones stay. A null list or a list with no match is left as it is.
            if (fsl != null)
            {
                // there is a list
                foreach (FormatSetting fs in fsl)
                {
                    if (fs.WhichFormat == (int)fid)
                    {
                        // The return follows the removal at once, so the loop never advances the
                        // enumerator after the list has changed.
                        fsl.Remove(fs);      // remove it
                        return;
                    }
                }
            }
        }

    }
}
