/*
 * Stand-in for Windows' service manager (System.ServiceProcess.ServiceController), compiled into
 * Core only off Windows. A service counts as Running while a process of its name runs on this
 * machine, else Stopped. Status is read at construction and again at each Refresh, as Windows
 * caches it too.
 */
using Core.Utils;

namespace System.ServiceProcess
{
    /// <summary>
    /// 服务状态，取值与 Windows 相同。
    /// </summary>
    internal enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    /// <summary>
    /// 以同名进程是否在运行来表示服务状态。
    /// </summary>
    internal sealed class ServiceController : IDisposable
    {
        private readonly string _serviceName;

        public ServiceController(string name)
        {
            _serviceName = name;
            Refresh();
        }

        public ServiceControllerStatus Status { get; private set; }

        public void Refresh() =>
            Status = ProcessUtils.IsRunning(_serviceName) ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;

        public void Dispose()
        {
        }
    }
}
