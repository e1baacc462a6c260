// Stand-in for Photon's wire protocol, shared by the relay and its clients: a message is an object[] sent as a
// 4-byte length and the values, each a type tag and its bytes (null, bool, byte, short, int, long, float, double,
// string, arrays and Hashtable: the types the scripts pass in RPCs, streams and room properties).
using System;
using System.IO;
using System.Text;
using ExitGames.Client.Photon;

internal static class PhotonWire
{
	// Returns the bytes written, for the traffic counts.
	internal static int Write(Stream stream, object[] message)
	{
		var body = new MemoryStream();
		var w = new BinaryWriter(body, Encoding.UTF8);
		Put(w, message);
		w.Flush();
		var frame = new byte[4 + body.Length];
		BitConverter.TryWriteBytes(frame.AsSpan(0, 4), (int)body.Length);
		body.ToArray().CopyTo(frame, 4);
		stream.Write(frame, 0, frame.Length);
		return frame.Length;
	}

	// The next message, or null at the end of the stream.
	internal static object[] Read(Stream stream, out int size)
	{
		size = 0;
		var head = new byte[4];
		if (!Fill(stream, head)) return null;
		var body = new byte[BitConverter.ToInt32(head, 0)];
		if (!Fill(stream, body)) return null;
		size = 4 + body.Length;
		return (object[])Get(new BinaryReader(new MemoryStream(body), Encoding.UTF8));
	}

	static bool Fill(Stream stream, byte[] buffer)
	{
		for (int n = 0; n < buffer.Length;)
		{
			int got = stream.Read(buffer, n, buffer.Length - n);
			if (got <= 0) return false;
			n += got;
		}
		return true;
	}

	static void Put(BinaryWriter w, object v)
	{
		switch (v)
		{
			case null: w.Write((byte)0); break;
			case bool b: w.Write((byte)1); w.Write(b); break;
			case byte b: w.Write((byte)2); w.Write(b); break;
			case short s: w.Write((byte)3); w.Write(s); break;
			case int i: w.Write((byte)4); w.Write(i); break;
			case long l: w.Write((byte)5); w.Write(l); break;
			case float f: w.Write((byte)6); w.Write(f); break;
			case double d: w.Write((byte)7); w.Write(d); break;
			case string s: w.Write((byte)8); w.Write(s); break;
			case Hashtable h:
				w.Write((byte)9); w.Write(h.Count);
				foreach (var pair in h) { Put(w, pair.Key); Put(w, pair.Value); }
				break;
			case Array a:
				w.Write((byte)10); w.Write(Tag(a.GetType().GetElementType())); w.Write(a.Length);
				foreach (var item in a) Put(w, item);
				break;
			default: throw new ArgumentException("Photon cannot send a value of type " + v.GetType().Name);
		}
	}

	static readonly Type[] arrayTypes = { typeof(object), typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(string) };
	static byte Tag(Type element)
	{
		int i = Array.IndexOf(arrayTypes, element);
		if (i < 0) throw new ArgumentException("Photon cannot send an array of " + element.Name);
		return (byte)i;
	}

	static object Get(BinaryReader r)
	{
		switch (r.ReadByte())
		{
			case 0: return null;
			case 1: return r.ReadBoolean();
			case 2: return r.ReadByte();
			case 3: return r.ReadInt16();
			case 4: return r.ReadInt32();
			case 5: return r.ReadInt64();
			case 6: return r.ReadSingle();
			case 7: return r.ReadDouble();
			case 8: return r.ReadString();
			case 9:
				var h = new Hashtable();
				for (int n = r.ReadInt32(); n > 0; n--) { object key = Get(r); h[key] = Get(r); }
				return h;
			case 10:
				Type element = arrayTypes[r.ReadByte()];
				var a = Array.CreateInstance(element, r.ReadInt32());
				for (int i = 0; i < a.Length; i++) a.SetValue(Get(r), i);
				return a;
			default: throw new InvalidDataException("bad Photon message");
		}
	}
}
