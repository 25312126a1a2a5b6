/*
 * Declares two enumerations with explicit numeric values: ServiceEnum with three roles, where zero
 * names the combined Service_Client case, and ChannelEnum naming the IPC, TCP and HTTP remoting
 * channel kinds.
 */
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Services;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using Operation;
using DriverObject;

namespace CymeTor
{
    /// <summary>
    /// Enum ServiceEnum
    /// </summary>
    public enum ServiceEnum
    {
        /// <summary>
        /// Zero is the default of an unassigned ServiceEnum field, so an unset value reads as
        /// Service_Client.
        /// </summary>
        Service_Client = 0,
        Service = 1,
        Client = 2
    }

    /// <summary>
    /// Enum ChannelEnum
    /// </summary>
    public enum ChannelEnum
    {
        IpcChannel = 0,
        TcpChannel = 1,
        HttpChannel = 2
    }
}
