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
				Assert.Equal(user.Text.Length, user.SelectionLength);

				Assert.Equal(new[] { "Enter some DSN" }, driver.Press("cmdEnter", "  "));
				Assert.True(driver.Form.Visible);
				Assert.True(driver.Find<TextBox>("txtDSN").Focused);

				driver.Press("cmdCancel");
				Assert.False(driver.Form.Visible);
			}
		}
	}
}
