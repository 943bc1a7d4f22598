/*
 * Checks that frmMain loads its settings from the registry key Fixture.RegKey when it opens and
 * writes them back on save. The paired values show the password, source, pin, merchant ID and
 * merchant password kept reversed in the registry, so pw12 is stored as 21wp. EPP save stops a
 * running service and confirms in a message box. Mid American save confirms in the first status
 * panel without a box. Each save stops at the first bad field with its own message.
 */
namespace CreditCardAuthenticationManager.Tests
{
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Xunit;

    public class SettingsTests
    {
        /// <summary>
        /// Fills the General Settings fields that both save buttons check.
        /// </summary>
        private static void FillGeneral(frmMain form)
        {
            Fixture.Find<IPAddressControl>(form, "txtip").Text = "10.1.2.3";
            Fixture.Find<TextBox>(form, "txtLib").Text = "CCLIB";
            Fixture.Find<TextBox>(form, "txtUser").Text = "QUSER";
            Fixture.Find<TextBox>(form, "txtPass").Text = "pw12";
        }

        private static object Stored(string name)
        {
            // Gives null both for a missing value and for a missing key, as after Reset.
            return Registry.GetValue(Fixture.RegKey, name, null);
        }

        [Fact]
        public void SettingsAreLoadedAtStart()
        {
            Fixture.Reset("Stopped");
            // A stored pcn of 2001 is what opens the form on Mid American, as the last three
            // asserts show.
            Registry.SetValue(Fixture.RegKey, "pcn", "2001");
            Registry.SetValue(Fixture.RegKey, "ip", "10.1.2.3");
            Registry.SetValue(Fixture.RegKey, "db", "CCLIB");
            Registry.SetValue(Fixture.RegKey, "usr", "QUSER");
            Registry.SetValue(Fixture.RegKey, "pas", "21wp");
            Registry.SetValue(Fixture.RegKey, "sk", "crs");
            Registry.SetValue(Fixture.RegKey, "pin", "4321");
            Registry.SetValue(Fixture.RegKey, "mid", "987");
            Registry.SetValue(Fixture.RegKey, "mpw", "terces");
            using (frmMain form = Fixture.Open())
            {
                Assert.Equal("10.1.2.3", Fixture.Find<IPAddressControl>(form, "txtip").Text);
                Assert.Equal("CCLIB", Fixture.Find<TextBox>(form, "txtLib").Text);
                Assert.Equal("QUSER", Fixture.Find<TextBox>(form, "txtUser").Text);
                Assert.Equal("pw12", Fixture.Find<TextBox>(form, "txtPass").Text);
                Assert.Equal("src", Fixture.Find<TextBox>(form, "txtSource").Text);
                Assert.Equal("1234", Fixture.Find<TextBox>(form, "txtPin").Text);
                Assert.Equal("789", Fixture.Find<TextBox>(form, "txtMerchantID").Text);
                Assert.Equal("secret", Fixture.Find<TextBox>(form, "txtMerchantPwd").Text);
                Assert.True(Fixture.Find<RadioButton>(form, "rbtMidAmerican").Checked);
                Assert.True(Fixture.Find<Button>(form, "btnSaveMidAm").Visible);
                Assert.False(Fixture.Find<Button>(form, "btnSave").Visible);
            }
        }

        [Fact]
        public void SaveEppStopsTheServiceAndStoresTheSettings()
        {
            Fixture.Reset("Running");
            using (frmMain form = Fixture.Open())
            {
                FillGeneral(form);
                Fixture.Find<TextBox>(form, "txtSource").Text = "src";
                Fixture.Find<TextBox>(form, "txtPin").Text = "1234";
                // Exactly one message box is expected, and Click has closed it.
                Assert.Equal(new[] { "Changes successfully saved." }, Fixture.Click(form, "btnSave"));
                // Saving while the service runs leaves it Stopped, and Start becomes available.
                Assert.Equal("Stopped", Fixture.ServiceFile());
                Assert.True(Fixture.Find<Button>(form, "btnStart").Enabled);
            }
            // These are read after the form is disposed, showing that the save wrote the registry
            // itself.
            Assert.Equal("10.1.2.3", Stored("ip"));
            Assert.Equal("CCLIB", Stored("db"));
            Assert.Equal("QUSER", Stored("usr"));
            Assert.Equal("21wp", Stored("pas"));
            // EPP save writes pcn 1001 where Reset left none.
            Assert.Equal("1001", Stored("pcn"));
            Assert.Equal("crs", Stored("sk"));
            Assert.Equal("4321", Stored("pin"));
        }

