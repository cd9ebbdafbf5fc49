/*
 * Holds one player's identity, coins, score, icon and played games, and turns the whole object
 * into a Base64 string of BinaryFormatter bytes and back. Deserialize sends every type name in the
 * stream through a nested binder, which resolves it and throws on anything outside the allowed
 * set, so reading fails instead of building that type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using System.Linq;

[Serializable]
public class PlayerData{

		public int playerId = -1;
		public Guid playerSessionId = Guid.Empty;

		public string playerName = "Empty";
		public int currentCoins = -1;
		public int currentScore = -1;

		public int playerIconId;
		public List<GamePlayed> currentListOfGamesPlayed = new List<GamePlayed>();
		public int currentTournamenetScore;

		public bool firstTimePlayer = true;
		public bool HostPlayer = true;
		public bool local = true;

		public PlayerData(){

		}



		public string Serialize()
		{
			BinaryFormatter bf = new BinaryFormatter();
			using (MemoryStream ms = new MemoryStream())
			{
				bf.Serialize(ms, this);
				// Base64 keeps the binary payload storable as plain text.
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		public static PlayerData Deserialize(string data)
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new AllowedTypesBinder();
			// FromBase64String throws a FormatException on input that is not valid Base64.
			using (MemoryStream ms = new MemoryStream (Convert.FromBase64String(data)))
			{
				return (PlayerData)bf.Deserialize(ms);
			}
		}

		//Only lets the game's own types and plain value types through
		private sealed class AllowedTypesBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null || !IsAllowed(type))
				{
					throw new SerializationException("Type not allowed: " + typeName);
				}
				return type;
			}

			private static bool IsAllowed(Type type)
			{
				// Arrays are judged by their element type, so int[] passes and object[] does not.
				if (type.IsArray)
				{
					return IsAllowed(type.GetElementType());
				}
				if (type.IsGenericType)
				{
					// List<T> is the only generic type accepted, and only when each type argument
					// is itself allowed.
					if (type.GetGenericTypeDefinition() != typeof(List<>))
					{
						return false;
					}
					return type.GetGenericArguments().All(IsAllowed);
				}
				if (type.Assembly == typeof(PlayerData).Assembly)
				{
					return true;
				}
				return type.IsPrimitive || type.IsEnum
					|| type == typeof(string) || type == typeof(Guid)
					|| type == typeof(DateTime) || type == typeof(TimeSpan)
					|| type == typeof(decimal);
			}
		}
}
