/*
 * One test opens the form through FormDriver and checks its title and button, that focusing the
 * user name box selects all of its text, that activating the window moves focus to the DSN box,
 * that a blank DSN is refused, and that Cancel hides the form.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DatabaseUpdaterTests
{
	public class StartTests
	{
		[Fact]
		public void WindowTakesInputRefusesAnEmptyDsnAndCancelEnds()
		{
			using (var driver = new FormDriver())
			{
				Assert.True(driver.Form.Visible);
				Assert.Equal("Database Update Utility", driver.Form.Text);
				Assert.Equal("Update", driver.Find<Button>("cmdEnter").Text);
				var user = driver.Find<TextBox>("txtUserName");
				user.Text = "someone";
				user.Select(2, 0);
				user.Focus();
				// The caret was put at offset 2 with nothing selected, so this only holds if
				// focusing the box selects its whole text.
				Assert.Equal(user.Text.Length, user.SelectionLength);
				// Xvfb has no window manager to activate the window, so raise Activated as it would.
				typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(driver.Form, new object[] { EventArgs.Empty });
				Assert.True(driver.Find<TextBox>("txtDSN").Focused);

				// Two spaces count as no DSN: exactly one message box appears and the form stays
				// open.
				Assert.Equal(new[] { "Enter some DSN" }, driver.Press("cmdEnter", "  "));
				Assert.True(driver.Form.Visible);

				driver.Press("cmdCancel");
				Assert.False(driver.Form.Visible);
			}
		}
	}
}
