/*
 * Holds shared network constants and one static PacketFactoryManager exposed as
 * g_PacketFactoryManager.
 */
using System;

public class TcpConfig
{
	public const Int32 PACKET_MAX_LENGTH = 4096;
	public const Int32 DEFAULT_BUFFER_SIZE = 32768;
	/// <summary>
	/// RING_BUFFER_SIZE is 100 times PACKET_MAX_LENGTH (409600 = 100 × 4096).
	/// </summary>
	public const Int32 RING_BUFFER_SIZE = 409600;
	public const Int32 SOCKET_BUFFER_RECEIVE = 32768;
	public const Int32 SOCKET_BUFFER_SEND = 32768;
	public const Int32 SOCKET_TIMEOUT_RECEIVE = 3000;
	public const Int32 SOCKET_TIMEOUT_SEND = 100;
	public const Int32 SOCKET_TIMEOUT_LINGER = 2;
	public const Int32 SOCKET_ERROR = -1;
	public const int SOCKET_TIMEOUT_CONNECT = 15;
	public static PacketFactoryManager g_PacketFactoryManager = new PacketFactoryManager();
}
