// Stand-in for PUN's PhotonStream: the values OnPhotonSerializeView writes on the owner and reads on the others.
using System.Collections.Generic;

public class PhotonStream
{
	readonly List<object> values;
	int readIndex;

	public PhotonStream(bool write, object[] incoming)
	{
		isWriting = write;
		values = incoming == null ? new List<object>() : new List<object>(incoming);
	}

	public bool isWriting { get; }
	public int Count => values.Count;

	public void SendNext(object value) { values.Add(value); }
	public object ReceiveNext() { return readIndex < values.Count ? values[readIndex++] : null; }
	public object[] ToArray() { return values.ToArray(); }
}
