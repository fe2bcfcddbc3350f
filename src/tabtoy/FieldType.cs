/*
 * Field type tags, starting with None, covering numbers, strings, booleans, enums and structs.
 */
using System;

namespace tabtoy
{
	enum FieldType
	{
		None,
		Int32,
		Int64,
		UInt32,
		UInt64,
		Float,
		String,
		Bool,
		Enum,
		Struct,
	}
}
