using System;

namespace COMMON.IO
{
	/// <summary>
	/// Modbus function codes of a master table entry: reads 1-4, writes 15 (coils) and 16
	/// (registers).
	/// </summary>
	public enum EnumModbusType
	{
		Coil = 1,
		DiscreteInput = 2,
		HoldingRegister = 3,
		InputRegister = 4,
		IOBoardDO = 15,
		IOBoardIdentify = 16
	}
}
