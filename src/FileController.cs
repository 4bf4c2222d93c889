/*
 * Stores the player list in PlayerPrefs. Save binary-serializes the list, encodes the bytes as
 * Base64 and writes them as a string under the key. Load reverses this, returning null when the
 * key is absent, and deserializes through a binder that checks each type named in the data.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class FileController : MonoBehaviour
{	
	
	public static bool Save(string prefKey, List<PlayerData> serializableObject)
	{
		MemoryStream memStr = new MemoryStream();
		BinaryFormatter bf = new BinaryFormatter();
		bf.Serialize(memStr, serializableObject);
		string base64str = System.Convert.ToBase64String(memStr.ToArray());
		try
		{
			PlayerPrefs.SetString(prefKey, base64str);
		} catch(PlayerPrefsException)
		{
			// Only a PlayerPrefsException is turned into false; an exception from serializing
			// propagates to the caller.
			return false;
		}
		return true;   
	}
	
	
	public static List<PlayerData> Load(string prefKey)
	{
		if (!PlayerPrefs.HasKey(prefKey))
		{
			return null;
		}
		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new PlayerDataBinder();
		string base64str = PlayerPrefs.GetString(prefKey);
		MemoryStream memStr = new MemoryStream(System.Convert.FromBase64String(base64str));
		// A string that is not Base64, or data naming a refused type, throws here rather than
		// returning null.
		return (List<PlayerData>)bf.Deserialize(memStr);
	}    

	// Restricts deserialization to the player data types and plain value/collection types.
	private sealed class PlayerDataBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// Resolves the type from the names recorded in the stream; a type that cannot be found
			// is refused the same way as a disallowed one.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowed(type))
			{
				throw new SerializationException("Type not allowed: " + typeName);
			}
			return type;
		}

		/// <summary>
		/// Example: List&lt;PlayerData&gt; passes because List is a System.Collections.Generic type
		/// from the same assembly as object, and its argument PlayerData lives in PlayerData's own
		/// assembly; any generic with an argument from another assembly fails.
		/// </summary>
		private static bool IsAllowed(Type type)
		{
			if (type.IsArray)
			{
				// Arrays are judged by their element type, so PlayerData[] and string[] pass.
				return IsAllowed(type.GetElementType());
			}
			if (type.Assembly == typeof(PlayerData).Assembly)
			{
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
			    || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
			{
				return true;
			}
			if (type.IsGenericType && type.Assembly == typeof(object).Assembly
			    && (type.Namespace == "System.Collections.Generic" || type.GetGenericTypeDefinition() == typeof(Nullable<>)))
			{
				foreach (Type argument in type.GetGenericArguments())
				{
					if (!IsAllowed(argument))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}
}
