/*
 * Shows a mode picker: one button starts the Windows service through ServiceController, and
 * another launches the application executable that sits next to this assembly. The startup entry
 * point opens this dialog only when neither mode is detected as running. A successful launch ends
 * the message loop with Application.Exit. A failure shows the exception message and leaves the
 * dialog open, so the user can retry or cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.ServiceProcess;

namespace com.lorvatra.aft.startup.AFTStartupManager
{
	/// <summary>
	/// Summary description for MainDialogForm.
	/// </summary>
	public class MainDialogForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblStartModeMsg;
		private System.Windows.Forms.Button btnWinService;
		private System.Windows.Forms.Button btnWinApp;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public MainDialogForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.lblStartModeMsg = new System.Windows.Forms.Label();
			this.btnWinService = new System.Windows.Forms.Button();
			this.btnWinApp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblStartModeMsg
			// 
			this.lblStartModeMsg.Location = new System.Drawing.Point(16, 16);
			this.lblStartModeMsg.Name = "lblStartModeMsg";
			this.lblStartModeMsg.Size = new System.Drawing.Size(184, 24);
			this.lblStartModeMsg.TabIndex = 0;
			this.lblStartModeMsg.Text = "Please select the application mode.";
			// 
			// btnWinService
			// 
			this.btnWinService.Location = new System.Drawing.Point(16, 48);
			this.btnWinService.Name = "btnWinService";
			this.btnWinService.Size = new System.Drawing.Size(144, 24);
			this.btnWinService.TabIndex = 1;
			this.btnWinService.Text = "Run as Windows Service";
			this.btnWinService.Click += new System.EventHandler(this.btnWinService_Click);
			// 
			// btnWinApp
			// 
			this.btnWinApp.Location = new System.Drawing.Point(168, 48);
			this.btnWinApp.Name = "btnWinApp";
			this.btnWinApp.Size = new System.Drawing.Size(160, 24);
			this.btnWinApp.TabIndex = 2;
			this.btnWinApp.Text = "Run as Windows Application";
			this.btnWinApp.Click += new System.EventHandler(this.btnWinApp_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(336, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(128, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// MainDialogForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(482, 88);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnWinApp);
			this.Controls.Add(this.btnWinService);
			this.Controls.Add(this.lblStartModeMsg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "MainDialogForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Automatic File Transfer Service";
			this.Load += new System.EventHandler(this.MainDialogForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnWinService_Click(object sender, System.EventArgs e)
		{
			ServiceController serController = new ServiceController("AutomaticFileTransferService");
			try 
			{
				// Only a Stopped service is started; any other state, including pending ones,
				// counts as already running, matching the startup check.
				if (serController.Status == ServiceControllerStatus.Stopped) 
				{
					serController.Start();
				} 
				else
				{
					MessageBox.Show("AFT is already running in Windows Service mode.\nTo restart please stop the service from 'Control Panel->Administrative Tools->Services' and try again.", "Automatic File Transfer Service", MessageBoxButtons.OK);
				}
			}
			catch (Exception ex) 
			{
				MessageBox.Show("A problem was encountered while starting AFT as a service. The error message received was: \n" + ex.Message , "Automatic File Transfer Service", MessageBoxButtons.OK);
				// Returning skips Application.Exit so the dialog stays open, while the finally
				// block still closes the controller.
				return;
			}
			finally 
			{
				serController.Close();
			}

			Application.Exit();
		}

		private void btnWinApp_Click(object sender, System.EventArgs e)
		{			
			try 
			{
				// Cuts the assembly path at its last backslash, so a path like X\Y\Z.exe becomes
				// X\Y, and the check below appends the separator again.
				string assPath = GetType().Assembly.Location.Substring(0, GetType().Assembly.Location.LastIndexOf("\\"));
				if (!assPath.EndsWith("\\")) {
					assPath += "\\";
				}
				assPath += "AutomaticFileTransferApplication.exe";

				System.Diagnostics.Process.Start(assPath);
			}
			catch (Exception ex) 
			{
				MessageBox.Show("A problem was encountered while starting AFT as an application. The error message received was: \n" + ex.Message , "Automatic File Transfer Service", MessageBoxButtons.OK);
				return;
			}

			// Reached only when Process.Start did not throw.
			Application.Exit();
		}

		private void MainDialogForm_Load(object sender, System.EventArgs e)
		{
		}
	}
}
