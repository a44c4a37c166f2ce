namespace BIMReview
{
    partial class BrivoRixSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrivoRixSettingsForm));
            this.mLANRadioButton = new System.Windows.Forms.RadioButton();
            this.mWebRadioButton = new System.Windows.Forms.RadioButton();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mServerLabel = new System.Windows.Forms.Label();
            this.mServerCombo = new System.Windows.Forms.ComboBox();
            this.mDatabaseLabel = new System.Windows.Forms.Label();
            this.mDatabaseCombo = new System.Windows.Forms.ComboBox();
            this.mSecurityCheckBox = new System.Windows.Forms.CheckBox();
            this.mUsernameTextbox = new System.Windows.Forms.TextBox();
            this.mPasswordTextbox = new System.Windows.Forms.TextBox();
            this.mUsernameLabel = new System.Windows.Forms.Label();
            this.mPasswordLabel = new System.Windows.Forms.Label();
            this.mAddressLabel = new System.Windows.Forms.Label();
            this.mAddressTextbox = new System.Windows.Forms.TextBox();
            this.mProxyCheckBox = new System.Windows.Forms.CheckBox();
            this.mProxyServerTextbox = new System.Windows.Forms.TextBox();
            this.mProxyUsernameTextbox = new System.Windows.Forms.TextBox();
            this.mProxyPasswordTextbox = new System.Windows.Forms.TextBox();
            this.mProxyDomainTextbox = new System.Windows.Forms.TextBox();
            this.mProxyServerLabel = new System.Windows.Forms.Label();
            this.mProxyUsernameLabel = new System.Windows.Forms.Label();
            this.mProxyPasswordLabel = new System.Windows.Forms.Label();
            this.mProxyDomainLabel = new System.Windows.Forms.Label();
            this.mContractLabel = new System.Windows.Forms.Label();
            this.mContractCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // mLANRadioButton
            // 
            this.mLANRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mLANRadioButton, null);
            this.structuresExtender.SetAttributeTypeName(this.mLANRadioButton, null);
            this.structuresExtender.SetBindPropertyName(this.mLANRadioButton, null);
            this.mLANRadioButton.Checked = true;
            this.mLANRadioButton.Location = new System.Drawing.Point(12, 12);
            this.mLANRadioButton.Name = "mLANRadioButton";
            this.mLANRadioButton.Size = new System.Drawing.Size(490, 18);
            this.mLANRadioButton.TabIndex = 2;
            this.mLANRadioButton.TabStop = true;
            this.mLANRadioButton.Text = "Use LAN (SQL Server Direct)";
            this.mLANRadioButton.UseVisualStyleBackColor = true;
            this.mLANRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // mWebRadioButton
            // 
            this.mWebRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mWebRadioButton, null);
            this.structuresExtender.SetAttributeTypeName(this.mWebRadioButton, null);
            this.structuresExtender.SetBindPropertyName(this.mWebRadioButton, null);
            this.mWebRadioButton.Location = new System.Drawing.Point(12, 172);
            this.mWebRadioButton.Name = "mWebRadioButton";
            this.mWebRadioButton.Size = new System.Drawing.Size(490, 18);
            this.mWebRadioButton.TabIndex = 9;
            this.mWebRadioButton.Text = "Use XML Web Service (ex: http://myservername)";
            this.mWebRadioButton.UseVisualStyleBackColor = true;
            this.mWebRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mCancelButton, null);
            this.structuresExtender.SetAttributeTypeName(this.mCancelButton, null);
            this.structuresExtender.SetBindPropertyName(this.mCancelButton, null);
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(427, 387);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 17;
            this.mCancelButton.Text = "Cancel";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mOKButton, null);
            this.structuresExtender.SetAttributeTypeName(this.mOKButton, null);
            this.structuresExtender.SetBindPropertyName(this.mOKButton, null);
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(346, 387);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 16;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // mServerLabel
            // 
            this.structuresExtender.SetAttributeName(this.mServerLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mServerLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mServerLabel, null);
            this.mServerLabel.Location = new System.Drawing.Point(12, 34);
            this.mServerLabel.Name = "mServerLabel";
            this.mServerLabel.Size = new System.Drawing.Size(128, 23);
            this.mServerLabel.TabIndex = 5;
            this.mServerLabel.Text = "Server";
            this.mServerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mServerCombo
            // 
            this.mServerCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mServerCombo, null);
            this.structuresExtender.SetAttributeTypeName(this.mServerCombo, null);
            this.structuresExtender.SetBindPropertyName(this.mServerCombo, null);
            this.mServerCombo.FormattingEnabled = true;
            this.mServerCombo.Location = new System.Drawing.Point(146, 36);
            this.mServerCombo.Name = "mServerCombo";
            this.mServerCombo.Size = new System.Drawing.Size(356, 21);
            this.mServerCombo.TabIndex = 3;
            this.mServerCombo.DropDown += new System.EventHandler(this.ServerCombo_DropDown);
            // 
            // mDatabaseLabel
            // 
            this.structuresExtender.SetAttributeName(this.mDatabaseLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mDatabaseLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mDatabaseLabel, null);
            this.mDatabaseLabel.Location = new System.Drawing.Point(12, 61);
            this.mDatabaseLabel.Name = "mDatabaseLabel";
            this.mDatabaseLabel.Size = new System.Drawing.Size(128, 23);
            this.mDatabaseLabel.TabIndex = 4;
            this.mDatabaseLabel.Text = "Database";
            this.mDatabaseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mDatabaseCombo
            // 
            this.mDatabaseCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mDatabaseCombo, null);
            this.structuresExtender.SetAttributeTypeName(this.mDatabaseCombo, null);
            this.structuresExtender.SetBindPropertyName(this.mDatabaseCombo, null);
            this.mDatabaseCombo.FormattingEnabled = true;
            this.mDatabaseCombo.Location = new System.Drawing.Point(146, 63);
            this.mDatabaseCombo.Name = "mDatabaseCombo";
            this.mDatabaseCombo.Size = new System.Drawing.Size(356, 21);
            this.mDatabaseCombo.TabIndex = 4;
            this.mDatabaseCombo.DropDown += new System.EventHandler(this.DatabaseCombo_DropDown);
            // 
            // mSecurityCheckBox
            // 
            this.structuresExtender.SetAttributeName(this.mSecurityCheckBox, null);
            this.structuresExtender.SetAttributeTypeName(this.mSecurityCheckBox, null);
            this.structuresExtender.SetBindPropertyName(this.mSecurityCheckBox, null);
            this.mSecurityCheckBox.Location = new System.Drawing.Point(146, 90);
            this.mSecurityCheckBox.Name = "mSecurityCheckBox";
            this.mSecurityCheckBox.Size = new System.Drawing.Size(104, 24);
            this.mSecurityCheckBox.TabIndex = 5;
            this.mSecurityCheckBox.Text = "SQL Security";
            this.mSecurityCheckBox.UseVisualStyleBackColor = true;
            this.mSecurityCheckBox.CheckedChanged += new System.EventHandler(this.SecurityCheckBox_CheckedChanged);
            // 
            // mUsernameTextbox
            // 
            this.mUsernameTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mUsernameTextbox, null);
            this.structuresExtender.SetAttributeTypeName(this.mUsernameTextbox, null);
            this.structuresExtender.SetBindPropertyName(this.mUsernameTextbox, null);
            this.mUsernameTextbox.Location = new System.Drawing.Point(146, 120);
            this.mUsernameTextbox.Name = "mUsernameTextbox";
            this.mUsernameTextbox.Size = new System.Drawing.Size(356, 20);
            this.mUsernameTextbox.TabIndex = 7;
            // 
            // mPasswordTextbox
            // 
            this.mPasswordTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mPasswordTextbox, null);
            this.structuresExtender.SetAttributeTypeName(this.mPasswordTextbox, null);
            this.structuresExtender.SetBindPropertyName(this.mPasswordTextbox, null);
            this.mPasswordTextbox.Location = new System.Drawing.Point(146, 146);
            this.mPasswordTextbox.Name = "mPasswordTextbox";
            this.mPasswordTextbox.PasswordChar = '*';
            this.mPasswordTextbox.Size = new System.Drawing.Size(356, 20);
            this.mPasswordTextbox.TabIndex = 8;
            // 
            // mUsernameLabel
            // 
            this.structuresExtender.SetAttributeName(this.mUsernameLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mUsernameLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mUsernameLabel, null);
            this.mUsernameLabel.Location = new System.Drawing.Point(12, 118);
            this.mUsernameLabel.Name = "mUsernameLabel";
            this.mUsernameLabel.Size = new System.Drawing.Size(128, 23);
            this.mUsernameLabel.TabIndex = 4;
            this.mUsernameLabel.Text = "SQL Username";
            this.mUsernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mPasswordLabel
            // 
            this.structuresExtender.SetAttributeName(this.mPasswordLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mPasswordLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mPasswordLabel, null);
            this.mPasswordLabel.Location = new System.Drawing.Point(12, 144);
            this.mPasswordLabel.Name = "mPasswordLabel";
            this.mPasswordLabel.Size = new System.Drawing.Size(128, 23);
            this.mPasswordLabel.TabIndex = 4;
            this.mPasswordLabel.Text = "SQL Password";
            this.mPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mAddressLabel
            // 
            this.structuresExtender.SetAttributeName(this.mAddressLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mAddressLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mAddressLabel, null);
            this.mAddressLabel.Location = new System.Drawing.Point(12, 193);
            this.mAddressLabel.Name = "mAddressLabel";
            this.mAddressLabel.Size = new System.Drawing.Size(128, 23);
            this.mAddressLabel.TabIndex = 4;
            this.mAddressLabel.Text = "Address";
            this.mAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mAddressTextbox
            // 
            this.mAddressTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mAddressTextbox, null);
            this.structuresExtender.SetAttributeTypeName(this.mAddressTextbox, null);
            this.structuresExtender.SetBindPropertyName(this.mAddressTextbox, null);
            this.mAddressTextbox.Location = new System.Drawing.Point(146, 195);
            this.mAddressTextbox.Name = "mAddressTextbox";
            this.mAddressTextbox.Size = new System.Drawing.Size(356, 20);
            this.mAddressTextbox.TabIndex = 10;
            // 
            // mProxyCheckBox
            // 
            this.structuresExtender.SetAttributeName(this.mProxyCheckBox, null);
            this.structuresExtender.SetAttributeTypeName(this.mProxyCheckBox, null);
            this.structuresExtender.SetBindPropertyName(this.mProxyCheckBox, null);
            this.mProxyCheckBox.Location = new System.Drawing.Point(146, 222);
            this.mProxyCheckBox.Name = "mProxyCheckBox";
            this.mProxyCheckBox.Size = new System.Drawing.Size(358, 24);
            this.mProxyCheckBox.TabIndex = 11;
            this.mProxyCheckBox.Text = "Use Proxy";
            this.mProxyCheckBox.UseVisualStyleBackColor = true;
            this.mProxyCheckBox.CheckedChanged += new System.EventHandler(this.ProxyCheckBox_CheckedChanged);
            // 
            // mProxyServerTextbox
            // 
            this.mProxyServerTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mProxyServerTextbox, null);
            this.structuresExtender.SetAttributeTypeName(this.mProxyServerTextbox, null);
            this.structuresExtender.SetBindPropertyName(this.mProxyServerTextbox, null);
            this.mProxyServerTextbox.Location = new System.Drawing.Point(146, 252);
            this.mProxyServerTextbox.Name = "mProxyServerTextbox";
            this.mProxyServerTextbox.Size = new System.Drawing.Size(356, 20);
            this.mProxyServerTextbox.TabIndex = 12;
            // 
            // mProxyUsernameTextbox
            // 
            this.mProxyUsernameTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mProxyUsernameTextbox, null);
            this.structuresExtender.SetAttributeTypeName(this.mProxyUsernameTextbox, null);
            this.structuresExtender.SetBindPropertyName(this.mProxyUsernameTextbox, null);
            this.mProxyUsernameTextbox.Location = new System.Drawing.Point(146, 278);
            this.mProxyUsernameTextbox.Name = "mProxyUsernameTextbox";
            this.mProxyUsernameTextbox.Size = new System.Drawing.Size(356, 20);
            this.mProxyUsernameTextbox.TabIndex = 13;
            // 
            // mProxyPasswordTextbox
            // 
            this.mProxyPasswordTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mProxyPasswordTextbox, null);
            this.structuresExtender.SetAttributeTypeName(this.mProxyPasswordTextbox, null);
            this.structuresExtender.SetBindPropertyName(this.mProxyPasswordTextbox, null);
            this.mProxyPasswordTextbox.Location = new System.Drawing.Point(146, 304);
            this.mProxyPasswordTextbox.Name = "mProxyPasswordTextbox";
            this.mProxyPasswordTextbox.PasswordChar = '*';
            this.mProxyPasswordTextbox.Size = new System.Drawing.Size(356, 20);
            this.mProxyPasswordTextbox.TabIndex = 14;
            // 
            // mProxyDomainTextbox
            // 
            this.mProxyDomainTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mProxyDomainTextbox, null);
            this.structuresExtender.SetAttributeTypeName(this.mProxyDomainTextbox, null);
            this.structuresExtender.SetBindPropertyName(this.mProxyDomainTextbox, null);
            this.mProxyDomainTextbox.Location = new System.Drawing.Point(146, 330);
            this.mProxyDomainTextbox.Name = "mProxyDomainTextbox";
            this.mProxyDomainTextbox.Size = new System.Drawing.Size(356, 20);
            this.mProxyDomainTextbox.TabIndex = 15;
            // 
            // mProxyServerLabel
            // 
            this.structuresExtender.SetAttributeName(this.mProxyServerLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mProxyServerLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mProxyServerLabel, null);
            this.mProxyServerLabel.Location = new System.Drawing.Point(12, 250);
            this.mProxyServerLabel.Name = "mProxyServerLabel";
            this.mProxyServerLabel.Size = new System.Drawing.Size(128, 23);
            this.mProxyServerLabel.TabIndex = 4;
            this.mProxyServerLabel.Text = "Proxy Server";
            this.mProxyServerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mProxyUsernameLabel
            // 
            this.structuresExtender.SetAttributeName(this.mProxyUsernameLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mProxyUsernameLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mProxyUsernameLabel, null);
            this.mProxyUsernameLabel.Location = new System.Drawing.Point(12, 276);
            this.mProxyUsernameLabel.Name = "mProxyUsernameLabel";
            this.mProxyUsernameLabel.Size = new System.Drawing.Size(128, 23);
            this.mProxyUsernameLabel.TabIndex = 4;
            this.mProxyUsernameLabel.Text = "Proxy Username";
            this.mProxyUsernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mProxyPasswordLabel
            // 
            this.structuresExtender.SetAttributeName(this.mProxyPasswordLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mProxyPasswordLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mProxyPasswordLabel, null);
            this.mProxyPasswordLabel.Location = new System.Drawing.Point(12, 302);
            this.mProxyPasswordLabel.Name = "mProxyPasswordLabel";
            this.mProxyPasswordLabel.Size = new System.Drawing.Size(128, 23);
            this.mProxyPasswordLabel.TabIndex = 4;
            this.mProxyPasswordLabel.Text = "Proxy Password";
            this.mProxyPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mProxyDomainLabel
            // 
            this.structuresExtender.SetAttributeName(this.mProxyDomainLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mProxyDomainLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mProxyDomainLabel, null);
            this.mProxyDomainLabel.Location = new System.Drawing.Point(12, 328);
            this.mProxyDomainLabel.Name = "mProxyDomainLabel";
            this.mProxyDomainLabel.Size = new System.Drawing.Size(128, 23);
            this.mProxyDomainLabel.TabIndex = 4;
            this.mProxyDomainLabel.Text = "Proxy Domain";
            this.mProxyDomainLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mContractLabel
            // 
            this.structuresExtender.SetAttributeName(this.mContractLabel, null);
            this.structuresExtender.SetAttributeTypeName(this.mContractLabel, null);
            this.structuresExtender.SetBindPropertyName(this.mContractLabel, null);
            this.mContractLabel.Location = new System.Drawing.Point(12, 354);
            this.mContractLabel.Name = "mContractLabel";
            this.mContractLabel.Size = new System.Drawing.Size(128, 23);
            this.mContractLabel.TabIndex = 5;
            this.mContractLabel.Text = "Contract";
            this.mContractLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mContractCombo
            // 
            this.mContractCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mContractCombo, null);
            this.structuresExtender.SetAttributeTypeName(this.mContractCombo, null);
            this.structuresExtender.SetBindPropertyName(this.mContractCombo, null);
            this.mContractCombo.FormattingEnabled = true;
            this.mContractCombo.Location = new System.Drawing.Point(146, 356);
            this.mContractCombo.Name = "mContractCombo";
            this.mContractCombo.Size = new System.Drawing.Size(356, 21);
            this.mContractCombo.TabIndex = 18;
            this.mContractCombo.DropDown += new System.EventHandler(this.ContractCombo_DropDown);
            // 
            // BrivoRixSettingsForm
            // 
            this.structuresExtender.SetAttributeName(this, null);
            this.structuresExtender.SetAttributeTypeName(this, null);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.structuresExtender.SetBindPropertyName(this, null);
            this.ClientSize = new System.Drawing.Size(514, 421);
            this.Controls.Add(this.mContractCombo);
            this.Controls.Add(this.mPasswordTextbox);
            this.Controls.Add(this.mProxyDomainTextbox);
            this.Controls.Add(this.mProxyPasswordTextbox);
            this.Controls.Add(this.mProxyUsernameTextbox);
            this.Controls.Add(this.mProxyServerTextbox);
            this.Controls.Add(this.mAddressTextbox);
            this.Controls.Add(this.mUsernameTextbox);
            this.Controls.Add(this.mProxyCheckBox);
            this.Controls.Add(this.mSecurityCheckBox);
            this.Controls.Add(this.mContractLabel);
            this.Controls.Add(this.mServerLabel);
            this.Controls.Add(this.mServerCombo);
            this.Controls.Add(this.mProxyDomainLabel);
            this.Controls.Add(this.mProxyPasswordLabel);
            this.Controls.Add(this.mProxyUsernameLabel);
            this.Controls.Add(this.mProxyServerLabel);
            this.Controls.Add(this.mAddressLabel);
            this.Controls.Add(this.mPasswordLabel);
            this.Controls.Add(this.mUsernameLabel);
            this.Controls.Add(this.mDatabaseLabel);
            this.Controls.Add(this.mDatabaseCombo);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mWebRadioButton);
            this.Controls.Add(this.mLANRadioButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(800, 460);
            this.MinimumSize = new System.Drawing.Size(530, 460);
            this.Name = "BrivoRixSettingsForm";
            this.Text = "BRIVORIX Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton mLANRadioButton;
        private System.Windows.Forms.RadioButton mWebRadioButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Label mServerLabel;
        private System.Windows.Forms.ComboBox mServerCombo;
        private System.Windows.Forms.Label mDatabaseLabel;
        private System.Windows.Forms.ComboBox mDatabaseCombo;
        private System.Windows.Forms.CheckBox mSecurityCheckBox;
        private System.Windows.Forms.TextBox mUsernameTextbox;
        private System.Windows.Forms.TextBox mPasswordTextbox;
        private System.Windows.Forms.Label mUsernameLabel;
        private System.Windows.Forms.Label mPasswordLabel;
        private System.Windows.Forms.Label mAddressLabel;
        private System.Windows.Forms.TextBox mAddressTextbox;
        private System.Windows.Forms.CheckBox mProxyCheckBox;
        private System.Windows.Forms.TextBox mProxyServerTextbox;
        private System.Windows.Forms.TextBox mProxyUsernameTextbox;
        private System.Windows.Forms.TextBox mProxyPasswordTextbox;
        private System.Windows.Forms.TextBox mProxyDomainTextbox;
        private System.Windows.Forms.Label mProxyServerLabel;
        private System.Windows.Forms.Label mProxyUsernameLabel;
        private System.Windows.Forms.Label mProxyPasswordLabel;
        private System.Windows.Forms.Label mProxyDomainLabel;
        private System.Windows.Forms.Label mContractLabel;
        private System.Windows.Forms.ComboBox mContractCombo;
    }
}
