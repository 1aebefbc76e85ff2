using System;
using System.Drawing;
using System.Windows.Forms;

namespace FindLostEventFile
{
	public class Find : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.FolderBrowserDialog folderBrowser;
		private System.Windows.Forms.ListBox lblFileList;
		private System.Windows.Forms.Button btnBrow;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Label lblFileNameInfo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Find()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnFind = new System.Windows.Forms.Button();
			this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.lblFileList = new System.Windows.Forms.ListBox();
			this.btnBrow = new System.Windows.Forms.Button();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.lblFileNameInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnFind
			// 
			this.btnFind.Location = new System.Drawing.Point(456, 24);
			this.btnFind.Name = "btnFind";
			this.btnFind.TabIndex = 0;
			this.btnFind.Text = "查找(F)";
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// folderBrowser
			// 
			this.folderBrowser.ShowNewFolderButton = false;
			// 
			// lblFileList
			// 
			this.lblFileList.ItemHeight = 12;
			this.lblFileList.Location = new System.Drawing.Point(56, 64);
			this.lblFileList.Name = "lblFileList";
			this.lblFileList.Size = new System.Drawing.Size(424, 268);
			this.lblFileList.TabIndex = 1;
			// 
			// btnBrow
			// 
			this.btnBrow.Location = new System.Drawing.Point(376, 24);
			this.btnBrow.Name = "btnBrow";
			this.btnBrow.TabIndex = 2;
			this.btnBrow.Text = "浏览(O)...";
			this.btnBrow.Click += new System.EventHandler(this.btnBrow_Click);
			// 
			// txtPath
			// 
			this.txtPath.Location = new System.Drawing.Point(64, 24);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(304, 21);
			this.txtPath.TabIndex = 3;
			this.txtPath.Text = "";
			// 
			// lblFileNameInfo
			// 
			this.lblFileNameInfo.Location = new System.Drawing.Point(8, 32);
			this.lblFileNameInfo.Name = "lblFileNameInfo";
			this.lblFileNameInfo.Size = new System.Drawing.Size(56, 23);
			this.lblFileNameInfo.TabIndex = 4;
			this.lblFileNameInfo.Text = "文件夹：";
			// 
			// Find
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(568, 373);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.lblFileNameInfo,
			this.txtPath,
			this.btnBrow,
			this.lblFileList,
			this.btnFind});
			this.Name = "Find";
			this.Text = "查找丢失事件的文件";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The folder browser is a shell dialog that needs a single-threaded apartment; without
		/// this attribute ShowDialog throws.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new Find());
		}

		#region 浏览按钮事件
		private void btnBrow_Click(object sender, System.EventArgs e)
		{
			//打开文件夹浏览器
			if(folderBrowser.ShowDialog()==DialogResult.OK)
			{
				// Only an OK result replaces the path; cancelling the dialog keeps whatever the
				// text box already held.
				this.txtPath.Text=folderBrowser.SelectedPath;
			}	
		}
		#endregion 
		#region 查找按钮
		private void btnFind_Click(object sender, System.EventArgs e)
		{

		}
		#endregion 
	}
}
