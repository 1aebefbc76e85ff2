/*
 * Scans a chosen folder tree for *.aspx.cs and *.ascx.cs files and lists private void methods that
 * look like event handlers but whose name never appears in parentheses anywhere else in the same
 * file. The Find button first fills FileListResult recursively through GetAllFilePath. FindLost
 * then reads each file, advancing finishFileNum and the progress bar per file, and returns report
 * lines that go into the list box. The export button writes those list-box lines, numbered, to a
 * text file, and selecting entries shows them in a message box.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;

namespace FindLostEventFile
{
	/// <summary>
	/// Find 的摘要说明。
	/// </summary>
	public class Find : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.Button btnBrow;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Label lblFileNameInfo;
		private System.Windows.Forms.FolderBrowserDialog folderBrowser;
		private System.Windows.Forms.ListBox lbFileList;
		private System.Windows.Forms.Button btnOut;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.RadioButton rb0;
		private System.Windows.Forms.RadioButton rb1;
		private System.Windows.Forms.ProgressBar progressBar;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Full paths appended by GetAllFilePath; btnFind_Click clears it before each search
		/// because GetAllFilePath only ever adds to it.
		/// </summary>
		ArrayList FileListResult = new ArrayList();	//文件列表
		/// <summary>
		/// Files FindLost has finished; SynchProgressBar copies it into the bar, so it must stay
		/// between 0 and progressBar.Maximum.
		/// </summary>
		int finishFileNum = 0;						//已经处理完的文件数

		public Find()
		{
			// Windows 窗体设计器支持所必需的
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.btnFind = new System.Windows.Forms.Button();
			this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.lbFileList = new System.Windows.Forms.ListBox();
			this.btnBrow = new System.Windows.Forms.Button();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.lblFileNameInfo = new System.Windows.Forms.Label();
			this.btnOut = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.rb0 = new System.Windows.Forms.RadioButton();
			this.rb1 = new System.Windows.Forms.RadioButton();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// btnFind
			// 
			this.btnFind.Location = new System.Drawing.Point(296, 56);
			this.btnFind.Name = "btnFind";
			this.btnFind.TabIndex = 0;
			this.btnFind.Text = "查找(F)";
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// folderBrowser
			// 
			this.folderBrowser.ShowNewFolderButton = false;
			// 
			// lbFileList
			// 
			this.lbFileList.ItemHeight = 12;
			this.lbFileList.Location = new System.Drawing.Point(24, 88);
			this.lbFileList.Name = "lbFileList";
			this.lbFileList.Size = new System.Drawing.Size(512, 268);
			this.lbFileList.TabIndex = 1;
			this.lbFileList.SelectedIndexChanged += new System.EventHandler(this.lbFileList_SelectedIndexChanged);
			// 
			// btnBrow
			// 
			this.btnBrow.Location = new System.Drawing.Point(384, 24);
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
			// btnOut
			// 
			this.btnOut.Location = new System.Drawing.Point(384, 56);
			this.btnOut.Name = "btnOut";
			this.btnOut.TabIndex = 5;
			this.btnOut.Text = "导出(I)";
			this.btnOut.Click += new System.EventHandler(this.btnOut_Click);
			// 
			// rb0
			// 
			this.rb0.Checked = true;
			this.rb0.Location = new System.Drawing.Point(64, 56);
			this.rb0.Name = "rb0";
			this.rb0.TabIndex = 6;
			this.rb0.TabStop = true;
			this.rb0.Text = "显示相当路径";
			// 
			// rb1
			// 
			this.rb1.Location = new System.Drawing.Point(176, 56);
			this.rb1.Name = "rb1";
			this.rb1.TabIndex = 7;
			this.rb1.Text = "显示绝对路径";
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(24, 368);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(512, 23);
			this.progressBar.TabIndex = 8;
			// 
			// Find
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(560, 397);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.rb1);
			this.Controls.Add(this.rb0);
			this.Controls.Add(this.btnOut);
			this.Controls.Add(this.lblFileNameInfo);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.btnBrow);
			this.Controls.Add(this.lbFileList);
			this.Controls.Add(this.btnFind);
			this.Name = "Find";
			this.Text = "查找丢失的事件";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 应用程序的主入口点。
		/// The folder browser is a shell dialog that needs a single-threaded apartment; without
		/// this attribute ShowDialog throws.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Find());
		}

		/// <summary>
		/// 选择路径
		/// </summary>
		private void btnBrow_Click(object sender, System.EventArgs e)
		{
			if(folderBrowser.ShowDialog() == DialogResult.OK)
				this.txtPath.Text = folderBrowser.SelectedPath;
		}

		/// <summary>
		/// 查找
		/// </summary>
		private void btnFind_Click(object sender, System.EventArgs e)
		{
			// Maximum becomes 1 before Value is reset to 0, so the reset is in range whatever the
			// last scan left; the real maximum is set once the file count is known.
			this.progressBar.Maximum = 1;
			finishFileNum = 0;
			SynchProgressBar();

			// The box is rewritten with backslashes, so the root text that FindLost later strips
			// from result paths uses backslashes too.
			this.txtPath.Text = this.txtPath.Text.Trim().Replace("/","\\");
			string path=this.txtPath.Text.Trim();
			if(path=="")
			{
				MessageBox.Show("尚未选择路径");
				return;
			}
			if(!Directory.Exists(path))
			{
				MessageBox.Show("选择路径不存在");
				return;
			}
			FileListResult.Clear();
			this.lbFileList.Items.Clear();
			GetAllFilePath(this.txtPath.Text);
			this.progressBar.Maximum=FileListResult.Count;
			if(FileListResult.Count>0)
			{
				foreach(string s in FindLost())
					this.lbFileList.Items.Add(s);
				this.progressBar.Value=this.progressBar.Maximum;
				if(this.lbFileList.Items.Count>0)
					MessageBox.Show("共丢失"+this.lbFileList.Items.Count+"个事件，请核对!\r\n\r\n友情提示:可以单击导出按钮保存到指定的文件.",@"消息提示框");
				else
					MessageBox.Show("恭喜你,未发现丢失的事件!",@"消息提示框");
			}
			else
				MessageBox.Show("指定的目录未发现任何*.aspx.cs或*.ascx.cs文件!",@"消息提示框");
		}
		private void SynchProgressBar()
		{
			this.progressBar.Value=finishFileNum;
		}
		/// <summary>
		/// Depth-first: this folder's *.aspx.cs files, then its *.ascx.cs files, then each
		/// subfolder in turn, so results are grouped by folder.
		/// </summary>
		private void GetAllFilePath(string Path)
		{
			foreach(string s in Directory.GetFiles(Path,"*.aspx.cs"))
				FileListResult.Add(s);
			foreach(string s in Directory.GetFiles(Path,"*.ascx.cs"))
				FileListResult.Add(s);
			foreach(string s in Directory.GetDirectories(Path))
				GetAllFilePath(s);
			
		}
		/// <summary>
		/// 找到丢失的事件
		/// </summary>
		private ArrayList FindLost()
		{
			Regex reg1,reg2;
			Match match1,match2;
			ArrayList lostList=new ArrayList();
			string text=string.Empty;				//当前文件内容
			string functionName=string.Empty;		//当前function名
			// Read once, so the radio choice in effect when the search starts applies to every
			// report line.
			bool ShowRelatePath=rb0.Checked;
			
			foreach(string s in FileListResult)
			{
				using(StreamReader sr=new StreamReader(s))
					if((text = sr.ReadToEnd()) != null) 
					{
						// Matches, for example, private void btnOk_Click(object sender,
						// System.EventArgs e) and captures btnOk_Click; the prefix group also
						// admits MouseEventArgs or dotted names, and case is ignored.
						reg1=new Regex("private[\\s]+void[\\s]+(?<FunctionName>\\w+)\\(object[\\s]+(?<senderName>\\w+),"
							+"[\\s]+(?<EventArgsPrefix>[A-Za-z0-9_\\.]*)EventArgs[\\s]+(?<EventArgsName>\\w+)\\)",
							RegexOptions.IgnoreCase);
						for(match1=reg1.Match(text);match1.Success;match1=match1.NextMatch())
						{
							functionName=match1.Result("${FunctionName}");
							//查找是否使用了
							reg2=new Regex(@"\(" + "(?<senderName>[this\\.]*)" + functionName + @"\)");	
							match2=reg2.Match(text);
							//没找到
							if(!match2.Success)
								if(ShowRelatePath)
									lostList.Add(string.Format("{0},丢失事件:{1}",s.Replace(this.txtPath.Text,""),functionName));
								else
									lostList.Add(string.Format("{0},丢失事件:{1}",s,functionName));
						}
					}
				// Advanced for every file, whether or not anything was found, so the bar ends at
				// Maximum.
				finishFileNum++;
				SynchProgressBar();
			}
			return lostList;
		}

		/// <summary>
		/// 显示文件详细信息
		/// </summary>
		private void lbFileList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.lbFileList.SelectedItems.Count>0)
			{
				string text="详细信息:\r\n";
				// Each selected report line is appended on its own line under the heading.
				foreach(object o in this.lbFileList.SelectedItems)
					text=text+"\r\n"+o.ToString();
				MessageBox.Show(text,@"消息提示框");
			}
		}

		/// <summary>
		/// 导出文件
		/// </summary>
		private void btnOut_Click(object sender, System.EventArgs e)
		{
			if(this.lbFileList.Items.Count==0)
			{
				MessageBox.Show(@"没有可导出的信息",@"消息提示框");
				return;
			}
			this.saveFileDialog.Filter="文本文件(*.txt)|*.txt";
			this.saveFileDialog.Title="选择要保存的路径...";

			if(this.saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// false overwrites any existing file; the GB2312 encoding is used for the Chinese
				// report text.
				using(StreamWriter sw=new StreamWriter(this.saveFileDialog.FileName,false,Encoding.GetEncoding("GB2312")))
				{
					int i=1;
					// Numbers from 1, so the first line is written as 1、 followed by its report
					// text.
					foreach(string s in this.lbFileList.Items)
						sw.WriteLine((i++)+"、"+s);
					sw.Flush();
				}
				MessageBox.Show("导出成功!",@"消息提示框"+"\t\t\t\t");
			}

		}
	}
}
