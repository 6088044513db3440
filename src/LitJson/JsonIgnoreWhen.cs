/*
 * Bit flags: Serializing and Deserializing can be OR-ed together, and Never (zero) sets neither.
 */
using System;

namespace LitJson
{
	[Flags]
	public enum JsonIgnoreWhen {
		Never			= 0x0,
		Serializing		= 0x1,
		Deserializing	= 0x2
	}
}
