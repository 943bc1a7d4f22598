/*
 * Drives the stub ServiceController by rewriting its status file through Fixture, then checks how
 * frmMain and ServerHandler follow. The status bar's second panel tracks and rewords the state,
 * the Start and Stop buttons change the file and swap which one is enabled, and failures appear in
 * the first panel. Each test begins with Fixture.Reset, so the registry and the service file start
 * from a known state.
 */
namespace CreditCardAuthenticationManager.Tests
{
    using System.Threading;
    using System.Windows.Forms;
    using Xunit;

    public class ServiceTests
    {
        [Fact]
        public void StatusBarFollowsTheService()
        {
            Fixture.Reset("Running");
            using (frmMain form = Fixture.Open())
            {
                // The panel is filled after Open returns, so it is polled, with messages pumped,
                // for up to three seconds.
                Assert.True(Fixture.WaitFor(() => Fixture.Panel(form, 1) == "Running", 3000));
                Fixture.SetService("StartPending");
                Assert.True(Fixture.WaitFor(() => Fixture.Panel(form, 1) == "Start Pending", 3000));
                Fixture.SetService(null);
                // With no file the stub throws on every status read, which the form is expected to
                // show as Not responding.
                Assert.True(Fixture.WaitFor(() => Fixture.Panel(form, 1) == "Not responding", 3000));
            }
        }

        [Fact]
        public void StartServerStartsTheService()
        {
            Fixture.Reset("Stopped");
            using (frmMain form = Fixture.Open())
            {
                // PerformClick runs the click handler before Click returns, so the file and the
                // buttons can be checked at once.
                Fixture.Click(form, "btnStart");
                Assert.Equal("Running", Fixture.ServiceFile());
                Assert.Equal("Running", Fixture.Panel(form, 1));
                Assert.False(Fixture.Find<Button>(form, "btnStart").Enabled);
                Assert.True(Fixture.Find<Button>(form, "btnStop").Enabled);
            }
        }

        [Fact]
        public void StopServerStopsTheService()
        {
            Fixture.Reset("Running");
            using (frmMain form = Fixture.Open())
            {
                Fixture.Click(form, "btnStop");
                Assert.Equal("Stopped", Fixture.ServiceFile());
                Assert.Equal("Stopped", Fixture.Panel(form, 1));
                Assert.True(Fixture.Find<Button>(form, "btnStart").Enabled);
                Assert.False(Fixture.Find<Button>(form, "btnStop").Enabled);
            }
        }

        [Fact]
        public void ButtonsReportWhenTheServiceCannotChange()
        {
            Fixture.Reset("Stopped");
            using (frmMain form = Fixture.Open())
            {
                Fixture.SetService(null);
                Fixture.Click(form, "btnStart");
                Assert.Equal("Unable to start server", Fixture.Panel(form, 0));
            }
            Fixture.Reset("Running");
            using (frmMain form = Fixture.Open())
            {
                // The file says Stopped while the form opened with Running, so the stub's Stop,
                // which needs Running, fails.
                Fixture.SetService("Stopped");
                Fixture.Click(form, "btnStop");
                Assert.Equal("Unable to stop server", Fixture.Panel(form, 0));
            }
        }

        [Fact]
        public void WaitForStopEndsWhenTheServiceStops()
        {
            Fixture.Reset("StopPending");
            ServerHandler handler = Fixture.Handler();
            // The file turns Stopped only after half a second, so WaitForStop has to keep polling
            // rather than succeed on its first read.
            Thread stopper = new Thread(() => { Thread.Sleep(500); Fixture.SetService("Stopped"); });
            stopper.Start();
            Assert.True(handler.WaitForStop());
            stopper.Join();

            Fixture.SetService(null);
            Assert.False(handler.WaitForStop());
        }

        [Fact]
        public void HandlerRefusesStartFromRunningAndStopFromPending()
        {
            Fixture.Reset("Running");
            ServerHandler handler = Fixture.Handler();
            Assert.False(handler.StartServer());
            Fixture.SetService("StartPending");
            // The stub caches Status until Refresh or WaitForStatus, so the handler is asked for
            // its status here before StopServer is tried.
            handler.getStatus();
            Assert.False(handler.StopServer());
            // The unchanged file shows that the refused stop wrote nothing.
            Assert.Equal("StartPending", Fixture.ServiceFile());
        }

        [Fact]
        public void HandlerRewordsOnlyThePendingStates()
        {
            Fixture.Reset("Running");
            ServerHandler handler = Fixture.Handler();
            Assert.Equal("Running", handler.getStatus());
            Fixture.SetService("StartPending");
            // Only the pending states gain a space. Running, above, passes through as the stub
            // names it.
            Assert.Equal("Start Pending", handler.getStatus());
            Fixture.SetService("StopPending");
            Assert.Equal("Stop Pending", handler.getStatus());
        }
    }
}
