/*
 * Shows what a weighting run has left unsaved in five groups: targets, statistics, the project
 * with its weight entry, a weights-only extract, and the weighted data file. State comes from
 * flags on the FormWeighting instance and from the project's HasChanged flag. On load the form
 * closes itself with OK when nothing is pending; otherwise ShowStatus enables groups and shows the
 * red "Not Saved" or "Not Copied" labels. Each button hands the work back to FormWeighting or
 * Companion and then calls ShowStatus, which reads the flags again. "All done" closes only once
 * WeightedChangesToSave reports nothing left.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
//
using System.IO;
//
namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// Summary description for FormWeightSave.
	/// </summary>
	public class FormWeightSave : System.Windows.Forms.Form
{
	/// <summary>
	/// Supplies the project settings used for the font, the help provider that replaces the
	/// designer's, and ProjectFileSave for the project group.
	/// </summary>
	private Companion mainClass;
	/// <summary>
	/// Only its Pdp is read here: HasChanged decides whether the project group needs saving, and
	/// FullPath fills the project name label.
	/// </summary>
	private VeldaTro.Britenix.Library.ProjectDistinct pdMain;
	//
	private FormWeighting fwClass;
	//
	private System.ComponentModel.IContainer components;
	//
	private System.Windows.Forms.HelpProvider helpProviderCompanion;
	private System.Windows.Forms.Label labelTitle;
	private System.Windows.Forms.Button buttonCancel;
	private System.Windows.Forms.Button buttonOK;
	private System.Windows.Forms.GroupBox groupBoxTargets;
	private System.Windows.Forms.Button buttonTargets;
	private System.Windows.Forms.Label labelTargetsStatus;
	private System.Windows.Forms.GroupBox groupBoxStatistics;
	private System.Windows.Forms.Button buttonStatisticsCSV;
	private System.Windows.Forms.Button buttonStatisticsClip;
	private System.Windows.Forms.Label labelStatisticsStatus;
	private System.Windows.Forms.Label labelTargetsName;
	private System.Windows.Forms.Label labelStatisticsName;
	private System.Windows.Forms.GroupBox groupBoxProject;
	private System.Windows.Forms.Label labelProjectName;
	private System.Windows.Forms.Button buttonProject;
	private System.Windows.Forms.Label labelProjectStatus;
	private System.Windows.Forms.GroupBox groupBoxWeights;
	private System.Windows.Forms.Label labelWeightsStatus;
	private System.Windows.Forms.Label labelWeightsName;
	private System.Windows.Forms.Button buttonWeightsCSV;
	private System.Windows.Forms.Button buttonWeightsClip;
	private System.Windows.Forms.GroupBox groupBoxData;
	private System.Windows.Forms.Label labelDataName;
	private System.Windows.Forms.Button buttonData;
	private System.Windows.Forms.Label labelDataStatus;
	//
	public FormWeightSave(
		Companion mainClassIn,
		VeldaTro.Britenix.Library.ProjectDistinct pdMainIn,
		FormWeighting fwClassIn)
	{
		//class
		mainClass = mainClassIn;
		// All three references are stored before InitializeComponent, because the font line right
		// after it reads mainClass.psMain, and the Load handler and ShowStatus read fwClass and
		// pdMain.
		pdMain = pdMainIn;
		//
		fwClass = fwClassIn;
		//
		InitializeComponent();
		//
		//
		this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
		// The designer built its own HelpProvider in InitializeComponent; replacing the field here
		// only swaps the reference, and the keywords already set stay on the designer's provider.
		helpProviderCompanion = mainClass.helpProviderCompanion;
	}
	//
	private void FormWeightSave_Load(
		System.Object sender,
		System.EventArgs e)
	{
		// Set by any of the five checks below, which match the five groups that ShowStatus fills.
		bool blnAnythingElseToSave = false;
		//
		//	weights file
		if (fwClass.fssTargets ==
			FormWeighting.FileSavedStatus.Changed)
		{
			blnAnythingElseToSave = true;
		}
		//	statistics
		if (fwClass.fssStatistics ==
			FormWeighting.FileSavedStatus.Changed)
		{
			blnAnythingElseToSave = true;
		}
		//	project
		if (fwClass.weightEntryAdded == true &&
			pdMain.Pdp.HasChanged == true)
		{
			// The project counts only when the weighting added an entry and the project also has
			// unsaved changes; project changes with no weight entry do not keep this dialog open.
			blnAnythingElseToSave = true;
		}
		//	weighted data
		if (fwClass.fssData ==
			FormWeighting.FileSavedStatus.Changed)
		{
			blnAnythingElseToSave = true;
		}
		// Weighted data sent only to the clipboard or a CSV view still counts as unsaved, since
		// only a save to file clears it.
		if (fwClass.fssData ==
			FormWeighting.FileSavedStatus.Saved &&
			fwClass.fsswData !=
			FormWeighting.FileSavedStatusWhere.File)
		{
			blnAnythingElseToSave = true;
		}
		//
		if(blnAnythingElseToSave == false)
		{
			//no need to show anything
			this.DialogResult = DialogResult.OK;
			// DialogResult is set before Close, so a caller using ShowDialog gets OK, the same
			// result as the "All done" path.
			Close();
			return;
		}
		// Skipped on the early close so no labels are filled on a form that is already closing.
		ShowStatus();
	}
	//
	private void ButtonOK_Click(
		System.Object sender,
		System.EventArgs e)
	{
		// WeightedChangesToSave is asked again on "All done"; if anything is still pending the
		// dialog stays open even though the button's DialogResult is OK.
		if (fwClass.WeightedChangesToSave())
		{
			this.DialogResult = DialogResult.None;
			return;
		}
		this.DialogResult = DialogResult.OK;
		Close();
	}
	//
	private void ButtonCancel_Click(
		System.Object sender,
		System.EventArgs e)
	{
		// Also reached through Escape, since the designer makes buttonCancel the form's
		// CancelButton; it closes with Cancel whatever is still pending.
		this.DialogResult = DialogResult.Cancel;
		Close();
	}
	//
	private void buttonTargets_Click(
		System.Object sender,
		System.EventArgs e)
	{
		// SaveWeightFile does the work; this form only refreshes the status afterwards.
		fwClass.SaveWeightFile();
		// Each action ends with ShowStatus because the save or copy may change the status flags,
		// or be cancelled and leave them as they were.
		ShowStatus();
	}
	//
	private void buttonStatisticsClip_Click(
		System.Object sender,
		System.EventArgs e)
	{
		// True goes with the "To Clipboard..." button and false with "View as CSV..."; ShowStatus
		// then sets the name label from fsswStatistics.
		fwClass.ViewWeightSummary(true);
		ShowStatus();
	}
	//
	private void buttonStatisticsCSV_Click(
		System.Object sender,
		System.EventArgs e)
	{
		fwClass.ViewWeightSummary(false);
		ShowStatus();
	}
	//
	private void buttonProject_Click(
		System.Object sender,
		System.EventArgs e)
	{
		// Saves through Companion rather than FormWeighting; ShowStatus then reads
		// pdMain.Pdp.HasChanged again to decide whether the button stays enabled.
		mainClass.ProjectFileSave(false);
		ShowStatus();
	}
	//
	private void buttonWeightsClip_Click(
		System.Object sender,
		System.EventArgs e)
	{
		// The weights-only extract has no status flags of its own; its label and buttons are
		// driven by fssData and fsswData, which it shares with the data group.
		fwClass.ExtractWeights(true);
		ShowStatus();
	}
	//
	private void buttonWeightsCSV_Click(
		System.Object sender,
		System.EventArgs e)
	{
		fwClass.ExtractWeights(false);
		ShowStatus();
	}
	//
	private void buttonData_Click(
		System.Object sender,
		System.EventArgs e)
	{
		// Only RawRespondent and CSVResults have a save path; any other data file type does
		// nothing except refresh the status.
		if (fwClass.dfdWeighting.drft ==
			Portable.Library.DataFileType.RawRespondent)
		{
			// The data file type in dfdWeighting.drft picks the saver, so one button serves both
			// supported formats.
			fwClass.WeightedDataSaveRaw();
		}
		else if (fwClass.dfdWeighting.drft ==
			Portable.Library.DataFileType.CSVResults)
		{
			fwClass.WeightedDataSaveCSV();
		}
		ShowStatus();
	}
	//
	//
	private void ShowStatus()
	{
		//
		//	targets
		if (fwClass.fssTargets ==
			FormWeighting.FileSavedStatus.None)
		{
			// Disabling the group box also disables its child controls, so buttonTargets keeps its
			// own Enabled value and needs no change here.
			labelTargetsStatus.Visible = false;
			groupBoxTargets.Enabled = false;
		}
		else
		{
			groupBoxTargets.Enabled = true;
			if (fwClass.fssTargets ==
				FormWeighting.FileSavedStatus.Changed)
			{
				labelTargetsStatus.Visible = true;
				buttonTargets.Enabled = true;
			}
			else
			{
				labelTargetsStatus.Visible = false;
				buttonTargets.Enabled = false;
			}
			// The weight file path is shown for every status except None, whether it is saved yet
			// or not.
			labelTargetsName.Text = fwClass.weightFileFull;
		}
		//
		//	statistics
		if (fwClass.fssStatistics ==
			FormWeighting.FileSavedStatus.None)
		{
			labelStatisticsStatus.Visible = false;
			groupBoxStatistics.Enabled = false;
		}
		else
		{
			groupBoxStatistics.Enabled = true;
			if (fwClass.fssStatistics ==
				FormWeighting.FileSavedStatus.Changed)
			{
				labelStatisticsStatus.Visible = true;
				buttonStatisticsClip.Enabled = true;
				// In both Changed and Saved the copy buttons stay enabled, so the statistics can
				// be copied again; only the "Not Copied" label differs between the two.
				buttonStatisticsCSV.Enabled = true;
			}
			else if (fwClass.fssStatistics ==
				FormWeighting.FileSavedStatus.Saved)
			{
				labelStatisticsStatus.Visible = false;
				buttonStatisticsClip.Enabled = true;
				buttonStatisticsCSV.Enabled = true;
			}
			// The name label is only rewritten for Clipboard or ViewCSV; any other location leaves
			// the text from an earlier call.
			if (fwClass.fsswStatistics ==
				FormWeighting.FileSavedStatusWhere.Clipboard)
			{
				labelStatisticsName.Text = 
					Portable.Library.AllTexts.INF_Copied_Clipboard;
			}
			else if (fwClass.fsswStatistics ==
				FormWeighting.FileSavedStatusWhere.ViewCSV)
			{
				labelStatisticsName.Text = 
					Portable.Library.AllTexts.INF_Copied_CSV;
			}
		}
		//
		//	project
		if (fwClass.weightEntryAdded == false)
		{
			labelProjectStatus.Visible = false;
			groupBoxProject.Enabled = false;
		}
		else
		{
			groupBoxProject.Enabled = true;
			// The project path is shown even when the project has no unsaved changes, so the user
			// can see where the weight entry went.
			labelProjectName.Text = pdMain.Pdp.FullPath;
			// HasChanged alone sets the label and button; for example, after buttonProject saves
			// successfully, HasChanged reads false and the button turns off.
			if (pdMain.Pdp.HasChanged == true)
			{
				labelProjectStatus.Visible = true;
				buttonProject.Enabled = true;
			}
			else
			{
				labelProjectStatus.Visible = false;
				buttonProject.Enabled = false;
			}
		}
		//
		//	weighted data
		if (fwClass.fssData ==
			FormWeighting.FileSavedStatus.None)
		{
			// Both the weights-only group and the data group follow fssData, since the weights
			// come from the same weighted data.
			labelWeightsStatus.Visible = false;
			// The name labels are cleared so a disabled group shows no path left from an earlier
			// call.
			labelWeightsName.Text = "";
			groupBoxWeights.Enabled = false;
			//
			labelDataStatus.Visible = false;
			labelDataName.Text = "";
			groupBoxData.Enabled = false;
		}
		else
		{
			groupBoxWeights.Enabled = true;
			groupBoxData.Enabled = true;
			//
			//
			labelDataName.Text = 
				fwClass.dfdWeighting.strFullName;
			if (fwClass.fssData ==
				FormWeighting.FileSavedStatus.Changed)
			{
				labelWeightsStatus.Visible = true;
				// In Changed the weights label is cleared, because no copy of the current weights
				// has been made.
				labelWeightsName.Text = "";
				buttonWeightsClip.Enabled = true;
				buttonWeightsCSV.Enabled = true;
				//
				labelDataStatus.Visible = true;
				buttonData.Enabled = true;
			}
			else if (fwClass.fssData ==
				FormWeighting.FileSavedStatus.Saved)
			{
				labelWeightsStatus.Visible = false;
				// Once the data is saved to a file every export is disabled, and the weights-only
				// copy buttons go with them.
				if (fwClass.fsswData ==
					FormWeighting.FileSavedStatusWhere.File)
				{
					// Saved together with File is the one data combination that
					// FormWeightSave_Load does not count as pending, and here it is also the one
					// that turns off every data and weights button.
					buttonWeightsClip.Enabled = false;
					buttonWeightsCSV.Enabled = false;
					labelWeightsName.Text = "";
					//
					labelDataStatus.Visible = false;
					buttonData.Enabled = false;
				}
				else if (fwClass.fsswData ==
					FormWeighting.FileSavedStatusWhere.Clipboard)
				{
					// After a copy the save buttons stay enabled and "Not Saved" stays visible for
					// the data, because a copy does not put the data in a file.
					buttonWeightsClip.Enabled = true;
					buttonWeightsCSV.Enabled = true;
					labelWeightsName.Text = 
						Portable.Library.AllTexts.INF_Copied_Clipboard;
					//
					labelDataStatus.Visible = true;
					buttonData.Enabled = true;
				}
				else if (fwClass.fsswData ==
					FormWeighting.FileSavedStatusWhere.ViewCSV)
				{
					buttonWeightsClip.Enabled = true;
					buttonWeightsCSV.Enabled = true;
					labelWeightsName.Text = 
						Portable.Library.AllTexts.INF_Copied_CSV;
					//
					labelDataStatus.Visible = true;
					buttonData.Enabled = true;
				}
			}
			else
			{
				// Any status other than None, Changed or Saved disables both groups' buttons while
				// leaving the groups enabled.
				labelWeightsStatus.Visible = false;
				buttonWeightsClip.Enabled = false;
				buttonWeightsCSV.Enabled = false;
				labelWeightsName.Text = "";
				//
				labelDataStatus.Visible = false;
				buttonData.Enabled = false;
			}
		}
	}
	//
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		// Only on an explicit Dispose are the designer's components released; finalizer calls skip
		// managed cleanup and go straight to the base class.
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
			System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(FormWeightSave));
			helpProviderCompanion=new System.Windows.Forms.HelpProvider();
			labelTitle=new System.Windows.Forms.Label();
			buttonCancel=new System.Windows.Forms.Button();
			buttonOK=new System.Windows.Forms.Button();
			groupBoxTargets=new System.Windows.Forms.GroupBox();
			labelTargetsName=new System.Windows.Forms.Label();
			buttonTargets=new System.Windows.Forms.Button();
			labelTargetsStatus=new System.Windows.Forms.Label();
			groupBoxStatistics=new System.Windows.Forms.GroupBox();
			buttonStatisticsCSV=new System.Windows.Forms.Button();
			labelStatisticsName=new System.Windows.Forms.Label();
			buttonStatisticsClip=new System.Windows.Forms.Button();
			labelStatisticsStatus=new System.Windows.Forms.Label();
			groupBoxProject=new System.Windows.Forms.GroupBox();
			labelProjectName=new System.Windows.Forms.Label();
			buttonProject=new System.Windows.Forms.Button();
			labelProjectStatus=new System.Windows.Forms.Label();
			groupBoxWeights=new System.Windows.Forms.GroupBox();
			labelWeightsName=new System.Windows.Forms.Label();
			buttonWeightsCSV=new System.Windows.Forms.Button();
			buttonWeightsClip=new System.Windows.Forms.Button();
			labelWeightsStatus=new System.Windows.Forms.Label();
			groupBoxData=new System.Windows.Forms.GroupBox();
			labelDataName=new System.Windows.Forms.Label();
			buttonData=new System.Windows.Forms.Button();
			labelDataStatus=new System.Windows.Forms.Label();
			groupBoxTargets.SuspendLayout();
			groupBoxStatistics.SuspendLayout();
			groupBoxProject.SuspendLayout();
			groupBoxWeights.SuspendLayout();
			groupBoxData.SuspendLayout();
			SuspendLayout();
			//
			//helpProviderCompanion
			//
			helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
			//
			//labelTitle
			//
			labelTitle.AutoSize=true;
			labelTitle.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(labelTitle,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelTitle,System.Windows.Forms.HelpNavigator.Topic);
			labelTitle.Location=new System.Drawing.Point(9,6);
			labelTitle.Name="labelTitle";
			helpProviderCompanion.SetShowHelp(labelTitle,true);
			labelTitle.Size=new System.Drawing.Size(464,17);
			labelTitle.TabIndex=0;
			labelTitle.Text="Here is a list of the things that can be saved from the weighting procedure:";
			//
			//buttonCancel
			//
			buttonCancel.Anchor=System.Windows.Forms.AnchorStyles.Bottom;
			buttonCancel.DialogResult=System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(buttonCancel,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(buttonCancel,System.Windows.Forms.HelpNavigator.Topic);
			buttonCancel.Location=new System.Drawing.Point(297,379);
			buttonCancel.Name="buttonCancel";
			helpProviderCompanion.SetShowHelp(buttonCancel,true);
			buttonCancel.Size=new System.Drawing.Size(119,32);
			buttonCancel.TabIndex=7;
			buttonCancel.Text="&Close";
			buttonCancel.UseVisualStyleBackColor=true;
			buttonCancel.Click+=new System.EventHandler(ButtonCancel_Click);
			//
			//buttonOK
			//
			buttonOK.Anchor=System.Windows.Forms.AnchorStyles.Bottom;
			buttonOK.DialogResult=System.Windows.Forms.DialogResult.OK;
			buttonOK.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(buttonOK,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(buttonOK,System.Windows.Forms.HelpNavigator.Topic);
			buttonOK.Location=new System.Drawing.Point(145,379);
			buttonOK.Name="buttonOK";
			helpProviderCompanion.SetShowHelp(buttonOK,true);
			buttonOK.Size=new System.Drawing.Size(119,32);
			buttonOK.TabIndex=6;
			buttonOK.Text="&All done";
			buttonOK.UseVisualStyleBackColor=true;
			buttonOK.Click+=new System.EventHandler(ButtonOK_Click);
			//
			//groupBoxTargets
			//
			groupBoxTargets.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			groupBoxTargets.Controls.Add(labelTargetsName);
			groupBoxTargets.Controls.Add(buttonTargets);
			groupBoxTargets.Controls.Add(labelTargetsStatus);
			groupBoxTargets.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(groupBoxTargets,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(groupBoxTargets,System.Windows.Forms.HelpNavigator.Topic);
			groupBoxTargets.Location=new System.Drawing.Point(3,30);
			groupBoxTargets.Name="groupBoxTargets";
			helpProviderCompanion.SetShowHelp(groupBoxTargets,true);
			groupBoxTargets.Size=new System.Drawing.Size(556,63);
			groupBoxTargets.TabIndex=1;
			groupBoxTargets.TabStop=false;
			groupBoxTargets.Text="Targets set for the weighting";
			//
			//labelTargetsName
			//
			labelTargetsName.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			helpProviderCompanion.SetHelpKeyword(labelTargetsName,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelTargetsName,System.Windows.Forms.HelpNavigator.Topic);
			labelTargetsName.Location=new System.Drawing.Point(19,42);
			labelTargetsName.Name="labelTargetsName";
			helpProviderCompanion.SetShowHelp(labelTargetsName,true);
			labelTargetsName.Size=new System.Drawing.Size(536,17);
			labelTargetsName.TabIndex=2;
			//
			//buttonTargets
			//
			buttonTargets.Enabled=false;
			buttonTargets.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(buttonTargets,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(buttonTargets,System.Windows.Forms.HelpNavigator.Topic);
			buttonTargets.Location=new System.Drawing.Point(318,11);
			buttonTargets.Name="buttonTargets";
			helpProviderCompanion.SetShowHelp(buttonTargets,true);
			buttonTargets.Size=new System.Drawing.Size(232,28);
			buttonTargets.TabIndex=1;
			buttonTargets.Text="Save targets now...";
			buttonTargets.UseVisualStyleBackColor=true;
			buttonTargets.Click+=new System.EventHandler(buttonTargets_Click);
			//
			//labelTargetsStatus
			//
			labelTargetsStatus.AutoSize=true;
			labelTargetsStatus.FlatStyle=System.Windows.Forms.FlatStyle.System;
			labelTargetsStatus.Font=new System.Drawing.Font("Microsoft Sans Serif",7.8f,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,0);
			labelTargetsStatus.ForeColor=System.Drawing.Color.Red;
			helpProviderCompanion.SetHelpKeyword(labelTargetsStatus,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelTargetsStatus,System.Windows.Forms.HelpNavigator.Topic);
			labelTargetsStatus.Location=new System.Drawing.Point(200,17);
			labelTargetsStatus.Name="labelTargetsStatus";
			helpProviderCompanion.SetShowHelp(labelTargetsStatus,true);
			labelTargetsStatus.Size=new System.Drawing.Size(83,17);
			labelTargetsStatus.TabIndex=0;
			labelTargetsStatus.Text="Not Saved";
			labelTargetsStatus.Visible=false;
			//
			//groupBoxStatistics
			//
			groupBoxStatistics.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			groupBoxStatistics.Controls.Add(buttonStatisticsCSV);
			groupBoxStatistics.Controls.Add(labelStatisticsName);
			groupBoxStatistics.Controls.Add(buttonStatisticsClip);
			groupBoxStatistics.Controls.Add(labelStatisticsStatus);
			groupBoxStatistics.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(groupBoxStatistics,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(groupBoxStatistics,System.Windows.Forms.HelpNavigator.Topic);
			groupBoxStatistics.Location=new System.Drawing.Point(3,100);
			groupBoxStatistics.Name="groupBoxStatistics";
			helpProviderCompanion.SetShowHelp(groupBoxStatistics,true);
			groupBoxStatistics.Size=new System.Drawing.Size(556,63);
			groupBoxStatistics.TabIndex=2;
			groupBoxStatistics.TabStop=false;
			groupBoxStatistics.Text="Statistics from the weighting";
			//
			//buttonStatisticsCSV
			//
			buttonStatisticsCSV.Enabled=false;
			buttonStatisticsCSV.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(buttonStatisticsCSV,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(buttonStatisticsCSV,System.Windows.Forms.HelpNavigator.Topic);
			buttonStatisticsCSV.Location=new System.Drawing.Point(436,11);
			buttonStatisticsCSV.Name="buttonStatisticsCSV";
			helpProviderCompanion.SetShowHelp(buttonStatisticsCSV,true);
			buttonStatisticsCSV.Size=new System.Drawing.Size(109,28);
			buttonStatisticsCSV.TabIndex=2;
			buttonStatisticsCSV.Text="View as CSV...";
			buttonStatisticsCSV.UseVisualStyleBackColor=true;
			buttonStatisticsCSV.Click+=new System.EventHandler(buttonStatisticsCSV_Click);
			//
			//labelStatisticsName
			//
			labelStatisticsName.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			helpProviderCompanion.SetHelpKeyword(labelStatisticsName,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelStatisticsName,System.Windows.Forms.HelpNavigator.Topic);
			labelStatisticsName.Location=new System.Drawing.Point(19,42);
			labelStatisticsName.Name="labelStatisticsName";
			helpProviderCompanion.SetShowHelp(labelStatisticsName,true);
			labelStatisticsName.Size=new System.Drawing.Size(536,17);
			labelStatisticsName.TabIndex=3;
			//
			//buttonStatisticsClip
			//
			buttonStatisticsClip.Enabled=false;
			buttonStatisticsClip.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(buttonStatisticsClip,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(buttonStatisticsClip,System.Windows.Forms.HelpNavigator.Topic);
			buttonStatisticsClip.Location=new System.Drawing.Point(313,11);
			buttonStatisticsClip.Name="buttonStatisticsClip";
			helpProviderCompanion.SetShowHelp(buttonStatisticsClip,true);
			buttonStatisticsClip.Size=new System.Drawing.Size(109,28);
			buttonStatisticsClip.TabIndex=1;
			buttonStatisticsClip.Text="To Clipboard...";
			buttonStatisticsClip.UseVisualStyleBackColor=true;
			buttonStatisticsClip.Click+=new System.EventHandler(buttonStatisticsClip_Click);
			//
			//labelStatisticsStatus
			//
			labelStatisticsStatus.AutoSize=true;
			labelStatisticsStatus.FlatStyle=System.Windows.Forms.FlatStyle.System;
			labelStatisticsStatus.Font=new System.Drawing.Font("Microsoft Sans Serif",7.8f,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,0);
			labelStatisticsStatus.ForeColor=System.Drawing.Color.Red;
			helpProviderCompanion.SetHelpKeyword(labelStatisticsStatus,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelStatisticsStatus,System.Windows.Forms.HelpNavigator.Topic);
			labelStatisticsStatus.Location=new System.Drawing.Point(200,17);
			labelStatisticsStatus.Name="labelStatisticsStatus";
			helpProviderCompanion.SetShowHelp(labelStatisticsStatus,true);
			labelStatisticsStatus.Size=new System.Drawing.Size(88,17);
			labelStatisticsStatus.TabIndex=0;
			labelStatisticsStatus.Text="Not Copied";
			labelStatisticsStatus.Visible=false;
			//
			//groupBoxProject
			//
			groupBoxProject.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			groupBoxProject.Controls.Add(labelProjectName);
			groupBoxProject.Controls.Add(buttonProject);
			groupBoxProject.Controls.Add(labelProjectStatus);
			groupBoxProject.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(groupBoxProject,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(groupBoxProject,System.Windows.Forms.HelpNavigator.Topic);
			groupBoxProject.Location=new System.Drawing.Point(3,170);
			groupBoxProject.Name="groupBoxProject";
			helpProviderCompanion.SetShowHelp(groupBoxProject,true);
			groupBoxProject.Size=new System.Drawing.Size(556,63);
			groupBoxProject.TabIndex=3;
			groupBoxProject.TabStop=false;
			groupBoxProject.Text="Project with weight entry added";
			//
			//labelProjectName
			//
			labelProjectName.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			helpProviderCompanion.SetHelpKeyword(labelProjectName,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelProjectName,System.Windows.Forms.HelpNavigator.Topic);
			labelProjectName.Location=new System.Drawing.Point(19,42);
			labelProjectName.Name="labelProjectName";
			helpProviderCompanion.SetShowHelp(labelProjectName,true);
			labelProjectName.Size=new System.Drawing.Size(536,17);
			labelProjectName.TabIndex=2;
			//
			//buttonProject
			//
			buttonProject.Enabled=false;
			buttonProject.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(buttonProject,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(buttonProject,System.Windows.Forms.HelpNavigator.Topic);
			buttonProject.Location=new System.Drawing.Point(313,11);
			buttonProject.Name="buttonProject";
			helpProviderCompanion.SetShowHelp(buttonProject,true);
			buttonProject.Size=new System.Drawing.Size(232,28);
			buttonProject.TabIndex=1;
			buttonProject.Text="Save project now...";
			buttonProject.UseVisualStyleBackColor=true;
			buttonProject.Click+=new System.EventHandler(buttonProject_Click);
			//
			//labelProjectStatus
			//
			labelProjectStatus.AutoSize=true;
			labelProjectStatus.FlatStyle=System.Windows.Forms.FlatStyle.System;
			labelProjectStatus.Font=new System.Drawing.Font("Microsoft Sans Serif",7.8f,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,0);
			labelProjectStatus.ForeColor=System.Drawing.Color.Red;
			helpProviderCompanion.SetHelpKeyword(labelProjectStatus,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelProjectStatus,System.Windows.Forms.HelpNavigator.Topic);
			labelProjectStatus.Location=new System.Drawing.Point(200,17);
			labelProjectStatus.Name="labelProjectStatus";
			helpProviderCompanion.SetShowHelp(labelProjectStatus,true);
			labelProjectStatus.Size=new System.Drawing.Size(83,17);
			labelProjectStatus.TabIndex=0;
			labelProjectStatus.Text="Not Saved";
			labelProjectStatus.Visible=false;
			//
			//groupBoxWeights
			//
			groupBoxWeights.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			groupBoxWeights.Controls.Add(labelWeightsName);
			groupBoxWeights.Controls.Add(buttonWeightsCSV);
			groupBoxWeights.Controls.Add(buttonWeightsClip);
			groupBoxWeights.Controls.Add(labelWeightsStatus);
			groupBoxWeights.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(groupBoxWeights,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(groupBoxWeights,System.Windows.Forms.HelpNavigator.Topic);
			groupBoxWeights.Location=new System.Drawing.Point(3,240);
			groupBoxWeights.Name="groupBoxWeights";
			helpProviderCompanion.SetShowHelp(groupBoxWeights,true);
			groupBoxWeights.Size=new System.Drawing.Size(556,63);
			groupBoxWeights.TabIndex=4;
			groupBoxWeights.TabStop=false;
			groupBoxWeights.Text="Weights and serial numbers only";
			//
			//labelWeightsName
			//
			labelWeightsName.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			helpProviderCompanion.SetHelpKeyword(labelWeightsName,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelWeightsName,System.Windows.Forms.HelpNavigator.Topic);
			labelWeightsName.Location=new System.Drawing.Point(19,42);
			labelWeightsName.Name="labelWeightsName";
			helpProviderCompanion.SetShowHelp(labelWeightsName,true);
			labelWeightsName.Size=new System.Drawing.Size(536,17);
			labelWeightsName.TabIndex=3;
			//
			//buttonWeightsCSV
			//
			buttonWeightsCSV.Enabled=false;
			buttonWeightsCSV.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(buttonWeightsCSV,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(buttonWeightsCSV,System.Windows.Forms.HelpNavigator.Topic);
			buttonWeightsCSV.Location=new System.Drawing.Point(436,11);
			buttonWeightsCSV.Name="buttonWeightsCSV";
			helpProviderCompanion.SetShowHelp(buttonWeightsCSV,true);
			buttonWeightsCSV.Size=new System.Drawing.Size(109,28);
			buttonWeightsCSV.TabIndex=2;
			buttonWeightsCSV.Text="View as CSV...";
			buttonWeightsCSV.UseVisualStyleBackColor=true;
			buttonWeightsCSV.Click+=new System.EventHandler(buttonWeightsCSV_Click);
			//
			//buttonWeightsClip
			//
			buttonWeightsClip.Enabled=false;
			buttonWeightsClip.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(buttonWeightsClip,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(buttonWeightsClip,System.Windows.Forms.HelpNavigator.Topic);
			buttonWeightsClip.Location=new System.Drawing.Point(313,11);
			buttonWeightsClip.Name="buttonWeightsClip";
			helpProviderCompanion.SetShowHelp(buttonWeightsClip,true);
			buttonWeightsClip.Size=new System.Drawing.Size(109,28);
			buttonWeightsClip.TabIndex=1;
			buttonWeightsClip.Text="To Clipboard...";
			buttonWeightsClip.UseVisualStyleBackColor=true;
			buttonWeightsClip.Click+=new System.EventHandler(buttonWeightsClip_Click);
			//
			//labelWeightsStatus
			//
			labelWeightsStatus.AutoSize=true;
			labelWeightsStatus.FlatStyle=System.Windows.Forms.FlatStyle.System;
			labelWeightsStatus.Font=new System.Drawing.Font("Microsoft Sans Serif",7.8f,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,0);
			labelWeightsStatus.ForeColor=System.Drawing.Color.Red;
			helpProviderCompanion.SetHelpKeyword(labelWeightsStatus,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelWeightsStatus,System.Windows.Forms.HelpNavigator.Topic);
			labelWeightsStatus.Location=new System.Drawing.Point(200,17);
			labelWeightsStatus.Name="labelWeightsStatus";
			helpProviderCompanion.SetShowHelp(labelWeightsStatus,true);
			labelWeightsStatus.Size=new System.Drawing.Size(88,17);
			labelWeightsStatus.TabIndex=0;
			labelWeightsStatus.Text="Not Copied";
			labelWeightsStatus.Visible=false;
			//
			//groupBoxData
			//
			groupBoxData.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			groupBoxData.Controls.Add(labelDataName);
			groupBoxData.Controls.Add(buttonData);
			groupBoxData.Controls.Add(labelDataStatus);
			groupBoxData.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(groupBoxData,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(groupBoxData,System.Windows.Forms.HelpNavigator.Topic);
			groupBoxData.Location=new System.Drawing.Point(3,310);
			groupBoxData.Name="groupBoxData";
			helpProviderCompanion.SetShowHelp(groupBoxData,true);
			groupBoxData.Size=new System.Drawing.Size(556,63);
			groupBoxData.TabIndex=5;
			groupBoxData.TabStop=false;
			groupBoxData.Text="Data with weights added";
			//
			//labelDataName
			//
			labelDataName.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			helpProviderCompanion.SetHelpKeyword(labelDataName,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelDataName,System.Windows.Forms.HelpNavigator.Topic);
			labelDataName.Location=new System.Drawing.Point(19,42);
			labelDataName.Name="labelDataName";
			helpProviderCompanion.SetShowHelp(labelDataName,true);
			labelDataName.Size=new System.Drawing.Size(536,17);
			labelDataName.TabIndex=2;
			//
			//buttonData
			//
			buttonData.Enabled=false;
			buttonData.FlatStyle=System.Windows.Forms.FlatStyle.System;
			helpProviderCompanion.SetHelpKeyword(buttonData,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(buttonData,System.Windows.Forms.HelpNavigator.Topic);
			buttonData.Location=new System.Drawing.Point(313,11);
			buttonData.Name="buttonData";
			helpProviderCompanion.SetShowHelp(buttonData,true);
			buttonData.Size=new System.Drawing.Size(232,28);
			buttonData.TabIndex=1;
			buttonData.Text="Save data file now...";
			buttonData.UseVisualStyleBackColor=true;
			buttonData.Click+=new System.EventHandler(buttonData_Click);
			//
			//labelDataStatus
			//
			labelDataStatus.AutoSize=true;
			labelDataStatus.FlatStyle=System.Windows.Forms.FlatStyle.System;
			labelDataStatus.Font=new System.Drawing.Font("Microsoft Sans Serif",7.8f,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,0);
			labelDataStatus.ForeColor=System.Drawing.Color.Red;
			helpProviderCompanion.SetHelpKeyword(labelDataStatus,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(labelDataStatus,System.Windows.Forms.HelpNavigator.Topic);
			labelDataStatus.Location=new System.Drawing.Point(200,17);
			labelDataStatus.Name="labelDataStatus";
			helpProviderCompanion.SetShowHelp(labelDataStatus,true);
			labelDataStatus.Size=new System.Drawing.Size(83,17);
			labelDataStatus.TabIndex=0;
			labelDataStatus.Text="Not Saved";
			labelDataStatus.Visible=false;
			//
			//FormWeightSave
			//
			AutoScaleDimensions=new System.Drawing.SizeF(7f,16f);
			AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
			CancelButton=buttonCancel;
			ClientSize=new System.Drawing.Size(560,419);
			Controls.Add(groupBoxData);
			Controls.Add(groupBoxWeights);
			Controls.Add(groupBoxProject);
			Controls.Add(groupBoxStatistics);
			Controls.Add(groupBoxTargets);
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			Controls.Add(labelTitle);
			helpProviderCompanion.SetHelpKeyword(this,"Context_Help/weight_save.htm");
			helpProviderCompanion.SetHelpNavigator(this,System.Windows.Forms.HelpNavigator.Topic);
			Icon=((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			Name="FormWeightSave";
			helpProviderCompanion.SetShowHelp(this,true);
			Text="Weight Save Results";
			Load+=new System.EventHandler(FormWeightSave_Load);
			groupBoxTargets.ResumeLayout(false);
			groupBoxTargets.PerformLayout();
			groupBoxStatistics.ResumeLayout(false);
			groupBoxStatistics.PerformLayout();
			groupBoxProject.ResumeLayout(false);
			groupBoxProject.PerformLayout();
			groupBoxWeights.ResumeLayout(false);
			groupBoxWeights.PerformLayout();
			groupBoxData.ResumeLayout(false);
			groupBoxData.PerformLayout();
			ResumeLayout(false);
			PerformLayout();

	}
	#endregion
}
}
