/*
 * Checks that the Exit button closes and disposes the main window, and that minimizing hides it.
 */
namespace CreditCardAuthenticationManager.Tests
{
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;

    public class WindowTests
    {
        [Fact]
        public void ExitClosesTheWindow()
        {
            Fixture.Reset("Stopped");
            // No using block: Exit itself disposes the form, which the next lines wait for.
            frmMain form = Fixture.Open();
            Fixture.Click(form, "btnExit");
            Assert.True(Fixture.WaitFor(() => form.IsDisposed, 1000));
            Assert.DoesNotContain(form, Application.OpenForms.Cast<Form>());
        }

        [Fact]
        public void MinimizingHidesTheWindow()
        {
            Fixture.Reset("Stopped");
            using (frmMain form = Fixture.Open())
            {
                form.WindowState = FormWindowState.Minimized;
                // Hiding is polled, as it may come after the minimize.
                Assert.True(Fixture.WaitFor(() => !form.Visible, 2000));
            }
        }
    }
}