        [Fact]
        public void SaveMidAmericanStoresItsSettings()
        {
            Fixture.Reset("Stopped");
            Registry.SetValue(Fixture.RegKey, "pcn", "2001");
            using (frmMain form = Fixture.Open())
            {
                FillGeneral(form);
                Fixture.Find<TextBox>(form, "txtMerchantID").Text = "789";
                Fixture.Find<TextBox>(form, "txtMerchantPwd").Text = "secret";
                // No box is expected here: the Mid American save reports only in the status bar.
                Assert.Empty(Fixture.Click(form, "btnSaveMidAm"));
                Assert.Equal("Changes successfully saved.", Fixture.Panel(form, 0));
            }
            // pcn keeps 2001, and db shows that this button saves the General fields too.
            Assert.Equal("2001", Stored("pcn"));
            Assert.Equal("987", Stored("mid"));
            Assert.Equal("terces", Stored("mpw"));
            Assert.Equal("CCLIB", Stored("db"));
        }

        [Fact]
        public void ProviderChoiceSwitchesSaveButtonAndPages()
        {
            Fixture.Reset("Stopped");
            using (frmMain form = Fixture.Open())
            {
                TabControl tbcSettings = Fixture.Find<TabControl>(form, "tbcSettings");
                // Page 1 is EPP Settings. With EPP chosen by default, its panel is on and the Mid
                // American one is off.
                tbcSettings.SelectedIndex = 1;
                Assert.True(Fixture.Find<Panel>(form, "pnlEPP").Enabled);
                Assert.False(Fixture.Find<Panel>(form, "pnlMidAmerican").Enabled);

                // Setting Checked on one radio button clears its sibling, and the visible save
                // button switches with it.
                Fixture.Find<RadioButton>(form, "rbtMidAmerican").Checked = true;
                Assert.False(Fixture.Find<RadioButton>(form, "rbtEPP").Checked);
                Assert.True(Fixture.Find<Button>(form, "btnSaveMidAm").Visible);
                Assert.False(Fixture.Find<Button>(form, "btnSave").Visible);

                // On page 2, Mid American Settings, the enabled panels swap to follow the new
                // choice.
                tbcSettings.SelectedIndex = 2;
                Assert.True(Fixture.Find<Panel>(form, "pnlMidAmerican").Enabled);
                Assert.False(Fixture.Find<Panel>(form, "pnlEPP").Enabled);
            }
        }

        [Fact]
        public void SaveEppStopsAtAnEmptyFieldWithItsMessage()
        {
            Fixture.Reset("Stopped");
            using (frmMain form = Fixture.Open())
            {
                Assert.Equal(new[] { "Server IP Address is not valid." }, Fixture.Click(form, "btnSave"));
                Assert.Null(Stored("ip"));

                FillGeneral(form);
                Fixture.Find<TextBox>(form, "txtSource").Text = "src";
                // With all but Pin filled, the message moves to Pin, so fields are checked in
                // order and the first failure ends the save.
                Assert.Equal(new[] { "Pin is not valid." }, Fixture.Click(form, "btnSave"));
                Assert.Null(Stored("pin"));
            }
        }

        [Fact]
        public void SaveMidAmericanStopsAtAnEmptyFieldWithItsMessage()
        {
            Fixture.Reset("Stopped");
            Registry.SetValue(Fixture.RegKey, "pcn", "2001");
            using (frmMain form = Fixture.Open())
            {
                Fixture.Find<TextBox>(form, "txtMerchantID").Text = "789";
                // Mid American checks its merchant fields before the IP address.
                Assert.Equal(new[] { "Merchant ID or Password is empty" }, Fixture.Click(form, "btnSaveMidAm"));

                Fixture.Find<TextBox>(form, "txtMerchantPwd").Text = "secret";
                Assert.Equal(new[] { "Server IP Address is not valid." }, Fixture.Click(form, "btnSaveMidAm"));
                // A failed save leaves no success text and stores no merchant ID.
                Assert.NotEqual("Changes successfully saved.", Fixture.Panel(form, 0));
                Assert.Null(Stored("mid"));
            }
        }
    }
}
