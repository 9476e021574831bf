/*
 * Switches one fixed set of menu items, context-menu items and toolbar buttons of the Companion
 * form on or off as a group, and releases the form's component container on disposal. SetReflect
 * works out the wanted state in the local reflect, then compares it with two cached flags,
 * enabledNow and visibleNow. The Enabled pass and the Visible pass run independently, and each
 * runs only when its flag differs from the wanted state. This lets repeated calls skip rewriting
 * dozens of control properties. Dispose frees the components container before handing over to the
 * base Form.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion : Form
    {
        /// <summary>
        /// Last Enabled state written to the controls in SetReflect; as a bool field it starts
        /// false.
        /// </summary>
        bool enabledNow;
        /// <summary>
        /// Last Visible state written to the controls in SetReflect; it also starts false and is
        /// tracked apart from enabledNow.
        /// </summary>
        bool visibleNow;

        /// <summary>
        /// Brings the enabled and visible state of the listed controls into line with reflect. It
        /// writes to the controls only when a cached flag differs from reflect, so a call made
        /// while both flags already match changes nothing.
        /// </summary>
        void SetReflect()
        {
            // The true value is overwritten at once, so reflect is always false when the
            // comparisons below run.
            bool reflect = true;
            reflect = false;

            // With enabledNow starting false and reflect false, this block is skipped until
            // enabledNow has been set true. For example, enabledNow true and reflect false runs
            // the block once and greys out every item; a second call then finds them equal and
            // returns.
            if (reflect != enabledNow)
            {
                // The flag is updated before the controls, so it records the state this pass is
                // about to apply.
                enabledNow = reflect;
                menuFileNew.Enabled = reflect;
                menuFileSaveAs.Enabled = reflect;
                menuFileLoadTripleS.Enabled = reflect;
                menuFileLoadTripleSZero.Enabled = reflect;
                menuItemFileExportToSingle.Enabled = reflect;
                menuFileSaveTripleS.Enabled = reflect;
                menuFileSaveSPSS.Enabled = reflect;
                menuItemFileSpreadSPSS.Enabled = reflect;
                menuFileExportProject.Enabled = reflect;
                menuFileSaveQuantum.Enabled = reflect;
                menuFileSaveCL.Enabled = reflect;
                menuFileClassic.Enabled = reflect;

                // Edit, Insert and context-menu question commands are switched together with the
                // File commands.
                menuItemEditConvertVtoQ.Enabled = reflect;
                menuEditTextReplace.Enabled = reflect;
                menuEditBlockResponses.Enabled = reflect;
                menuEditMultiToSingles.Enabled = reflect;
                menuEditBlockFilters.Enabled = reflect;
                menuEditRandomize.Enabled = reflect;
                menuEditGroup.Enabled = reflect;
                menuEditRemoveReferences.Enabled = reflect;
                menuInsertQuestion.Enabled = reflect;
                menuInsertQuestionBefore.Enabled = reflect;
                menuInsertFromText.Enabled = reflect;
                menuContextQuestion.Enabled = reflect;

                // Project menu commands that read or write texts and data locations.
                menuProjectDataLocations.Enabled = reflect;
                menuProjectOutResponseTexts.Enabled = reflect;
                menuProjectGetResponseTexts.Enabled = reflect;
                menuProjectOutputInterviewText.Enabled = reflect;
                menuProjectOutputText.Enabled = reflect;
                menuProjectInputText.Enabled = reflect;
                menuProjectPrintQuestionnaire.Enabled = reflect;
                menuProjectClassicPrepare.Enabled = reflect;

                // Some entries from here down, such as menuItemAnswers, the Data, CATI, CL and
                // raw-data items and menuItemFileExportToSingle, are only enabled or disabled and
                // never appear in the Visible pass. They therefore stay on screen, greyed out
                // while reflect is false.
                menuItemAnswers.Enabled = reflect;
                menuItemInputTestAll.Enabled = reflect;
                menuItemInputTestSelected.Enabled = reflect;
                menuItemInputCreate.Enabled = reflect;
                menuItemInputUse.Enabled = reflect;
                menuItemInputConvert.Enabled = reflect;
                menuItemInputCombine.Enabled = reflect;

                menuItemData.Enabled = reflect;
                menuItemDataRefresh.Enabled = reflect;
                menuDataCheck.Enabled = reflect;
                menuItemDataUpdate.Enabled = reflect;
                menuItemDataMerge.Enabled = reflect;
                menuDataWeight.Enabled = reflect;
                menuDataView.Enabled = reflect;
                menuItemDataToAnother.Enabled = reflect;
                menuDataExport.Enabled = reflect;
                menuDataReadyList.Enabled = reflect;
                menuEmptyDataReady.Enabled = reflect;
                menuItemCati.Enabled = reflect;
                menuItemCatiSampleReport.Enabled = reflect;
                menuItemCatiSampleEncrypt.Enabled = reflect;
                menuItemCatiSampleDecrypt.Enabled = reflect;
                menuItemCatiGetKeys.Enabled = reflect;

                menuReportSummary.Enabled = reflect;
                menuReportCombinations.Enabled = reflect;
                menuAnalysisMake.Enabled = reflect;
                menuAnalysisUse.Enabled = reflect;
                menuAnalysisSummaryQTF.Enabled = reflect;
                menuAnalysisRunTables.Enabled = reflect;
                menuAnalysisReflectExport.Enabled = reflect;
                menuItemCL.Enabled = reflect;
                menuCLRunCL.Enabled = reflect;
                menuCLConvertCSV.Enabled = reflect;

                menuItemRaw.Enabled = reflect;
                menuDataRawView.Enabled = reflect;
                menuDataRawCSVView.Enabled = reflect;
                menuDataRawSpread.Enabled = reflect;

                menuToolsActivate.Enabled = reflect;
                menuToolsViewLicences.Enabled = reflect;

                // Toolbar buttons repeat the menu commands and follow the same flag, so neither
                // route is left open while the other is closed.
                toolBarFileClassic.Enabled = reflect;
                toolBarInsertQuestion.Enabled = reflect;
                toolBarFindReplace.Enabled = reflect;
                toolBarBlockUpdate.Enabled = reflect;
                toolBarSelectedTest.Enabled = reflect;
                toolBarTestInput.Enabled = reflect;
                toolBarMakeInput.Enabled = reflect;
                toolBarCheckData.Enabled = reflect;
                toolBarViewData.Enabled = reflect;
                toolBarExportData.Enabled = reflect;
                toolBarMakeAnalysis.Enabled = reflect;
            }

            // This pass is gated by its own flag, so visibility can be out of step with the
            // enabled state. In that case one pass runs while the other is skipped.
            if (reflect != visibleNow)
            {
                visibleNow = reflect;
                menuFileNew.Visible = reflect;
                menuFileSaveAs.Visible = reflect;
                // Separators are set only in this pass because a separator has nothing to enable.
                // Hiding them with their neighbouring items keeps a menu from showing bare divider
                // lines.
                menuFileSep2.Visible = reflect;
                menuFileLoadTripleS.Visible = reflect;
                menuFileLoadTripleSZero.Visible = reflect;
                menuFileExportProject.Visible = reflect;
                menuFileSaveTripleS.Visible = reflect;
                menuFileSaveSPSS.Visible = reflect;
                menuItemFileSpreadSPSS.Visible = reflect;
                menuFileSaveQuantum.Visible = reflect;
                menuFileSaveCL.Visible = reflect;
                menuFileSep4.Visible = reflect;
                menuFileClassic.Visible = reflect;

                menuItemEditConvertVtoQ.Visible = reflect;
                menuEditTextReplace.Visible = reflect;
                menuEditBlockResponses.Visible = reflect;
                menuEditMultiToSingles.Visible = reflect;
                menuEditBlockFilters.Visible = reflect;
                menuEditSep5.Visible = reflect;
                menuEditRandomize.Visible = reflect;
                menuEditGroup.Visible = reflect;
                menuEditRemoveReferences.Visible = reflect;
                menuInsertSep1.Visible = reflect;
                menuInsertQuestion.Visible = reflect;
                menuInsertQuestionBefore.Visible = reflect;
                menuInsertSep2.Visible = reflect;
                menuInsertFromText.Visible = reflect;
                menuContextQuestion.Visible = reflect;

                menuProjectSep1.Visible = reflect;
                menuProjectDataLocations.Visible = reflect;
                menuProjectSep2.Visible = reflect;
                menuProjectOutResponseTexts.Visible = reflect;
                menuProjectGetResponseTexts.Visible = reflect;
                menuProjectSep3.Visible = reflect;
                menuProjectOutputInterviewText.Visible = reflect;
                menuProjectOutputText.Visible = reflect;
                menuProjectInputText.Visible = reflect;
                menuProjectPrintQuestionnaire.Visible = reflect;
                menuProjectSep5.Visible = reflect;
                menuProjectClassicPrepare.Visible = reflect;

                // Both branches give the same ten report and analysis items, including their
                // separators, the value of reflect.
                if (reflect == true)
                {
                    menuReportSummary.Visible = true;
                    menuAnalysisSep1.Visible = true;
                    menuReportCombinations.Visible = true;
                    menuAnalysisSep2.Visible = true;
                    menuAnalysisMake.Visible = true;
                    menuAnalysisUse.Visible = true;
                    menuAnalysisSummaryQTF.Visible = true;
                    menuAnalysisRunTables.Visible = true;
                    menuAnalysisSep3.Visible = true;
                    menuAnalysisReflectExport.Visible = true;
                }
                else
                {
                    menuReportSummary.Visible = false;
                    menuAnalysisSep1.Visible = false;
                    menuReportCombinations.Visible = false;
                    menuAnalysisSep2.Visible = false;
                    menuAnalysisMake.Visible = false;
                    menuAnalysisUse.Visible = false;
                    menuAnalysisSummaryQTF.Visible = false;
                    menuAnalysisRunTables.Visible = false;
                    menuAnalysisSep3.Visible = false;
                    menuAnalysisReflectExport.Visible = false;
                }

                // Tools items and their separators; menuToolsActivate and menuToolsViewLicences
                // are also switched in the Enabled pass.
                menuToolsActivate.Visible = reflect;
                menuToolsSep1.Visible = reflect;
                menuToolsViewLicences.Visible = reflect;
                menuToolsSep2.Visible = reflect;

                // Toolbar separators are hidden together with the buttons they divide.
                toolBarFileClassic.Visible = reflect;
                toolBarSep2.Visible = reflect;
                toolBarSep4.Visible = reflect;
                toolBarInsertQuestion.Visible = reflect;
                toolBarFindReplace.Visible = reflect;
                toolBarBlockUpdate.Visible = reflect;
                toolBarSelectedTest.Visible = reflect;
                toolBarTestInput.Visible = reflect;
                toolBarMakeInput.Visible = reflect;
                toolBarSep7.Visible = reflect;
                toolBarCheckData.Visible = reflect;
                toolBarViewData.Visible = reflect;
                toolBarExportData.Visible = reflect;
                toolBarSep8.Visible = reflect;
                toolBarMakeAnalysis.Visible = reflect;
            }
        }

        /// <summary>
        /// Follows the Form disposal pattern: managed components are released only when called with
        /// disposing true, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check covers a form for which no components container was ever created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always called, whatever disposing is, so the base Form can release its own resources
            // and window handle.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Container whose contents are disposed in Dispose; it stays null unless it is assigned.
        /// </summary>
        private IContainer components;
    }
}
