/*
 * Static helpers that find a Windows service by its exact service name among all installed
 * services, then check, start or stop it. Each method enumerates ServiceController.GetServices
 * afresh and swallows every exception. Failures therefore show only through return values: false
 * from the install check, true (started) from the status check, and nothing at all from start and
 * stop.
 */
namespace DataBackupRestore
{
    using System;
    using System.Linq;
    using System.ServiceProcess;

    public class WindowsServiceHelper
    {

        //判断服务是否已安装
        public static Boolean ISWindowsServiceInstalled(string serviceName)
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();

                if (services.Count() > 0)
                {
                    foreach (ServiceController sc in services)
                    {
                        // The match is exact and case-sensitive on the service name, not the
                        // display name.
                        if (sc.ServiceName == serviceName)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        //启动windwos服务
        public static void StartService(String serviceName)
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();

                foreach (ServiceController sc in services)
                {
                    if (sc.ServiceName==serviceName)
                    {
                        sc.Start();
                        // Blocks for up to 30 seconds. If Running isn't reached, WaitForStatus
                        // throws a timeout exception, which the empty catch discards.
                        sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    }
                }
            }
            catch
            {
            }   
        }
        //停止windwos服务
        public static void StopService(String serviceName)
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();

                foreach (ServiceController sc in services)
                {
                    if (sc.ServiceName == serviceName)
                    {
                        sc.Stop();
                        // Any exception from Stop or from the 30-second wait for Stopped is
                        // discarded by the empty catch below.
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                    }
                }
            }
            catch
            {
            }
        }
        //判断服务是否已经启动
        public static Boolean ISStart(string serviceName)
        {
            // Defaults to true, so an unknown service or a failed lookup reports as started. Only
            // Stopped or StopPending turn it false.
            Boolean IsStatus = true;
            try
            {
                ServiceController[] services = ServiceController.GetServices();

                foreach (ServiceController sc in services)
                {
                    if (sc.ServiceName == serviceName)
                    {
                        if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.StopPending)
                        {
                            IsStatus = false;
                        }
                    }
                }
            }
            catch
            {
            }
            return IsStatus;
        }
    }
}
