/*
 * Shows a licence packet read from a file, unlocks its encrypted contents with a key and password
 * the user types, and writes an installed copy bound to the current user or machine. Load fills
 * the read-only boxes from the packet's plain fields, fetches the dealer's DSA key and fixes the
 * AES sizes. Unlock decrypts the pack, checks its signature with that key, then decrypts the inner
 * core and checks its expiry against the packet. List and Activate both read what Unlock stored in
 * the pack and core fields, so they only work after a successful unlock. One AES provider is
 * shared by every stage, and its Key and IV are overwritten each time.
 */
namespace VeldaTro.Britenix.Program {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using VeldaTro.Britenix.Portable.Library;
    using System.IO;
    using System.Security.Cryptography;
    using System.Xml;
    using System.Reflection;
    using System.Xml.Serialization;

    /// <summary>
    /// Window for one packet; the unlocked and activated flags decide whether closing first offers
    /// to activate the licence.
    /// </summary>
    public class FormLicencePacket : Form
    {
        /// <summary>
        /// Source of the settings font, program folder, help provider, module table and the install
        /// details searched during activation.
        /// </summary>
        Companion mainClass;
        /// <summary>
        /// Shown in the first box and passed to every log entry and to the dealer key lookup.
        /// </summary>
        public string StrFileName { get; set; }
        /// <summary>
        /// Packet being shown; ActivateLicence overwrites its Salt, Pepper, Chilli, Ginger and Pack
        /// before saving it.
        /// </summary>
        private LicencePacket lp;
        /// <summary>
        /// Dealer key returned by GetDealerKey in Load, used to check the pack's signature; null
        /// when none was found.
        /// </summary>
        private DSACryptoServiceProvider dcsp;
        /// <summary>
        /// Shared AES provider; its sizes are set once in Load and decide the salt and pepper
        /// buffer lengths, while Key and IV are reset for each decrypt or encrypt.
        /// </summary>
        private AesCryptoServiceProvider aesPack;
        /// <summary>
        /// Inner core, assigned during Unlock and read by List and Activate.
        /// </summary>
        private LicencePacket.LicenceCore lc;
        /// <summary>
        /// Decrypted pack; its Core bytes are what the signature covers, and Activate re-encrypts
        /// the whole object.
        /// </summary>
        private LicencePacket.LicencePackCore lpc;

