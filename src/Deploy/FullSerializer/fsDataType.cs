/*
 * Node kinds for the Deploy serializer; this is a separate type from the Base enum of the same
 * name.
 */
using System;

namespace DRATEREX.Deploy.FullSerializer
{
	public enum fsDataType
	{
		Array,
		
		Object,
		
		Double,
		
		Int64,
		
		Boolean,
		
		String,
		
		Null
	}
}
