/*
 * A Windows Forms dialog that saves a certificate password through CertificateBLL and then hands
 * off to the Port form. On load it sets the configuration type in SqliteHelper and asks
 * CertificateBLL whether a certificate exists, which decides whether the continue button is
 * enabled. Saving the password re-evaluates that button from values read through MainApp.SCFG.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarnoVio.Util;
using EmbeddedResources;

using GarnoVio.ConfSimplitPos.Controller;
using ConfiguradorSimplitPos;


namespace ConfiguradorSimplitPos.View
{
	public class Certificate : Form
	{
		private IContainer components;
		private TextBox tbPassword;
		private Button btDownload;
		private Button btDownloadCert;
		private Label label3;
		private Label passwordLabel;
		private PictureBox pictureBox1;
		private ComboBox comboBox1;
		private Label label6;

		public Certificate()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		private DialogResult datResult;
		CertificateBLL cert = new CertificateBLL();
		void Certificate_Load(object sender, EventArgs e)
		{
			// Setting the index raises SelectedIndexChanged, which writes 0 to ConfigType; the
			// next line then overwrites it with Manually.
			comboBox1.SelectedIndex = 0; // <-- Tipo de configuracion
			SqliteHelper.ConfigType = SqliteHelper.Manually;
			int exists;
			// When the result equals Existe, the button keeps its designer state of disabled and
			// Silver. Otherwise it is enabled and DarkRed unless the result is Descargado.
			if ((exists=cert.ExistsCert("")) != SqliteHelper.Existe ) {
				btDownloadCert.Enabled  = exists != SqliteHelper.Descargado ;
				btDownloadCert.BackColor = exists !=	 SqliteHelper.Descargado? Color.DarkRed : Color.LightGray;
			}
		}
		 
		void BtDownloadClickpass(object sender, EventArgs e)
		{
			// A fresh instance replaces the shared field, so each attempt and its logging use a
			// new CertificateBLL.
			cert = new CertificateBLL();
			try
			{

				// A nonzero return is treated as success; zero shows the error message.
				if (cert.SavePass(tbPassword.Text) != 0) {
					DialogResult result = MessageBox.Show(StringResources.MSG_CERTIFICATE_DOWNLOADED);
					btDownloadCert.Enabled = int.Parse(MainApp.SCFG("VllPass")) != 0;
					btDownloadCert.BackColor = int.Parse(MainApp.SCFG("Cpass")) != 0? Color.DarkRed : Color.Silver;
				}
				else {
					DialogResult results = MessageBox.Show(StringResources.MSG_CERTIFICATE_ERROR);
				}
			}
			catch (Exception ex)
			{
				cert.Traza(StringResources.MSG_CERTIFICATE_ERROR + ex.Message, int.Parse(MainApp.SCFG("RTz")) != 0);
				DialogResult result = MessageBox.Show(StringResources.LOAD_CERT_ERROR+ ex.Message);

			}
			finally
			{
				// This runs after success, failure or exception alike, so each attempt gets a log
				// entry.
				cert.Traza(StringResources.TRAZA_CERTIFICATE, int.Parse(MainApp.SCFG("Xrep")) != 0);
			}
		}

		void CertificateFormClosed(object sender, FormClosedEventArgs e)
		{

		}
		 
		 
		void BtVcertificadoClick(object sender, EventArgs e)
		{
			// ShowDialog blocks, so this form closes only after Port is dismissed, whatever its
			// result.
			this.Hide();
			Port port = new Port();
			DialogResult dr = port.ShowDialog();
			
			this.Close();
		}

		void Label3Click(object sender, EventArgs e)
		{
			
		}
		void ComboBox1SelectedIndexChanged(object sender, EventArgs e)
		{
			SqliteHelper.ConfigType = comboBox1.SelectedIndex;
		}

		void Label6Click(object sender, EventArgs e)
		{

		}
		void PasswordLabelClick(object sender, EventArgs e)
		{
			
		}
		void PictureBox1Click(object sender, EventArgs e)
		{
			
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Certificate));
			this.tbPassword = new TextBox();
			this.btDownload = new Button();
			this.btDownloadCert = new Button();
			this.label3 = new Label();
			this.passwordLabel = new Label();
			this.pictureBox1 = new PictureBox();
			this.comboBox1 = new ComboBox();
			this.label6 = new Label();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// tbPassword
			// 
			this.tbPassword.Font = new Font("", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.tbPassword.Location = new Point(40, 190);
			this.tbPassword.MaxLength = 50;
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new Size(300, 26);
			this.tbPassword.TabIndex = 0;
			// 
			// btDownload
			// 
			this.btDownload.BackColor = Color.FromArgb(0, 122, 204);
			this.btDownload.FlatStyle = FlatStyle.Flat;
			this.btDownload.Font = new Font("", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.btDownload.ForeColor = Color.White;
			this.btDownload.Location = new Point(40, 230);
			this.btDownload.Name = "btDownload";
			this.btDownload.Size = new Size(140, 34);
			this.btDownload.TabIndex = 1;
			this.btDownload.Text = "";
			this.btDownload.UseVisualStyleBackColor = false;
			this.btDownload.Click += new EventHandler(this.BtDownloadClickpass);
			// 
			// btDownloadCert
			// 
			this.btDownloadCert.BackColor = Color.Silver;
			this.btDownloadCert.Enabled = false;
			this.btDownloadCert.FlatStyle = FlatStyle.Flat;
			this.btDownloadCert.Font = new Font("", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.btDownloadCert.ForeColor = Color.White;
			this.btDownloadCert.Location = new Point(200, 230);
			this.btDownloadCert.Name = "btDownloadCert";
			this.btDownloadCert.Size = new Size(140, 34);
			this.btDownloadCert.TabIndex = 2;
			this.btDownloadCert.Text = "";
			this.btDownloadCert.UseVisualStyleBackColor = false;
			this.btDownloadCert.Click += new EventHandler(this.BtVcertificadoClick);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new Font("", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new Point(36, 110);
			this.label3.Name = "label3";
			this.label3.Size = new Size(120, 20);
			this.label3.TabIndex = 3;
			this.label3.Text = "";
			this.label3.Click += new EventHandler(this.Label3Click);
			// 
			// passwordLabel
			// 
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.BackColor = Color.Transparent;
			this.passwordLabel.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.passwordLabel.Location = new Point(37, 168);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new Size(80, 16);
			this.passwordLabel.TabIndex = 4;
			this.passwordLabel.Text = "";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new Point(40, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(300, 80);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 5;
			this.pictureBox1.TabStop = false;
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox1.FlatStyle = FlatStyle.Flat;
			this.comboBox1.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Items.AddRange(new object[] {
									"",
									""});
			this.comboBox1.Location = new Point(40, 138);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size(300, 24);
			this.comboBox1.TabIndex = 6;
			this.comboBox1.SelectedIndexChanged += new EventHandler(this.ComboBox1SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.BackColor = Color.Transparent;
			this.label6.Font = new Font("", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.label6.Location = new Point(37, 275);
			this.label6.Name = "label6";
			this.label6.Size = new Size(100, 14);
			this.label6.TabIndex = 7;
			this.label6.Text = "";
			// 
			// Certificate
			// 
			this.AutoScaleDimensions = new SizeF(8F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.BackgroundImageLayout = ImageLayout.Stretch;
			this.ClientSize = new Size(380, 300);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btDownloadCert);
			this.Controls.Add(this.btDownload);
			this.Controls.Add(this.tbPassword);
			this.DoubleBuffered = true;
			this.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Certificate";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.FormClosed += new FormClosedEventHandler(this.CertificateFormClosed);
			this.Load += new EventHandler(this.Certificate_Load);
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
