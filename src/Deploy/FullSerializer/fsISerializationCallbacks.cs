/*
 * Hooks around serializing and deserializing; the two middle hooks receive the data by ref and may
 * replace it.
 */
using System;
using DRATEREX.Deploy.FullSerializer;

namespace DRATEREX.Deploy.FullSerializer
{
	public interface fsISerializationCallbacks
	{
		void OnBeforeSerialize(Type storageType);
		
		void OnAfterSerialize(Type storageType, ref fsData data);
		
		void OnBeforeDeserialize(Type storageType, ref fsData data);
		
		void OnAfterDeserialize(Type storageType);
	}
}
