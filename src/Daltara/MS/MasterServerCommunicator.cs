/*
 * Singleton that exchanges strings with other peers over its NetworkView, either as single
 * buffered RPCs through SendData or as batched entries through StreamData and Unity's per-tick
 * serialization callback. Text arriving by either route goes to subscribers of the static
 * OnReceiveData event. Streamed entries are joined with '/' on the sender and split on '/' again
 * on the receiver, so an entry that itself contains '/' arrives as separate pieces.
 */
using UnityEngine;
using Daltara.Utils;
using System;

namespace Daltara.MS
{
    public class MasterServerCommunicator : MonoBehaviour
    {
        public static MasterServerCommunicator Instance { get; private set; }

        /// <summary>
        /// True only while OnSerializeNetworkView runs; StreamData drops its input meanwhile,
        /// including calls made by OnReceiveData handlers during a read.
        /// </summary>
        private bool isSerializing = false;

        public string lastStreamString = string.Empty;
        public string currentStreamString = string.Empty;

        public static event Action<string> OnReceiveData;

        void Awake()
        {
            Instance = this;
            // The object is detached from its parent first because DontDestroyOnLoad acts only on
            // root objects.
            this.transform.parent = null;
            DontDestroyOnLoad(this.gameObject);
        }

        public void SendData(string data)
        {
            NetworkView view = GetComponent<NetworkView>();
            if (view != null)
            {
                // OthersBuffered delivers the call to every other peer and buffers it so that
                // peers joining later also receive it; with no NetworkView, nothing is sent.
                view.RPC("ReceiveData", RPCMode.OthersBuffered, data);
            }
        }

        [RPC]
        void ReceiveData(string data)
        {
            // With no subscriber, the data is logged as a warning and then discarded.
            if (OnReceiveData != null)
                OnReceiveData(data);
            else
                GlitchDebug.Log("[MS] Data came in, but no one is listening: " + data, "warning");
        }

        public void StreamData(string data)
        {
            if (!isSerializing)
                currentStreamString += data + "/";
        }

        void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
        {
            isSerializing = true;
            int dataLenght = 0;
            string returnString = string.Empty;

            if (stream.isWriting)
            {
                // Writes when entries are pending, or once right after the buffer has emptied:
                // last "a/" with current "" writes length 0, after which both are empty and
                // nothing more is written.
                if (currentStreamString.Length > 0 || !lastStreamString.Equals(currentStreamString))
                {
                    dataLenght = currentStreamString.Length;
                    stream.Serialize(ref dataLenght);

                    foreach (char c in currentStreamString.ToCharArray())
                    {
                        char sChar = c;
                        stream.Serialize(ref sChar);
                    }
                    lastStreamString = currentStreamString;
                    currentStreamString = string.Empty;
                }
            }
            else if (stream.isReading)
            {
                // Reads a length prefix and then one char per Serialize call, in the same order as
                // the write branch; a negative length is treated as zero.
                stream.Serialize(ref dataLenght);
                if (dataLenght < 0)
                    dataLenght = 0;
                char[] dataCharArray = new char[dataLenght];

                for (int i = 0; i < dataLenght; i++)
                {
                    char sChar = ' ';
                    stream.Serialize(ref sChar);
                    dataCharArray[i] = sChar;
                }

                returnString = new string(dataCharArray);
                currentStreamString = returnString;

                if (OnReceiveData != null)
                {
                    // Each entry's trailing '/' leaves empty pieces, which are skipped: "a/b/"
                    // fires "a" and then "b".
                    string[] dataSeparatedArray = returnString.Split('/');
                    foreach (string dataEntry in dataSeparatedArray)
                    {
                        if (!string.IsNullOrEmpty(dataEntry))
                            OnReceiveData(dataEntry);
                    }
                }
            }
            isSerializing = false;
        }

        public void Destroy()
        {
            // Only logs and clears Instance; the GameObject stays alive.
            GlitchDebug.Log("[MS] Destroying MasterServerCommunicator", "warning");
            Instance = null;
        }
    }
}
