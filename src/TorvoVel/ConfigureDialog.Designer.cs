namespace TorvoVel
{
    partial class ConfigureDialog
    {
        private System.ComponentModel.IContainer components = null;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureDialog));
            this.targetEdit = new System.Windows.Forms.TextBox();
            this.targetLabel = new System.Windows.Forms.Label();
            this.targetPortEdit = new System.Windows.Forms.NumericUpDown();
            this.targetPortLabel = new System.Windows.Forms.Label();
            this.staticIPCheck = new System.Windows.Forms.CheckBox();
            this.StaticIPGroup = new System.Windows.Forms.GroupBox();
            this.ipv6Check = new System.Windows.Forms.RadioButton();
            this.ipv4Check = new System.Windows.Forms.RadioButton();
            this.subnetMaskEdit = new System.Windows.Forms.TextBox();
            this.subnetLabel = new System.Windows.Forms.Label();
            this.gatewayEdit = new System.Windows.Forms.TextBox();
            this.dnsEdit = new System.Windows.Forms.TextBox();
            this.ipEdit = new System.Windows.Forms.TextBox();
            this.gatewayLabel = new System.Windows.Forms.Label();
            this.dnsLabel = new System.Windows.Forms.Label();
            this.ipLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.targetGroup = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.targetPortEdit)).BeginInit();
            this.StaticIPGroup.SuspendLayout();
            this.targetGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // targetEdit
            // 
            this.targetEdit.Location = new System.Drawing.Point(136, 19);
            this.targetEdit.Name = "targetEdit";
            this.targetEdit.Size = new System.Drawing.Size(172, 20);
            this.targetEdit.TabIndex = 0;
            // 
            // targetLabel
            // 
            this.targetLabel.AutoSize = true;
            this.targetLabel.Location = new System.Drawing.Point(17, 22);
            this.targetLabel.Name = "targetLabel";
            this.targetLabel.Size = new System.Drawing.Size(82, 13);
            this.targetLabel.TabIndex = 1;
            this.targetLabel.Text = "Target Machine";
            // 
            // targetPortEdit
            // 
            this.targetPortEdit.Location = new System.Drawing.Point(136, 46);
            this.targetPortEdit.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.targetPortEdit.Name = "targetPortEdit";
            this.targetPortEdit.Size = new System.Drawing.Size(87, 20);
            this.targetPortEdit.TabIndex = 2;
            this.targetPortEdit.Value = new decimal(new int[] {
            10997,
            0,
            0,
            0});
            // 
            // targetPortLabel
            // 
            this.targetPortLabel.AutoSize = true;
            this.targetPortLabel.Location = new System.Drawing.Point(17, 48);
            this.targetPortLabel.Name = "targetPortLabel";
            this.targetPortLabel.Size = new System.Drawing.Size(60, 13);
            this.targetPortLabel.TabIndex = 3;
            this.targetPortLabel.Text = "Target Port";
            // 
            // staticIPCheck
            // 
            this.staticIPCheck.AutoSize = true;
            this.staticIPCheck.Location = new System.Drawing.Point(32, 103);
            this.staticIPCheck.Name = "staticIPCheck";
            this.staticIPCheck.Size = new System.Drawing.Size(129, 17);
            this.staticIPCheck.TabIndex = 4;
            this.staticIPCheck.Text = "Use Static IP Address";
            this.staticIPCheck.UseVisualStyleBackColor = true;
            this.staticIPCheck.CheckedChanged += new System.EventHandler(this.staticIPCheck_CheckedChanged);
            // 
            // StaticIPGroup
            // 
            this.StaticIPGroup.Controls.Add(this.ipv6Check);
            this.StaticIPGroup.Controls.Add(this.ipv4Check);
            this.StaticIPGroup.Controls.Add(this.subnetMaskEdit);
            this.StaticIPGroup.Controls.Add(this.subnetLabel);
            this.StaticIPGroup.Controls.Add(this.gatewayEdit);
            this.StaticIPGroup.Controls.Add(this.dnsEdit);
            this.StaticIPGroup.Controls.Add(this.ipEdit);
            this.StaticIPGroup.Controls.Add(this.gatewayLabel);
            this.StaticIPGroup.Controls.Add(this.dnsLabel);
            this.StaticIPGroup.Controls.Add(this.ipLabel);
            this.StaticIPGroup.Enabled = false;
            this.StaticIPGroup.Location = new System.Drawing.Point(32, 139);
            this.StaticIPGroup.Name = "StaticIPGroup";
            this.StaticIPGroup.Size = new System.Drawing.Size(338, 203);
            this.StaticIPGroup.TabIndex = 5;
            this.StaticIPGroup.TabStop = false;
            this.StaticIPGroup.Text = "Static IP Settings";
            // 
            // ipv6Check
            // 
            this.ipv6Check.AutoSize = true;
            this.ipv6Check.Location = new System.Drawing.Point(38, 42);
            this.ipv6Check.Name = "ipv6Check";
            this.ipv6Check.Size = new System.Drawing.Size(104, 17);
            this.ipv6Check.TabIndex = 9;
            this.ipv6Check.Text = "Use IP Version 6";
            this.ipv6Check.UseVisualStyleBackColor = true;
            this.ipv6Check.CheckedChanged += new System.EventHandler(this.ipCheck_CheckedChanged);
            // 
            // ipv4Check
            // 
            this.ipv4Check.AutoSize = true;
            this.ipv4Check.Checked = true;
            this.ipv4Check.Location = new System.Drawing.Point(38, 23);
            this.ipv4Check.Name = "ipv4Check";
            this.ipv4Check.Size = new System.Drawing.Size(104, 17);
            this.ipv4Check.TabIndex = 8;
            this.ipv4Check.TabStop = true;
            this.ipv4Check.Text = "Use IP Version 4";
            this.ipv4Check.UseVisualStyleBackColor = true;
            this.ipv4Check.CheckedChanged += new System.EventHandler(this.ipCheck_CheckedChanged);
            // 
            // subnetMaskEdit
            // 
            this.subnetMaskEdit.Location = new System.Drawing.Point(136, 159);
            this.subnetMaskEdit.Name = "subnetMaskEdit";
            this.subnetMaskEdit.Size = new System.Drawing.Size(172, 20);
            this.subnetMaskEdit.TabIndex = 7;
            // 
            // subnetLabel
            // 
            this.subnetLabel.AutoSize = true;
            this.subnetLabel.Location = new System.Drawing.Point(51, 162);
            this.subnetLabel.Name = "subnetLabel";
            this.subnetLabel.Size = new System.Drawing.Size(70, 13);
            this.subnetLabel.TabIndex = 6;
            this.subnetLabel.Text = "Subnet Mask";
            // 
            // gatewayEdit
            // 
            this.gatewayEdit.Location = new System.Drawing.Point(136, 131);
            this.gatewayEdit.Name = "gatewayEdit";
            this.gatewayEdit.Size = new System.Drawing.Size(172, 20);
            this.gatewayEdit.TabIndex = 5;
            // 
            // dnsEdit
            // 
            this.dnsEdit.Location = new System.Drawing.Point(136, 103);
            this.dnsEdit.Name = "dnsEdit";
            this.dnsEdit.Size = new System.Drawing.Size(172, 20);
            this.dnsEdit.TabIndex = 4;
            // 
            // ipEdit
            // 
            this.ipEdit.Location = new System.Drawing.Point(136, 75);
            this.ipEdit.Name = "ipEdit";
            this.ipEdit.Size = new System.Drawing.Size(172, 20);
            this.ipEdit.TabIndex = 3;
            // 
            // gatewayLabel
            // 
            this.gatewayLabel.AutoSize = true;
            this.gatewayLabel.Location = new System.Drawing.Point(35, 134);
            this.gatewayLabel.Name = "gatewayLabel";
            this.gatewayLabel.Size = new System.Drawing.Size(86, 13);
            this.gatewayLabel.TabIndex = 2;
            this.gatewayLabel.Text = "Default Gateway";
            // 
            // dnsLabel
            // 
            this.dnsLabel.AutoSize = true;
            this.dnsLabel.Location = new System.Drawing.Point(54, 106);
            this.dnsLabel.Name = "dnsLabel";
            this.dnsLabel.Size = new System.Drawing.Size(67, 13);
            this.dnsLabel.TabIndex = 1;
            this.dnsLabel.Text = "Primary DNS";
            // 
            // ipLabel
            // 
            this.ipLabel.AutoSize = true;
            this.ipLabel.Location = new System.Drawing.Point(63, 78);
            this.ipLabel.Name = "ipLabel";
            this.ipLabel.Size = new System.Drawing.Size(58, 13);
            this.ipLabel.TabIndex = 0;
            this.ipLabel.Text = "IP Address";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(261, 348);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(109, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "&Apply Settings";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(180, 348);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // targetGroup
            // 
            this.targetGroup.Controls.Add(this.targetEdit);
            this.targetGroup.Controls.Add(this.targetLabel);
            this.targetGroup.Controls.Add(this.targetPortEdit);
            this.targetGroup.Controls.Add(this.targetPortLabel);
            this.targetGroup.Location = new System.Drawing.Point(32, 12);
            this.targetGroup.Name = "targetGroup";
            this.targetGroup.Size = new System.Drawing.Size(338, 85);
            this.targetGroup.TabIndex = 8;
            this.targetGroup.TabStop = false;
            this.targetGroup.Text = "Target System";
            // 
            // ConfigureDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(399, 398);
            this.ControlBox = false;
            this.Controls.Add(this.targetGroup);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.StaticIPGroup);
            this.Controls.Add(this.staticIPCheck);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConfigureDialog";
            this.ShowInTaskbar = false;
            this.Text = "Base Configuration";
            this.Load += new System.EventHandler(this.ConfigureDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.targetPortEdit)).EndInit();
            this.StaticIPGroup.ResumeLayout(false);
            this.StaticIPGroup.PerformLayout();
            this.targetGroup.ResumeLayout(false);
            this.targetGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        private System.Windows.Forms.TextBox targetEdit;
        private System.Windows.Forms.Label targetLabel;
        private System.Windows.Forms.NumericUpDown targetPortEdit;
        private System.Windows.Forms.Label targetPortLabel;
        internal System.Windows.Forms.CheckBox staticIPCheck;
        internal System.Windows.Forms.GroupBox StaticIPGroup;
        private System.Windows.Forms.TextBox gatewayEdit;
        private System.Windows.Forms.TextBox dnsEdit;
        private System.Windows.Forms.TextBox ipEdit;
        private System.Windows.Forms.Label gatewayLabel;
        private System.Windows.Forms.Label dnsLabel;
        private System.Windows.Forms.Label ipLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TextBox subnetMaskEdit;
        private System.Windows.Forms.Label subnetLabel;
        private System.Windows.Forms.GroupBox targetGroup;
        private System.Windows.Forms.RadioButton ipv6Check;
        private System.Windows.Forms.RadioButton ipv4Check;
    }
}
