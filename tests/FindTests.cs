using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace FindLostEventFile.Tests
{
	/// <summary>
	/// Drives the form as Main creates it: its own buttons are pressed and every window a press opens
	/// is answered from a timer that ticks inside the window's modal loop.
	/// </summary>
	public class FindTests : IDisposable
	{
		readonly Find form = new Find();
		readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public FindTests()
		{
			Directory.CreateDirectory(dir);
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
			Directory.Delete(dir, true);
		}

		T Get<T>(string name)
		{
			return (T)typeof(Find).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		string[] Rows()
		{
			return Get<ListBox>("lbFileList").Items.Cast<string>().ToArray();
		}

		/// <summary>
		/// Runs act and returns the text of each window it opened: a message box's text, else the title.
		/// A message box is answered with its first button; another window goes to answer, or is closed.
		/// </summary>
		List<string> Windows(Action act, Action<Form> answer = null)
		{
			var shown = new List<string>();
			var seen = new HashSet<Form> { form };
			using(var timer = new Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					foreach(Form f in Application.OpenForms.Cast<Form>().Where(seen.Add).ToList())
					{
						var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						shown.Add(text == null ? f.Text : (string)text.GetValue(f));
						// Answered once this tick is over, so that the timer ticks in any window the answer opens.
						f.BeginInvoke((Action)(() =>
						{
							if(text != null)
								f.Controls.OfType<Button>().First().PerformClick();
							else if(answer != null)
								answer(f);
							else
								f.Close();
						}));
					}
				};
				timer.Start();
				act();
			}
			return shown;
		}

		List<string> Search(string path, bool absolute = false)
		{
			Get<TextBox>("txtPath").Text = path;
			Get<RadioButton>(absolute ? "rb1" : "rb0").Checked = true;
			return Windows(Get<Button>("btnFind").PerformClick);
		}

		static void Press(Form dialog, string button)
		{
			dialog.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
		}

		/// <summary>
		/// A web project with three unwired handlers, in walk order Lost1, Lost2 (a dotted EventArgs
		/// subclass), Lost3 in a subfolder's control; two wired ones; and a plain .cs file that is not scanned.
		/// </summary>
		void WriteProject()
		{
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			File.WriteAllText(Path.Combine(dir, "a.aspx.cs"),
				"this.btnA.Click += new System.EventHandler(this.Wired1);\n"
				+ "this.grid.ItemCommand += new DataGridCommandEventHandler(Wired2);\n"
				+ "private void Wired1(object sender, System.EventArgs e) {}\n"
				+ "private void Lost1(object sender, System.EventArgs e) {}\n"
				+ "private void Wired2(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {}\n"
				+ "private void Lost2(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {}\n");
			File.WriteAllText(Path.Combine(dir, "sub", "b.ascx.cs"), "private void Lost3(object sender, EventArgs e) {}\n");
			File.WriteAllText(Path.Combine(dir, "c.cs"), "private void Lost4(object sender, EventArgs e) {}\n");
		}

		[Fact]
		public void Find_lists_each_unwired_handler_with_a_relative_or_absolute_path()
		{
			WriteProject();
			var expected = new[] { "/a.aspx.cs,丢失事件:Lost1", "/a.aspx.cs,丢失事件:Lost2", "/sub/b.ascx.cs,丢失事件:Lost3" };

			var shown = Search(dir);
			// Mono's paths mix separators; they are compared with / alone.
			Assert.Equal(expected, Rows().Select(r => r.Replace('\\', '/')));
			Assert.Equal(new[] { "共丢失3个事件，请核对!\r\n\r\n友情提示:可以单击导出按钮保存到指定的文件." }, shown);
			var bar = Get<ProgressBar>("progressBar");
			Assert.Equal(new[] { 2, 2 }, new[] { bar.Maximum, bar.Value });

			Search(dir, true);
			Assert.Equal(expected.Select(r => dir + r), Rows().Select(r => r.Replace('\\', '/')));
		}

		[Fact]
		public void Find_reports_an_empty_box_a_missing_folder_no_files_and_no_lost_handler()
		{
			Assert.Equal(new[] { "尚未选择路径" }, Search("  "));
			Assert.Equal(new[] { "选择路径不存在" }, Search(Path.Combine(dir, "missing")));
			File.WriteAllText(Path.Combine(dir, "c.cs"), "private void Lost4(object sender, EventArgs e) {}\n");
			Assert.Equal(new[] { "指定的目录未发现任何*.aspx.cs或*.ascx.cs文件!" }, Search(dir));

			WriteProject();
			Search(dir);
			Assert.Equal(3, Rows().Length);
			string wired = Path.Combine(dir, "wired");
			Directory.CreateDirectory(wired);
			File.WriteAllText(Path.Combine(wired, "w.aspx.cs"),
				"Load += new EventHandler(this.Page_Load);\nprivate void Page_Load(object sender, System.EventArgs e) {}\n");
			Assert.Equal(new[] { "恭喜你,未发现丢失的事件!" }, Search(wired));
			Assert.Empty(Rows());
		}

		[Fact]
		public void Selecting_a_row_shows_its_details()
		{
			WriteProject();
			Search(dir);
			var shown = Windows(() => Get<ListBox>("lbFileList").SelectedIndex = 1);
			Assert.Equal(new[] { "详细信息:\r\n\r\n" + Rows()[1] }, shown);
		}

		[Fact]
		public void Export_writes_the_numbered_rows_in_GB2312_and_needs_rows()
		{
			Assert.Equal(new[] { "没有可导出的信息" }, Windows(Get<Button>("btnOut").PerformClick));

			WriteProject();
			Search(dir);
			string file = Path.Combine(dir, "out.txt");
			File.WriteAllText(file, new string('x', 1000));
			var shown = Windows(Get<Button>("btnOut").PerformClick, dialog =>
			{
				dialog.Controls.OfType<ComboBox>().Single(c => c.Text == "").Text = file;
				Press(dialog, "Save");
			});
			Assert.Equal("导出成功!", shown.Last());
			using(var reader = new StreamReader(file, Encoding.GetEncoding("GB2312"), false))
				Assert.Equal(string.Concat(Rows().Select((r, i) => (i + 1) + "、" + r + Environment.NewLine)), reader.ReadToEnd());
		}

		[Fact]
		public void Browse_puts_the_folder_into_the_box_on_OK_only()
		{
			var browser = Get<FolderBrowserDialog>("folderBrowser");
			var path = Get<TextBox>("txtPath");
			browser.SelectedPath = dir;
			Windows(Get<Button>("btnBrow").PerformClick, dialog => Press(dialog, "OK"));
			Assert.Equal(dir, path.Text);

			browser.SelectedPath = Path.GetTempPath();
			Windows(Get<Button>("btnBrow").PerformClick, dialog => Press(dialog, "Cancel"));
			Assert.Equal(dir, path.Text);
		}
	}
}
