/*
 * Lets an ahead-of-time converter in the Deploy serializer report its model type and its version.
 */
using System;
using DRATEREX.Deploy.FullSerializer;

namespace DRATEREX.Deploy.FullSerializer
{
	public interface fsIAotConverter
	{
		Type ModelType
		{
			get;
		}
		fsAotVersionInfo VersionInfo
		{
			get;
		}
	}
}
