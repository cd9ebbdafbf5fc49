/*
 * Per-peer counterpart of MasterServerCommunicator. Each instance adds itself to a shared static
 * list in Awake, removes itself in OnDestroy, and has its own OnReceiveData event. Only an
 * instance whose NetworkView is owned locally accepts StreamData input. The batching, '/'
 * separation and length-prefixed serialization work the same way as in the singleton, and this
 * class has no RPC path.
 */
using UnityEngine;
using System.Collections.Generic;
using Daltara.Utils;
using System;

namespace Daltara.MS
{
    public class MasterServerCommunicatorClient : MonoBehaviour
    {
        /// <summary>
        /// Created lazily by Instances, so Awake can add to it without any setup order.
        /// </summary>
        static List<MasterServerCommunicatorClient> instances;
        public static List<MasterServerCommunicatorClient> Instances
        {
            get
            {
                if (instances == null)
                    instances = new List<MasterServerCommunicatorClient>();
                return instances;
            }
        }

        private bool isSerializing = false;

        public string lastStreamString = string.Empty;
        public string currentStreamString = string.Empty;

        public event Action<string> OnReceiveData;

        void Awake()
        {
            GlitchDebug.Log("[MS] Adding Client communicator to list", "Masterserver");
            Instances.Add(this);
            this.transform.parent = null;
            DontDestroyOnLoad(this.gameObject);
        }

        public void StreamData(string data)
        {
            // Entries queued on a view this peer does not own are dropped, as is anything queued
            // during serialization.
            if(GetComponent<NetworkView>().isMine && !isSerializing)
                currentStreamString += data + "/";
        }
        void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
        {
            isSerializing = true;
            int dataLenght = 0;
            string returnString = string.Empty;

            if (stream.isWriting)
            {
                // Sends pending entries, or one empty packet right after the buffer empties, so
                // the receiver's currentStreamString is reset to "".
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
                // On a reading peer this holds the latest received text, not local entries.
                currentStreamString = returnString;

                if (OnReceiveData != null)
                {
                    string[] dataSeparatedArray = returnString.Split('/');
                    foreach (string dataEntry in dataSeparatedArray)
                    {
                        // Split leaves an empty piece after the final '/', which is skipped here.
                        if (!string.IsNullOrEmpty(dataEntry))
                            OnReceiveData(dataEntry);
                    }
                }
            }
            isSerializing = false;
        }

        public void OnDestroy()
        {
            GlitchDebug.Log("[MS] Destroying MasterServerCommunicatorClient", "warning");
            // Removing the instance here keeps destroyed components out of Instances.
            Instances.Remove(this);
        }
    }
}
