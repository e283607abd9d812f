using System;
using System.Drawing;
using System.Windows.Forms;
using GarnoVio.ConfSimplitPos.Controller;

namespace ConfiguradorSimplitPos.View
{
	/// <summary>
	/// Second step of the configurator: stores the service's port in its SQLite config, registers
	/// the Windows service and starts it (PortBLL).
	/// </summary>
	public class Port : Form
	{
		private Label portLabel;
		private TextBox tbPort;
		private Label serviceLabel;
		private TextBox tbService;
		private Label pathLabel;
		private TextBox tbPath;
		private Button btSave;

		public Port()
		{
			InitializeComponent();
		}

		void BtSaveClick(object sender, EventArgs e)
		{
			PortBLL port = new PortBLL();
			try
			{
				// Like the certificate step, a non-zero result of the SQLite call is taken as saved.
				if (port.SavePort(tbPort.Text) != 0) {
					port.SaveService(tbService.Text, tbPath.Text);
					MessageBox.Show(port.StartService(tbService.Text) == ConstantesConfigurador.KISuccess ? "Service started." : "Service not started. " + port.Mensaje);
				}
				else {
					MessageBox.Show("Port not saved.");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Port not saved. " + ex.Message);
			}
		}

		private void InitializeComponent()
		{
			this.portLabel = new Label();
			this.tbPort = new TextBox();
			this.serviceLabel = new Label();
			this.tbService = new TextBox();
			this.pathLabel = new Label();
			this.tbPath = new TextBox();
			this.btSave = new Button();
			this.SuspendLayout();
			this.portLabel.AutoSize = true;
			this.portLabel.Location = new Point(37, 20);
			this.portLabel.Text = "Port";
			this.tbPort.Location = new Point(40, 42);
			this.tbPort.MaxLength = 5;
			this.tbPort.Size = new Size(300, 26);
			this.tbPort.TabIndex = 0;
			this.serviceLabel.AutoSize = true;
			this.serviceLabel.Location = new Point(37, 80);
			this.serviceLabel.Text = "Service";
			this.tbService.Location = new Point(40, 102);
			this.tbService.Size = new Size(300, 26);
			this.tbService.TabIndex = 1;
			this.tbService.Text = "CalvoTia";
			this.pathLabel.AutoSize = true;
			this.pathLabel.Location = new Point(37, 140);
			this.pathLabel.Text = "Path";
			this.tbPath.Location = new Point(40, 162);
			this.tbPath.Size = new Size(300, 26);
			this.tbPath.TabIndex = 2;
			this.btSave.BackColor = Color.FromArgb(0, 122, 204);
			this.btSave.FlatStyle = FlatStyle.Flat;
			this.btSave.ForeColor = Color.White;
			this.btSave.Location = new Point(40, 230);
			this.btSave.Size = new Size(140, 34);
			this.btSave.TabIndex = 3;
			this.btSave.Text = "Save";
			this.btSave.UseVisualStyleBackColor = false;
			this.btSave.Click += new EventHandler(this.BtSaveClick);
			this.BackColor = Color.White;
			this.ClientSize = new Size(380, 300);
			this.Controls.Add(this.portLabel);
			this.Controls.Add(this.tbPort);
			this.Controls.Add(this.serviceLabel);
			this.Controls.Add(this.tbService);
			this.Controls.Add(this.pathLabel);
			this.Controls.Add(this.tbPath);
			this.Controls.Add(this.btSave);
			this.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Port";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
