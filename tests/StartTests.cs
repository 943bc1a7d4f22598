/*
 * Opens the main window and checks its starting layout and the service status it shows. It also
 * checks that the IP control's octet boxes accept digits only.
 */
namespace CreditCardAuthenticationManager.Tests
{
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;

    public class StartTests
    {
        [Fact]
        public void WindowOpensWithTabsButtonsAndServiceStatus()
        {
            Fixture.Reset("Stopped");
            using (frmMain form = Fixture.Open())
            {
                Assert.True(form.Visible);
                // Tab titles in order. The settings tests rely on index 1 being EPP and index 2
                // Mid American.
                Assert.Equal(new[] { "General Settings", "EPP Settings", "Mid American Settings" },
                    Fixture.Find<TabControl>(form, "tbcSettings").TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.True(Fixture.Find<Button>(form, "btnStart").Enabled);
                Assert.False(Fixture.Find<Button>(form, "btnStop").Enabled);
                Assert.True(Fixture.Find<Button>(form, "btnSave").Visible);
                Assert.True(Fixture.WaitFor(() => Fixture.Panel(form, 1) == "Stopped", 3000));
            }
        }

        [Fact]
        public void IpAddressTakesDigitsOnly()
        {
            Fixture.Reset("Stopped");
            using (frmMain form = Fixture.Open())
            {
                IPAddressControl txtip = Fixture.Find<IPAddressControl>(form, "txtip");
                NumberTextBox octet = txtip.Controls.OfType<NumberTextBox>().First();
                // The form must be active for SendKeys to reach the focused box.
                form.Activate();
                octet.Focus();
                // One key at a time, as typed: a batch would reach KeyPress after all its KeyDowns.
                foreach (string key in new[] { "1", "a", "+2", "2" })
                    SendKeys.SendWait(key);
                // The letter and Shift+2 are refused, leaving only the typed digits 1 and 2.
                Assert.Equal("12", octet.Text);
                // The three untouched boxes read as 0.
                Assert.Equal("12.0.0.0", txtip.Text);

                // Setting Text splits the string back into the four boxes.
                txtip.Text = "10.0.12.7";
                Assert.Equal("10.0.12.7", txtip.Text);
            }
        }
    }
}