        public LicenceDealerVersionCollection Ldvc { get; set; }
        /// <summary>
        /// Filled through the out parameter of GetNumbers and handed to the module list window.
        /// </summary>
        private int[] licenceNumbers;
        /// <summary>
        /// gotPassword and gotKey track non-blank text; unlocked is set only after every unlock
        /// check passes; activated is set once the install file is written.
        /// </summary>
        private bool gotPassword, gotKey, unlocked, activated;
        private TextBox textBoxFileName;
        private Label label1;
        private TextBox textBoxDealer;
        private TextBox textBoxCustomer;
        private TextBox textBoxLicence;
        private TextBox textBoxExpires;
        private TextBox textBoxVersion;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox textBoxPassword;
        private Label label6;
        private Button buttonUnlock;
        private TextBox textBoxKey;
        private Label labelContact;
        private Label labelCompany;
        private Label labelAddress1;
        private Label labelAddress2;
        private Label labelAddress3;
        private Label labelCountry;
        private Label labelPostcode;
        private Label labelDetails;
        private Label label7;
        private Label label8;
        private Label label9;
        private TextBox textBoxStarts;
        private Button buttonList;
        private Button buttonActivate;
        private HelpProvider helpProviderCompanion;
        private Label labelShowPassword;
        private Button buttonShow;
        private CheckBox checkBoxRoaming;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Only stores the inputs and applies the settings font; the packet is not shown until Load
        /// runs.
        /// </summary>
        public FormLicencePacket(Companion mainClassIn, string sFileNameIn, LicencePacket lpIn, LicenceDealerVersionCollection ldvcIn)
        {
            // Required designer method.
            this.InitializeComponent();
            mainClass = mainClassIn;
            this.StrFileName = sFileNameIn;
            this.lp = lpIn;
            this.Ldvc = ldvcIn;
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        
        /// <summary>
        /// Required method for Designer support -- do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLicencePacket));
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxDealer = new System.Windows.Forms.TextBox();
            this.textBoxCustomer = new System.Windows.Forms.TextBox();
            this.textBoxLicence = new System.Windows.Forms.TextBox();
            this.textBoxExpires = new System.Windows.Forms.TextBox();
            this.textBoxVersion = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.buttonUnlock = new System.Windows.Forms.Button();
            this.labelContact = new System.Windows.Forms.Label();
            this.labelCompany = new System.Windows.Forms.Label();
            this.labelAddress1 = new System.Windows.Forms.Label();
            this.labelAddress2 = new System.Windows.Forms.Label();
            this.labelAddress3 = new System.Windows.Forms.Label();
            this.labelCountry = new System.Windows.Forms.Label();
            this.labelPostcode = new System.Windows.Forms.Label();
            this.labelDetails = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxStarts = new System.Windows.Forms.TextBox();
            this.buttonList = new System.Windows.Forms.Button();
            this.buttonActivate = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonShow = new System.Windows.Forms.Button();
            this.labelShowPassword = new System.Windows.Forms.Label();
            this.checkBoxRoaming = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // textBoxFileName
            // 
            resources.ApplyResources(this.textBoxFileName, "textBoxFileName");
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxFileName, ((bool)(resources.GetObject("textBoxFileName.ShowHelp"))));
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // textBoxDealer
            // 
            resources.ApplyResources(this.textBoxDealer, "textBoxDealer");
            this.textBoxDealer.Name = "textBoxDealer";
            this.textBoxDealer.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxDealer, ((bool)(resources.GetObject("textBoxDealer.ShowHelp"))));
            // 
            // textBoxCustomer
            // 
            resources.ApplyResources(this.textBoxCustomer, "textBoxCustomer");
            this.textBoxCustomer.Name = "textBoxCustomer";
            this.textBoxCustomer.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxCustomer, ((bool)(resources.GetObject("textBoxCustomer.ShowHelp"))));
            // 
            // textBoxLicence
            // 
            resources.ApplyResources(this.textBoxLicence, "textBoxLicence");
            this.textBoxLicence.Name = "textBoxLicence";
            this.textBoxLicence.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxLicence, ((bool)(resources.GetObject("textBoxLicence.ShowHelp"))));
            // 
            // textBoxExpires
            // 
            resources.ApplyResources(this.textBoxExpires, "textBoxExpires");
            this.textBoxExpires.Name = "textBoxExpires";
            this.textBoxExpires.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxExpires, ((bool)(resources.GetObject("textBoxExpires.ShowHelp"))));
            // 
            // textBoxVersion
            // 
            resources.ApplyResources(this.textBoxVersion, "textBoxVersion");
            this.textBoxVersion.Name = "textBoxVersion";
            this.textBoxVersion.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxVersion, ((bool)(resources.GetObject("textBoxVersion.ShowHelp"))));
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // label4
            // 
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.helpProviderCompanion.SetShowHelp(this.label4, ((bool)(resources.GetObject("label4.ShowHelp"))));
            // 
            // label5
            // 
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.helpProviderCompanion.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.helpProviderCompanion.SetShowHelp(this.textBoxPassword, ((bool)(resources.GetObject("textBoxPassword.ShowHelp"))));
            this.textBoxPassword.TextChanged += new System.EventHandler(this.TextBoxPassword_TextChanged);
            // 
            // textBoxKey
            // 
            resources.ApplyResources(this.textBoxKey, "textBoxKey");
            this.textBoxKey.Name = "textBoxKey";
            this.helpProviderCompanion.SetShowHelp(this.textBoxKey, ((bool)(resources.GetObject("textBoxKey.ShowHelp"))));
            this.textBoxKey.TextChanged += new System.EventHandler(this.TextBoxKey_TextChanged);
            // 
            // label6
            // 
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.helpProviderCompanion.SetShowHelp(this.label6, ((bool)(resources.GetObject("label6.ShowHelp"))));
            // 
            // buttonUnlock
            // 
            resources.ApplyResources(this.buttonUnlock, "buttonUnlock");
            this.buttonUnlock.Name = "buttonUnlock";
            this.helpProviderCompanion.SetShowHelp(this.buttonUnlock, ((bool)(resources.GetObject("buttonUnlock.ShowHelp"))));
            this.buttonUnlock.Click += new System.EventHandler(this.ButtonUnlock_Click);
            // 
            // labelContact
            // 
            resources.ApplyResources(this.labelContact, "labelContact");
            this.labelContact.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelContact.Name = "labelContact";
            this.helpProviderCompanion.SetShowHelp(this.labelContact, ((bool)(resources.GetObject("labelContact.ShowHelp"))));
            // 
            // labelCompany
            // 
            resources.ApplyResources(this.labelCompany, "labelCompany");
            this.labelCompany.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelCompany.Name = "labelCompany";
            this.helpProviderCompanion.SetShowHelp(this.labelCompany, ((bool)(resources.GetObject("labelCompany.ShowHelp"))));
            // 
            // labelAddress1
            // 
            resources.ApplyResources(this.labelAddress1, "labelAddress1");
            this.labelAddress1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelAddress1.Name = "labelAddress1";
            this.helpProviderCompanion.SetShowHelp(this.labelAddress1, ((bool)(resources.GetObject("labelAddress1.ShowHelp"))));
            // 
            // labelAddress2
            // 
            resources.ApplyResources(this.labelAddress2, "labelAddress2");
            this.labelAddress2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelAddress2.Name = "labelAddress2";
            this.helpProviderCompanion.SetShowHelp(this.labelAddress2, ((bool)(resources.GetObject("labelAddress2.ShowHelp"))));
            // 
            // labelAddress3
            // 
            resources.ApplyResources(this.labelAddress3, "labelAddress3");
            this.labelAddress3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelAddress3.Name = "labelAddress3";
            this.helpProviderCompanion.SetShowHelp(this.labelAddress3, ((bool)(resources.GetObject("labelAddress3.ShowHelp"))));
            // 
            // labelCountry
            // 
            resources.ApplyResources(this.labelCountry, "labelCountry");
            this.labelCountry.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelCountry.Image = global::VeldaTro.Britenix.Program.Properties.Resources.ViewPassword;
            this.labelCountry.Name = "labelCountry";
            this.helpProviderCompanion.SetShowHelp(this.labelCountry, ((bool)(resources.GetObject("labelCountry.ShowHelp"))));
            // 
            // labelPostcode
            // 
            resources.ApplyResources(this.labelPostcode, "labelPostcode");
            this.labelPostcode.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelPostcode.Name = "labelPostcode";
            this.helpProviderCompanion.SetShowHelp(this.labelPostcode, ((bool)(resources.GetObject("labelPostcode.ShowHelp"))));
            // 
            // labelDetails
            // 
            resources.ApplyResources(this.labelDetails, "labelDetails");
            this.labelDetails.Name = "labelDetails";
            this.helpProviderCompanion.SetShowHelp(this.labelDetails, ((bool)(resources.GetObject("labelDetails.ShowHelp"))));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label7.Name = "label7";
            this.helpProviderCompanion.SetShowHelp(this.label7, ((bool)(resources.GetObject("label7.ShowHelp"))));
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label8.Name = "label8";
            this.helpProviderCompanion.SetShowHelp(this.label8, ((bool)(resources.GetObject("label8.ShowHelp"))));
            // 
            // label9
            // 
            this.label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.helpProviderCompanion.SetShowHelp(this.label9, ((bool)(resources.GetObject("label9.ShowHelp"))));
            // 
            // textBoxStarts
            // 
            resources.ApplyResources(this.textBoxStarts, "textBoxStarts");
            this.textBoxStarts.Name = "textBoxStarts";
            this.textBoxStarts.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxStarts, ((bool)(resources.GetObject("textBoxStarts.ShowHelp"))));
            // 
            // buttonList
            // 
            resources.ApplyResources(this.buttonList, "buttonList");
            this.buttonList.Name = "buttonList";
            this.helpProviderCompanion.SetShowHelp(this.buttonList, ((bool)(resources.GetObject("buttonList.ShowHelp"))));
            this.buttonList.Click += new System.EventHandler(this.ButtonList_Click);
            // 
            // buttonActivate
            // 
            resources.ApplyResources(this.buttonActivate, "buttonActivate");
            this.buttonActivate.Name = "buttonActivate";
            this.helpProviderCompanion.SetShowHelp(this.buttonActivate, ((bool)(resources.GetObject("buttonActivate.ShowHelp"))));
            this.buttonActivate.Click += new System.EventHandler(this.ButtonActivate_Click);
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // buttonShow
            // 
            this.buttonShow.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.buttonShow.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.buttonShow, "buttonShow");
            this.buttonShow.Image = global::VeldaTro.Britenix.Program.Properties.Resources.ViewPassword;
            this.buttonShow.Name = "buttonShow";
            this.helpProviderCompanion.SetShowHelp(this.buttonShow, ((bool)(resources.GetObject("buttonShow.ShowHelp"))));
            this.buttonShow.UseVisualStyleBackColor = true;
            // 
            // labelShowPassword
            // 
            resources.ApplyResources(this.labelShowPassword, "labelShowPassword");
            this.labelShowPassword.Name = "labelShowPassword";
            // 
            // checkBoxRoaming
            // 
            resources.ApplyResources(this.checkBoxRoaming, "checkBoxRoaming");
            this.checkBoxRoaming.Name = "checkBoxRoaming";
            this.checkBoxRoaming.UseVisualStyleBackColor = true;
            // 
            // FormLicencePacket
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxRoaming);
            this.Controls.Add(this.buttonShow);
            this.Controls.Add(this.labelShowPassword);
            this.Controls.Add(this.buttonActivate);
            this.Controls.Add(this.buttonList);
            this.Controls.Add(this.textBoxStarts);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.labelDetails);
            this.Controls.Add(this.labelPostcode);
            this.Controls.Add(this.labelCountry);
            this.Controls.Add(this.labelAddress3);
            this.Controls.Add(this.labelAddress2);
            this.Controls.Add(this.labelAddress1);
            this.Controls.Add(this.labelCompany);
            this.Controls.Add(this.labelContact);
            this.Controls.Add(this.buttonUnlock);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxVersion);
            this.Controls.Add(this.textBoxExpires);
            this.Controls.Add(this.textBoxLicence);
            this.Controls.Add(this.textBoxCustomer);
            this.Controls.Add(this.textBoxDealer);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxFileName);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MinimizeBox = false;
            this.Name = "FormLicencePacket";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormLicencePacket_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// These handlers are attached here, at load time, instead of in InitializeComponent.
        /// </summary>
        private void FormLicencePacket_Load(object sender, System.EventArgs e)
        {
            this.Closing += new System.ComponentModel.CancelEventHandler(Closing_Click);
            buttonShow.MouseDown += new System.Windows.Forms.MouseEventHandler(ButtonShow_MouseDown);
            buttonShow.MouseUp += new System.Windows.Forms.MouseEventHandler(ButtonShow_MouseUp);
            this.textBoxFileName.Text = StrFileName;
            // These values come from the unencrypted part of the packet, so they are visible
            // before anything is unlocked.
            this.textBoxDealer.Text = lp.Dealer;
            this.textBoxCustomer.Text = lp.Customer;
            this.textBoxLicence.Text = lp.Licence;
            this.textBoxVersion.Text = lp.LicenceVersion.ToString();
            this.textBoxExpires.Text = lp.Expires.ToShortDateString();
            EntryLog entryLogHere = new EntryLog(AllTexts.INF_Log_Licence, StrFileName);
            // Any messages gathered while looking up the dealer key go into entryLogHere and are
            // shown in a modeless log window owned by this form.
            dcsp = Companion.GetDealerKey(StrFileName, lp, entryLogHere, this.Ldvc, mainClass.sProgramFolder);
            if (entryLogHere.HasContents) {
                FormLog formLog = new FormLog(mainClass, entryLogHere, null);
                this.AddOwnedForm(formLog);
                formLog.Show();
            }
            // A missing dealer key is reported, but the form stays open.
            if (dcsp == null) {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_Unlock, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Fixed sizes matter later: a 256-bit key would mean a 32-byte salt buffer and 32
            // derived key bytes, and a 128-bit block would mean a 16-byte pepper buffer and IV.
            aesPack = new AesCryptoServiceProvider();
            aesPack.KeySize = EntryConstants.KeySizePackage;
            aesPack.BlockSize = EntryConstants.BlockSizePackage;
        }

        /// <summary>
        /// Press and hold reveals the password in a label; releasing the button clears it.
        /// </summary>
        private void ButtonShow_MouseDown(object sender, MouseEventArgs e)
        {
            labelShowPassword.Text = textBoxPassword.Text;
        }

        private void ButtonShow_MouseUp(object sender, MouseEventArgs e)
        {
            labelShowPassword.Text = "";
        }
        /// <summary>
        /// The form will close, but if the licence was unlocked and not activated then give the
        /// chance to activate the licence.
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">Cancel flag</param>
        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Choosing Yes cancels this close and queues ActivateLicence through BeginInvoke, so
            // it runs after this handler returns; a successful activation calls Close again, and
            // with activated now true the form closes without asking.
            if (unlocked && (!activated)) {
                if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(AllTexts.QUE_Licence_NotActivated, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)) {
                    e.Cancel = true;
                    BeginInvoke(new MethodInvoker(this.ActivateLicence));
                    return;
                }
            }
            // Skipped on the Yes path, where the form stays open.
            if (Owner != null) {
                this.Owner.Activate();
            }
        }

        /// <summary>
        /// When there is password text enable the Unlock button if there is key text as well.
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void TextBoxPassword_TextChanged(object sender, System.EventArgs e)
        {
            // Trim means text made only of spaces does not count as a password.
            gotPassword = (textBoxPassword.Text.Trim().Length > 0);
            buttonUnlock.Enabled = (gotPassword && gotKey);
        }

        /// <summary>
        /// When there is key text enable the Unlock button if there is password text as well.
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void TextBoxKey_TextChanged(object sender, System.EventArgs e)
        {
            gotKey = (textBoxKey.Text.Trim().Length > 0);
            buttonUnlock.Enabled = (gotPassword && gotKey);
        }

        /// <summary>
        /// Uses password and key entered by user to unlock the contents of the licence.
        /// First checks to see that the licence was not tampered with by verifying
        /// the hash of the options using the public key of the dealer.
        /// Then if not tampered checks that the expiry date matches the licence.
        /// If the licence is valid the List and Activate buttons are enabled.
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void ButtonUnlock_Click(object sender, System.EventArgs e)
        {
            // The outer catch handles errors outside the two inner blocks, such as bad base64 in
            // the salt or pepper, or a null dealer key.
            try {
                FromBase64Transform fromBase64 = new System.Security.Cryptography.FromBase64Transform();
                #region Decrypt Key
                // The salt is stored as base64 text; only the first KeySize/8 decoded bytes are
                // read into the buffer.
                byte[] salt = new byte[aesPack.KeySize / 8];
                CryptoStream cryptoStreamSalt = new CryptoStream(new MemoryStream(lp.Salt),
                    fromBase64, 
                    System.Security.Cryptography.CryptoStreamMode.Read);
                cryptoStreamSalt.Read(salt, 0, salt.Length);
                cryptoStreamSalt.Close();
                #endregion
                #region Decrypt IV
                byte[] pepper = new byte[aesPack.BlockSize / 8];
                CryptoStream cryptoStreamPepper = new CryptoStream(new MemoryStream(lp.Pepper),
                    fromBase64,
                    System.Security.Cryptography.CryptoStreamMode.Read);
                cryptoStreamPepper.Read(pepper, 0, pepper.Length);
                cryptoStreamPepper.Close();
                #endregion
                // Key text is trimmed, stripped of spaces and uppercased, so "ab cd" and "ABCD"
                // derive the same AES key. The IV comes from the password text, normalised the
                // same way, together with the pepper.
                System.Security.Cryptography.PasswordDeriveBytes pdbKey = new PasswordDeriveBytes(textBoxKey.Text.Trim().Replace(" ", "").ToUpper(), salt);
                aesPack.Key = pdbKey.GetBytes(aesPack.KeySize / 8);
                System.Security.Cryptography.PasswordDeriveBytes pdbPassword = new PasswordDeriveBytes(textBoxPassword.Text.Trim().Replace(" ", "").ToUpper(), pepper);
                aesPack.IV = pdbPassword.GetBytes(aesPack.BlockSize / 8);
                // Cleared first so a failed attempt leaves no pack from an earlier try.
                this.lpc = null;
                try {
                    // Reads lp.Pack through base64 decoding and then AES decryption straight into
                    // the XML serializer. A wrong key or password shows up as a decrypt or XML
                    // error, gives the unlock error and leaves unlocked false.
                    CryptoStream csPackD = new CryptoStream(
                        new System.Security.Cryptography.CryptoStream(
                            new System.IO.MemoryStream(lp.Pack), fromBase64, CryptoStreamMode.Read),
                        aesPack.CreateDecryptor(), CryptoStreamMode.Read);
                    System.Xml.Serialization.XmlSerializer serPack = new System.Xml.Serialization.XmlSerializer(typeof(LicencePacket.LicencePackCore));
                    this.lpc = (LicencePacket.LicencePackCore)serPack.Deserialize(csPackD);
                } catch {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_Unlock, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The dealer's public key checks the Test signature over the Core bytes as they
                // are still encrypted, before they are decrypted.
                if (!this.dcsp.VerifyData(this.lpc.Core, this.lpc.Test)) {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_Fail, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                this.lc = null;
                // The second stage uses no user input. The key comes from Dealer and Licence, and
                // the IV from Customer and ShippingRelease, with spaces removed and the same salt
                // and pepper. Changing those plain fields in the file therefore makes the core
                // fail to decrypt.
                System.Security.Cryptography.PasswordDeriveBytes pdbCoreKey = new PasswordDeriveBytes(lp.Dealer.Replace(" ", "") + lp.Licence.Replace(" ", ""), salt);
                aesPack.Key = pdbCoreKey.GetBytes(aesPack.KeySize / 8);
                System.Security.Cryptography.PasswordDeriveBytes pdbCoreIV = new PasswordDeriveBytes(lp.Customer.Replace(" ", "") + lp.ShippingRelease.Replace(" ", ""), pepper);
                aesPack.IV = pdbCoreIV.GetBytes(aesPack.BlockSize / 8);
                try {
                    CryptoStream csPackD = new CryptoStream(
                        new System.Security.Cryptography.CryptoStream(
                            new System.IO.MemoryStream(lpc.Core), fromBase64, CryptoStreamMode.Read),
                        aesPack.CreateDecryptor(), CryptoStreamMode.Read);
                    System.Xml.Serialization.XmlSerializer serCore = new System.Xml.Serialization.XmlSerializer(typeof(LicencePacket.LicenceCore));
                    this.lc = (LicencePacket.LicenceCore)serCore.Deserialize(csPackD);
                } catch (Exception ex) {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_Fail + ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The expiry inside the signed core must equal the plain Expires shown in the
                // form, or the licence is rejected.
                if (lc.Until != lp.Expires) {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_Fail, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Disabling Unlock keeps a second attempt from replacing lc and lpc after success;
                // List and Activate become usable only from here.
                unlocked = true;
                buttonUnlock.Enabled = false;
                this.labelContact.Text = lc.Contact;
                this.labelCompany.Text = lc.Company;
                this.labelAddress1.Text = lc.Address1;
                this.labelAddress2.Text = lc.Address2;
                this.labelAddress3.Text = lc.Address3;
                this.labelCountry.Text = lc.Country;
                this.labelPostcode.Text = lc.Postcode;
                this.labelDetails.Text = lc.Details;
                this.textBoxStarts.Text = lc.Start.ToShortDateString();
                buttonList.Enabled = true;
                this.buttonActivate.Enabled = true;
            } catch (System.Exception ex) {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_Fail, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Windows.Forms.MessageBox.Show(ex.Message,AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
 
        /// <summary>
        /// Uses lc from a successful unlock. GetNumbers turns its Numbers into licenceNumbers
        /// against the Module table, and any log entries are shown before the modal module list
        /// opens.
        /// </summary>
        private void ButtonList_Click(object sender, System.EventArgs e)
        {
            EntryLog entryLogHere = new EntryLog(AllTexts.INF_Log_Licence, StrFileName);
            Companion.GetNumbers(entryLogHere, StrFileName, mainClass.dsModuleList.Tables["Module"], lc.Numbers, out licenceNumbers);
            if (entryLogHere.HasContents) {
                FormLog formLog = new FormLog(mainClass, entryLogHere, null);
                this.AddOwnedForm(formLog);
                formLog.Show();
            }
            FormLicensedModules formLicensedModules = new FormLicensedModules(mainClass, StrFileName, mainClass.dsModuleList.Tables["Module"], licenceNumbers);
            this.AddOwnedForm(formLicensedModules);
            formLicensedModules.ShowDialog();
        }

        private void ButtonActivate_Click(object sender, System.EventArgs e)
        {
            this.ActivateLicence();
        }

        /// <summary>
        /// Re-encrypts the unlocked pack for this user or machine and saves the whole packet as
        /// XML; on success it marks the licence activated and closes the form.
        /// </summary>
        private void ActivateLicence()
        {
            bool success = false;
            try {
                string sUserName = null;
                string sLicenceFolder = null;
                // Roaming binds the licence to the user name and the per-user application data
                // folder; otherwise it binds to the machine name and the folder shared by all
                // users. That name later becomes part of the pack key.
                if (this.checkBoxRoaming.Checked) {
                    sUserName = System.Environment.UserName;
                    sLicenceFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), AllTexts.CON_Author_Name);
                } else {
                    sUserName = System.Environment.MachineName;
                    sLicenceFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), AllTexts.CON_Author_Name);
                }
                // The folder is made as a subdirectory of its parent; on failure both messages are
                // shown and nothing is written.
                if (!Directory.Exists(sLicenceFolder)) {
                    try {
                        DirectoryInfo directoryInfoCopy = new DirectoryInfo(Path.GetDirectoryName(sLicenceFolder));
                        directoryInfoCopy.CreateSubdirectory(AllTexts.CON_Author_Name);
                    } catch (Exception ex) {
                        System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_Folder + " " + sLicenceFolder, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                string sSavePath = sLicenceFolder;
                // For example Dealer "D", Customer "C", Licence "L" and version 2 give
                // "D_C_L_2_Licence_installed.xml".
                string sName = lp.Dealer + "_" + lp.Customer + "_" + lp.Licence + "_" + lp.LicenceVersion.ToString();
                string sSaveFile = Path.Combine(sSavePath, sName + "_Licence_installed.xml");
                // The original salt and pepper move to Chilli and Ginger, and the core's Chilli
                // and Ginger become the new Salt and Pepper used below. This happens before the
                // write, so lp keeps the swapped values even if saving fails.
                lp.Chilli = lp.Salt;
                lp.Ginger = lp.Pepper;
                lp.Salt = lc.Chilli;
                lp.Pepper = lc.Ginger;
                #region Create Install File
                XmlTextWriter xmlWriter = null;
                try {
                    #region Find installation AES
                    AesCryptoServiceProvider aesInstall = null;
                    // The install AES is chosen by matching Version to ShippingRelease; if several
                    // match, the last wins. Sizes come from hex length at 4 bits per character, so
                    // 64 hex characters give a 256-bit key.
                    foreach (LicenceInstallDetails lid in mainClass.lidc) {
                        if (string.Compare(lid.Version, lp.ShippingRelease) == 0) {
                            aesInstall = new AesCryptoServiceProvider();
                            aesInstall.KeySize = lid.Key.Length * 4;
                            aesInstall.BlockSize = lid.IV.Length * 4;
                            aesInstall.Key = HandleRandom.GetBytesFromHexString(lid.Key);
                            aesInstall.IV = HandleRandom.GetBytesFromHexString(lid.IV);
                        }
                    }
                    #endregion
                    #region Encrypt Pack
                    ToBase64Transform toBase64 = new ToBase64Transform();
                    FromBase64Transform fromBase64 = new FromBase64Transform();
                    #region Encrypt for Key
                    // Decoded from the core's Chilli and Ginger, the same values just placed in
                    // lp.Salt and lp.Pepper.
                    byte[] salt = new byte[aesPack.KeySize / 8];
                    CryptoStream cryptoStreamSalt = new CryptoStream(new MemoryStream(lc.Chilli),
                        fromBase64,
                        System.Security.Cryptography.CryptoStreamMode.Read);
                    cryptoStreamSalt.Read(salt, 0, salt.Length);
                    cryptoStreamSalt.Close();
                    #endregion
                    #region Encrypt for IV
                    byte[] pepper = new byte[aesPack.BlockSize / 8];
                    CryptoStream cryptoStreamPepper = new CryptoStream(new MemoryStream(lc.Ginger),
                        fromBase64,
                        System.Security.Cryptography.CryptoStreamMode.Read);
                    cryptoStreamPepper.Read(pepper, 0, pepper.Length);
                    cryptoStreamPepper.Close();
                    #endregion
                    // Unlike Unlock, these texts are not trimmed or uppercased: the key uses the
                    // user or machine name plus Customer, and the IV uses Licence plus Dealer.
                    System.Security.Cryptography.PasswordDeriveBytes pdbPackKey = new PasswordDeriveBytes(sUserName + lp.Customer, salt);
                    aesPack.Key = pdbPackKey.GetBytes(aesPack.KeySize / 8);
                    System.Security.Cryptography.PasswordDeriveBytes pdbPackIV = new PasswordDeriveBytes(lp.Licence + lp.Dealer, pepper);
                    aesPack.IV = pdbPackIV.GetBytes(aesPack.BlockSize / 8);
                    MemoryStream miStream = new MemoryStream();
                    // Writing to the outer stream encrypts with aesPack, then with the install
                    // AES, then base64-encodes into miStream. FlushFinalBlock must come before
                    // ToArray, or the final padded block would be missing from lp.Pack.
                    CryptoStream csPack = new CryptoStream(
                        new System.Security.Cryptography.CryptoStream(
                            new System.Security.Cryptography.CryptoStream(
                                miStream, toBase64, CryptoStreamMode.Write),
                                aesInstall.CreateEncryptor(), CryptoStreamMode.Write),
                            aesPack.CreateEncryptor(), CryptoStreamMode.Write);
                    System.Xml.Serialization.XmlSerializer serPack = new System.Xml.Serialization.XmlSerializer(lpc.GetType());
                    serPack.Serialize(csPack, lpc);
                    csPack.FlushFinalBlock();
                    lp.Pack = miStream.ToArray();
                    #endregion
                    // FileMode.Create replaces an existing file of the same name; the packet is
                    // written as UTF-8 XML with no indentation.
                    xmlWriter = new XmlTextWriter(new FileStream(sSaveFile, FileMode.Create, FileAccess.Write), System.Text.Encoding.UTF8);
                    xmlWriter.Formatting = Formatting.None;
                    System.Xml.Serialization.XmlSerializer serDealers = new System.Xml.Serialization.XmlSerializer(typeof(LicencePacket));
                    serDealers.Serialize(xmlWriter, lp);
                    xmlWriter.Close();
                    // Setting it to null after a normal close keeps the finally block from closing
                    // it twice.
                    xmlWriter = null;
                    success = true;
                } catch (System.Exception ex) {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_File + " " + sSaveFile, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Error);
                } finally {
                    if (xmlWriter != null) {
                        xmlWriter.Close();
                    }
                }
                #endregion
                // activated is set before Close so Closing_Click does not offer activation again.
                if (success) {
                    this.activated = true;
                    System.Windows.Forms.MessageBox.Show(sSaveFile, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                }
            } catch (System.Exception ex) {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_File, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
