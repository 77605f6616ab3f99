using System.Linq;
using System.Diagnostics;

namespace NortaRia.Interface
{
    public interface IAdb
    {
        /// <summary>
        /// Creates a forward socket connection between the adb host and device using a TCP local port.
        /// </summary>
        /// <param name="dev">Target device to connect</param>
        /// <param name="localPort">Local TCP port number to bind on host</param>
        /// <param name="remotePort">Target TDP port number to bind on device</param>
        /// <returns>host_serial, device_serial </returns>
        string CreateForward(IDevice dev, int localPort, int remotePort);

        /// <summary>
        /// Creates a forward socket connection between the adb host and device using a LOCAL ABSTRACT socket on device.
        ///  http://elinux.org/Android_IPC#Local_domain_sockets
        /// </summary>
        /// <param name="dev">Target device to connect</param>
        /// <param name="localPort">Local TCP port number to bind on host</param>
        /// <param name="localabstract">Target local abstract unix domain socket to bind on device</param>
        /// <returns>host_serial, device_serial </returns>
        string CreateForward(IDevice dev, int localPort, string localabstract);

        /// <summary>
        /// Creates a reverse socket connection between device and the adb host using a target TCP port on device.
        /// </summary>
        /// <param name="remotePort">Target TDP port number to bind on device</param>
        /// <param name="localPort">Local TCP port number to bind on host</param>
        /// <returns>device_serial</returns>
        string CreateReverse(IDevice dev, int remotePort, int localPort);

        /// <summary>
        /// Creates a reverse socket connection between device and the adb host using a target LOCAL ABSTRACT socket on device.
        /// </summary>
        /// <param name="localabstract">Target local abstract unix domain socket to bind on device</param>
        /// <param name="localPort">Local TCP port number to bind on host</param>
        /// <returns>device_serial</returns>
        string CreateReverse(IDevice dev, string localabstract, int localPort);

        /// <summary>
        /// Removes a single forward socket connection between the adb host and device using a TCP local port that was
        /// previously forwarded using forward tcp:<local_port> tcp:<remote_port>.
        /// </summary>
        /// <param name="dev">Target device to connect</param>
        /// <param name="localPort">Local TCP port number to bind on host</param>
        void RemoveForward(IDevice dev, int localPort);


        /// <summary>
        /// Removes all forward socket connections between the adb host and all devices.
        /// </summary>
        void RemoveForwardAll(IDevice dev);

        /// <summary>
        /// Lists all existing forward socket connections.
        /// The output must use the following format:
        /// (serialnumber) " " (localspec) " " (remotespec) "\n"
        /// Serial number should be first
        /// </summary>
        string ListForward(IDevice dev);


        /// <summary>
        /// Removes a single reverse socket connection on the device that was previously connected from a specific target TCP port.
        /// </summary>
        /// <param name="remotePort">Target TDP port number to bind on device</param>
        void RemoveReverse(IDevice dev, int remotePort);

        /// <summary>
        /// Removes a single reverse socket connection on the device that was previously connected from a specific target LOCAL ABSTRACT socket.
        /// </summary>
        /// <param name="localabstract">Target local abstract unix domain socket to bind on device</param>
        void RemoveReverse(IDevice dev, string localabstract);
        
        /// <summary>
        /// Removes all reverse socket connections from device.
        /// </summary>
        void RemoveReverseAll(IDevice dev);

        /// <summary>
        /// Lists all existing reverse socket connections from device.
        /// The output must use the following format:
        /// "(remote PID)\n(remote Id)\n(LocalName)\n"
        /// One section for each connection, empty if no reverse connection exists
        /// </summary>
        string ListReverse(IDevice dev);


        /// <summary>
        /// Copies the file identified by remotePath on the device to the host.
        /// </summary>
        /// <param name="path">the path to which the file should be copied</param>
        bool PullFile(IDevice device, string remotePath, string path);

        /// <summary>
        /// Copies the file identified by path on the host to the target device.
        /// </summary>
        /// <param name="remotePath">the path where the file should be copied</param>
        bool PushFile(IDevice device, string path, string remotePath);

        /// <summary>
        /// Start an adb command with additional arguments
        /// </summary>
        /// <param name="args">Additional arguments</param>
        /// <returns>The process that was created</returns>
        Process CreateSubprocess(string args);

        /// <summary>
        /// Start a shell command on the device
        /// </summary>
        /// <param name="device">The target device</param>
        /// <param name="command">Shell command</param>
        /// <returns>The output of the shell command</returns>
        string ShellCommand(IDevice device, string command);
    }
}
