/*
 * Wraps one Windows service controller supplied by the caller. It offers status, start, stop and
 * wait operations that report outcomes as strings or booleans instead of throwing. Start and stop
 * check the controller's current state first and issue the command only when that state permits
 * it. A caller that stops the service can then block on WaitForStop until the stop completes.
 */
namespace CreditCardAuthenticationManager
{
    using System;
    using System.ServiceProcess;

    public class ServerHandler
    {
        private ServiceController svcAuthenticationServer;

        public ServerHandler(ServiceController svcAuthenticationServer)
        {
            this.svcAuthenticationServer = svcAuthenticationServer;
        }

        public string getStatus()
        {
            string cStatus = null;
            try
            {
                // ServiceController caches Status, so without Refresh repeated calls would keep
                // reporting the state read the first time.
                svcAuthenticationServer.Refresh();
                cStatus = svcAuthenticationServer.Status.ToString();
                // Enum names become display text, for example StopPending becomes "Stop Pending".
                // Other states such as Running keep their enum name.
                if (cStatus == "StartPending")
                    cStatus = "Start Pending";
                else if (cStatus == "StopPending")
                    cStatus = "Stop Pending";
            }
            catch (Exception ex)
            {
                // Any failure is shown as the text "Not responding" rather than raised, for
                // example when no service with the controller's name exists.
                cStatus = "Not responding";
            }
            return cStatus;
        }

        public bool StartServer()
        {
            bool bStatus = false;
            try
            {
                bStatus = StartService(svcAuthenticationServer);
            }
            catch (Exception ex)
            {
                bStatus = false;
            }
            return bStatus;
        }

        public bool StopServer()
        {
            bool bStatus = false;
            try
            {
                bStatus = StopService(svcAuthenticationServer);
            }
            catch (Exception ex)
            {
                bStatus = false;
            }
            return bStatus;
        }

        public bool isServerStarted()
        {
            try
            {
                // No Refresh happens here, so this reads whatever status the controller last
                // fetched.
                if (svcAuthenticationServer.Status == ServiceControllerStatus.Running)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool WaitForStop()
        {
            bool bStatus = false;
            try
            {
                // Blocks for up to two minutes. If the service has not stopped by then,
                // WaitForStatus throws, and the catch returns false.
                svcAuthenticationServer.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 2, 0));
                if (svcAuthenticationServer.Status == ServiceControllerStatus.Stopped)
                    bStatus = true;
            }
            catch (Exception ex)
            {
                bStatus = false;
            }
            return bStatus;
        }

        private bool StartService(ServiceController svcControlGen)
        {
            bool bStatus = true;
            try
            {
                // A start is only requested from Stopped or StopPending. Any other state,
                // including Running, returns false without sending a command.
                if (svcControlGen.Status.Equals(ServiceControllerStatus.Stopped) || svcControlGen.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    svcControlGen.Start();
                }
                else
                {
                    bStatus = false;
                }
                // Refresh discards the cached status, so the next Status read fetches the
                // service's new state.
                svcControlGen.Refresh();
            }
            catch (Exception ex)
            {
                bStatus = false;
            }
            return bStatus;
        }

        private bool StopService(ServiceController svcControlGen)
        {
            bool bStatus = true;
            try
            {
                // False here means no stop was sent, not that the service is still running. Use
                // WaitForStop to confirm the stop actually finished.
                if (svcControlGen.Status.Equals(ServiceControllerStatus.Running))
                {
                    svcControlGen.Stop();
                }
                else
                {
                    bStatus = false;
                }
                svcControlGen.Refresh();
            }
            catch (Exception ex)
            {
                bStatus = false;
            }
            return bStatus;
        }
    }
}
