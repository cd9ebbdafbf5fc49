// Stand-in for the Unity engine's legacy networking (the host program, not rebuilt): one process
// stands for the network; NetworkViews that share a viewID are the copies of one object on
// different devices.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum RPCMode { OthersBuffered }

    public struct NetworkMessageInfo { }

    public class BitStream
    {
        internal readonly List<object> values;
        private int read;

        internal BitStream(List<object> values, bool writing)
        {
            this.values = values;
            isWriting = writing;
        }

        public bool isWriting { get; private set; }
        public bool isReading { get { return !isWriting; } }

        public void Serialize(ref int value) { value = (int)Next(value); }
        public void Serialize(ref char value) { value = (char)Next(value); }

        private object Next(object value)
        {
            if (isWriting) values.Add(value);
            return isWriting ? value : values[read++];
        }
    }

    public class NetworkView : Behaviour
    {
        public int viewID;
        public bool isMine;

        // Buffered: runs on every other copy at the next network tick, and on copies made later.
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            Network.buffered.Add(new Network.Call { from = this, name = name, args = args });
        }
    }

    internal static class Network
    {
        internal class Call
        {
            public NetworkView from;
            public string name;
            public object[] args;
            public HashSet<NetworkView> reached = new HashSet<NetworkView>();
        }

        internal static readonly List<Call> buffered = new List<Call>();

        private static IEnumerable<NetworkView> Copies(NetworkView view)
        {
            return Object.FindObjectsOfType<NetworkView>().Where(v => v.viewID == view.viewID && v != view);
        }

        internal static void Tick()
        {
            foreach (Call call in buffered.ToList())
            {
                foreach (NetworkView copy in Copies(call.from).Where(v => call.reached.Add(v)))
                {
                    foreach (MonoBehaviour b in copy.gameObject.components.OfType<MonoBehaviour>())
                    {
                        MethodInfo m = World.Method(b.GetType(), call.name);
                        if (m != null && m.IsDefined(typeof(RPC))) World.Send(b, call.name, call.args);
                    }
                }
            }
            foreach (NetworkView view in Object.FindObjectsOfType<NetworkView>().Where(v => v.isMine))
            {
                var written = new List<object>();
                SendSerialize(view, new BitStream(written, true));
                if (written.Count == 0) continue;
                foreach (NetworkView copy in Copies(view)) SendSerialize(copy, new BitStream(written, false));
            }
        }

        private static void SendSerialize(NetworkView view, BitStream stream)
        {
            foreach (MonoBehaviour b in view.gameObject.components.OfType<MonoBehaviour>())
            {
                World.Send(b, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
            }
        }

        internal static void Clear() { buffered.Clear(); }
    }
}
