namespace Telvizo.MonitorWare.Console
{
	public partial class DatabaseUpdater
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblUpperBand = new System.Windows.Forms.Label();
			this.picMW = new System.Windows.Forms.PictureBox();
			this.lblUID = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtDSN = new System.Windows.Forms.TextBox();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.txtPass = new System.Windows.Forms.TextBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lblmessage = new System.Windows.Forms.Label();
			this.pnlLowerBand = new System.Windows.Forms.Panel();
			this.cmdEnter = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picMW)).BeginInit();
			this.pnlLowerBand.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblUpperBand
			// 
			this.lblUpperBand.BackColor = System.Drawing.Color.White;
			this.lblUpperBand.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblUpperBand.Location = new System.Drawing.Point(0, 0);
			this.lblUpperBand.Name = "lblUpperBand";
			this.lblUpperBand.Size = new System.Drawing.Size(400, 56);
			this.lblUpperBand.TabIndex = 0;
			this.lblUpperBand.Text = "  Database Update Utility";
			this.lblUpperBand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// picMW
			// 
			this.picMW.BackColor = System.Drawing.Color.White;
			this.picMW.Location = new System.Drawing.Point(344, 4);
			this.picMW.Name = "picMW";
			this.picMW.Size = new System.Drawing.Size(48, 48);
			this.picMW.TabIndex = 1;
			this.picMW.TabStop = false;
			// 
			// lblUID
			// 
			this.lblUID.Location = new System.Drawing.Point(24, 76);
			this.lblUID.Name = "lblUID";
			this.lblUID.Size = new System.Drawing.Size(100, 20);
			this.lblUID.TabIndex = 2;
			this.lblUID.Text = "DSN";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 108);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.TabIndex = 4;
			this.label1.Text = "User Name";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 140);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.TabIndex = 6;
			this.label2.Text = "Password";
			// 
			// txtDSN
			// 
			this.txtDSN.Location = new System.Drawing.Point(136, 72);
			this.txtDSN.Name = "txtDSN";
			this.txtDSN.Size = new System.Drawing.Size(232, 20);
			this.txtDSN.TabIndex = 3;
			this.txtDSN.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(136, 104);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(232, 20);
			this.txtUserName.TabIndex = 5;
			this.txtUserName.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// txtPass
			// 
			this.txtPass.Location = new System.Drawing.Point(136, 136);
			this.txtPass.Name = "txtPass";
			this.txtPass.PasswordChar = '*';
			this.txtPass.Size = new System.Drawing.Size(232, 20);
			this.txtPass.TabIndex = 7;
			this.txtPass.Enter += new System.EventHandler(this.TextBox_Enter);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(24, 172);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(344, 16);
			this.progressBar1.TabIndex = 8;
			this.progressBar1.Visible = false;
			// 
			// lblmessage
			// 
			this.lblmessage.Location = new System.Drawing.Point(24, 196);
			this.lblmessage.Name = "lblmessage";
			this.lblmessage.Size = new System.Drawing.Size(344, 20);
			this.lblmessage.TabIndex = 9;
			// 
			// pnlLowerBand
			// 
			this.pnlLowerBand.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlLowerBand.Controls.Add(this.cmdEnter);
			this.pnlLowerBand.Controls.Add(this.cmdCancel);
			this.pnlLowerBand.Location = new System.Drawing.Point(0, 224);
			this.pnlLowerBand.Name = "pnlLowerBand";
			this.pnlLowerBand.Size = new System.Drawing.Size(400, 48);
			this.pnlLowerBand.TabIndex = 10;
			// 
			// cmdEnter
			// 
			this.cmdEnter.Location = new System.Drawing.Point(200, 10);
			this.cmdEnter.Name = "cmdEnter";
			this.cmdEnter.Size = new System.Drawing.Size(80, 24);
			this.cmdEnter.TabIndex = 0;
			this.cmdEnter.Text = "Update";
			this.cmdEnter.Click += new System.EventHandler(this.cmdEnter_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(290, 10);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.TabIndex = 1;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// DatabaseUpdater
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 272);
			this.Controls.Add(this.picMW);
			this.Controls.Add(this.lblUpperBand);
			this.Controls.Add(this.lblUID);
			this.Controls.Add(this.txtDSN);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtPass);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lblmessage);
			this.Controls.Add(this.pnlLowerBand);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "DatabaseUpdater";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Database Update Utility";
			this.Activated += new System.EventHandler(this.frmLogin_Activated);
			((System.ComponentModel.ISupportInitialize)(this.picMW)).EndInit();
			this.pnlLowerBand.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
