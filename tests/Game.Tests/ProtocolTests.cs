// Protocol rules the network jobs rest on: frame cutting (DataBuffer), JSON numbers and order (FCJson),
// message dispatch (MessageCenter), the message classes' wire bytes (J78) and the stream helpers (J79).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EvroLio.Utils;
using HttpCommand;
using ProtoCode;
using UnityEngine;
using Xunit;

[Collection("server")]
public class ProtocolTests
{
	readonly ServerProcess _server;

	public ProtocolTests(ServerFixture fixture) { _server = fixture.Server; }

	// A frame as the server writes it: 4-byte big-endian length with the 6-byte header, 2-byte command, body.
	static byte[] Frame(ProtocolCommand cmd, params byte[] body)
	{
		int n = body.Length + 6;
		return new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n, (byte)((int)cmd >> 8), (byte)cmd }.Concat(body).ToArray();
	}

	// Issue 4 rule (J77): two frames in one read come out one per call; a frame split over reads waits.
	[Fact]
	public void DataBufferCutsJoinedAndSplitFrames()
	{
		DataBuffer buffer = new DataBuffer(8);
		byte[] third = Frame(ProtocolCommand.protobuf_GetRoles, 7, 8, 9, 10);
		byte[] read = Frame(ProtocolCommand.protobuf_Ping).Concat(Frame(ProtocolCommand.protobuf_UpProps, 1, 2)).Concat(third.Take(3)).ToArray();
		buffer.AddBuffer(read, read.Length);
		List<SocketData> got = new List<SocketData>();
		SocketData data;
		while (buffer.GetData(out data)) got.Add(data);
		Assert.Equal(new[] { ProtocolCommand.protobuf_Ping, ProtocolCommand.protobuf_UpProps }, got.Select(d => d._protocallType).ToArray());
		Assert.Empty(got[0]._data);
		Assert.Equal(new byte[] { 1, 2 }, got[1]._data);
		buffer.AddBuffer(third.Skip(3).Take(5).ToArray(), 5);
		Assert.False(buffer.GetData(out data));
		buffer.AddBuffer(third.Skip(8).ToArray(), 2);
		Assert.True(buffer.GetData(out data));
		Assert.Equal(ProtocolCommand.protobuf_GetRoles, data._protocallType);
		Assert.Equal(new byte[] { 7, 8, 9, 10 }, data._data);
		Assert.False(buffer.GetData(out data));
	}

	// Issue 4 rule: whole numbers decode as boxed int, decimals as float, objects keep document order.
	[Fact]
	public void JsonNumbersAndOrder()
	{
		JsonHashtable ht = (JsonHashtable)FCJson.jsonDecode("{\"z\": 3, \"a\": -1.5, \"m\": [1, 2.0, \"x\", true, null], \"b\": {}}");
		Assert.IsType<int>(ht["z"]);
		Assert.Equal(-1.5f, Assert.IsType<float>(ht["a"]));
		ArrayList list = (ArrayList)ht["m"];
		Assert.Equal(new object[] { 1, 2f, "x", true, null }, list.ToArray());
		Assert.Equal(new object[] { 3, -1.5f, list, ht["b"] }, ht.ValueList.ToArray());
		Assert.IsType<JsonHashtable>(ht["b"]);
		Assert.Equal(3, ((Hashtable)FCJson.jsonDecode(FCJson.jsonEncode(ht)))["z"]);
	}

	// Issue 4 rule: bad or empty text decodes to null.
	[Theory]
	[InlineData("")]
	[InlineData("{\"a\": 1")]
	[InlineData("[1,]")]
	[InlineData("{} x")]
	public void BadJsonIsNull(string json)
	{
		Assert.Null(FCJson.jsonDecode(json));
	}

	// Issue 4 rule: every observer of a command is called; one removed by another during dispatch is not (the launcher's
	// MessageCenter, with a command no screen observes).
	[Fact]
	public void MessageCenterMulticastsAndHonoursRemoval()
	{
		Assert.True(Harness.BootToLogin(_server));
		MessageCenter center = MessageCenter.Instance;
		List<string> calls = new List<string>();
		Callback_NetMessage_Handle b = data => calls.Add("b" + data[0]);
		center.addObsever(ProtocolCommand.protobuf_RedDot, data => { calls.Add("a" + data[0]); center.removeObserver(ProtocolCommand.protobuf_RedDot, b); });
		center.addObsever(ProtocolCommand.protobuf_RedDot, b);
		center.addObsever(ProtocolCommand.protobuf_RedDot, data => calls.Add("c" + data[0]));
		center.addObsever(ProtocolCommand.protobuf_Ping, data => calls.Add("p"));
		Queue<Event_NetMessageData> queue = SocketManager.Instance.netMessageDataQueue;
		for (byte i = 1; i <= 2; i++) queue.Enqueue(new Event_NetMessageData { _eventType = ProtocolCommand.protobuf_RedDot, _eventData = new[] { i } });
		EngineRunner.Step(0.1f);
		Assert.Equal(new[] { "a1", "c1", "a2", "c2" }, calls);
		Assert.Empty(queue);
	}

	// J78: a message's wire bytes and its round trip through SocketManager's serializer.
	[Fact]
	public void MessageWireBytes()
	{
		byte[] bytes = SocketManager.ProtoBuf_Serializer(new C2SCreatRole { accountId = 150, nickName = "Ab" });
		Assert.Equal(new byte[] { 0x08, 0x96, 0x01, 0x12, 0x02, 0x41, 0x62 }, bytes);
		C2SCreatRole back = SocketManager.ProtoBuf_Deserialize<C2SCreatRole>(bytes);
		Assert.Equal(150, back.accountId);
		Assert.Equal("Ab", back.nickName);
	}

	// J79: StreamBuffer writes network order and reads back; the HTTP string helpers prefix the byte count.
	[Fact]
	public void StreamHelpersRoundTrip()
	{
		StreamBuffer w = new StreamBuffer();
		w.WriteByte(9); w.WriteShort(-2); w.WriteInt(0x01020304); w.WriteLong(long.MinValue); w.WriteBool(true); w.WriteUTFString("hé");
		byte[] bytes = w.ToArray();
		w.Close();
		Assert.Equal(new byte[] { 1, 2, 3, 4 }, bytes.Skip(3).Take(4));
		StreamBuffer r = new StreamBuffer(bytes);
		Assert.Equal(9, r.ReadByte());
		Assert.Equal(-2, r.ReadShort());
		Assert.Equal(0x01020304, r.ReadInt());
		Assert.Equal(long.MinValue, r.ReadLong());
		Assert.Equal(1, r.ReadByte());
		Assert.Equal("hé", r.ReadUTFString());

		MemoryStream m = new MemoryStream();
		NetRequest.WriteString(new BinaryWriter(m), "hé");
		Assert.Equal(new byte[] { 3, 0 }, m.ToArray().Take(2));
		m.Position = 0;
		Assert.Equal("hé", NetResponse.ReadString(new BinaryReader(m)));
		Assert.Equal(-1, NetCmdIDAttribute.GetNetCmdID(typeof(string)));
	}
}
