using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telvizo.MonitorWare.Console;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DatabaseUpdaterTests
{
	/// <summary>
	/// Opens the form in the output folder, as the start command does, and works it as a user.
	/// </summary>
	public class FormDriver : IDisposable
	{
		public readonly DatabaseUpdater Form;

		public FormDriver()
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			Form = new DatabaseUpdater();
			Form.Show();
			Application.DoEvents();
		}

		public T Find<T>(string name) where T : Control
		{
			return (T)Form.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Fills the boxes, presses the button and answers the question with <paramref name="answer"/>
		/// and every other message box with OK; returns the texts of the boxes in order.
		/// </summary>
		public List<string> Press(string button, string dsn = "", DialogResult answer = DialogResult.Yes)
		{
			Find<TextBox>("txtDSN").Text = dsn;
			Find<TextBox>("txtUserName").Text = "events";
			Find<TextBox>("txtPass").Text = "events";
			var seen = new List<string>();
			FieldInfo text = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
				.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			var timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
					if (box != Form && box.Visible && box.DialogResult == DialogResult.None)
					{
						seen.Add((string)text.GetValue(box));
						box.DialogResult = box.Text == "Database Update Required" ? answer : DialogResult.OK;
					}
			};
			timer.Start();
			Find<Button>(button).PerformClick();
			timer.Stop();
			Application.DoEvents();
			return seen;
		}

		/// <summary>
		/// Debug.log as it stands: Mono lets no other FileStream open it while the form writes it.
		/// </summary>
		public string Log()
		{
			using (var reader = new System.IO.StreamReader(new Mono.Unix.UnixFileInfo("Debug.log").OpenRead()))
				return reader.ReadToEnd();
		}

		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
			// The form never closes Debug.log (one form a run); close it so the next form can open it.
			((System.IO.StreamWriter)typeof(DatabaseUpdater).GetField("fileWriter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form)).Close();
		}
	}
}
