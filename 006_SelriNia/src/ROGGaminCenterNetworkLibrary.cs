/*
 * Declares an empty class in the SelriNia namespace, with no fields or methods of its own.
 */
using System.Net.Sockets;
using Windows.Devices.Bluetooth.Rfcomm;
using Windows.Foundation;
using Windows.Networking.Connectivity;
using Windows.Networking.Proximity;
using Windows.Networking.Sockets;
using Windows.Security.Cryptography;
using Windows.Storage.Streams;

namespace SelriNia
{
    class ROGGaminCenterNetworkLibrary
    {
    }
}
