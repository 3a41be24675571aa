/*
 * Declares serializable structs made of 4, 8 and 16 separate byte fields.
 */
using System;
using DRATEREX.Base;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Base
{
	/// <summary>
	/// Separate fields make each struct a fixed-size value with no array allocation, copied whole
	/// on assignment.
	/// </summary>
	[Serializable]
	public struct ACTkByte4
	{
		public byte b1;
		public byte b2;
		public byte b3;
		public byte b4;
	}

	[Serializable]
	public struct ACTkByte8
	{
		public byte b1;
		public byte b2;
		public byte b3;
		public byte b4;
		public byte b5;
		public byte b6;
		public byte b7;
		public byte b8;
	}

	[Serializable]
	public struct ACTkByte16
	{
		public byte b1;
		public byte b2;
		public byte b3;
		public byte b4;
		public byte b5;
		public byte b6;
		public byte b7;
		public byte b8;
		public byte b9;
		public byte b10;
		public byte b11;
		public byte b12;
		public byte b13;
		public byte b14;
		public byte b15;
		public byte b16;
	}
}
