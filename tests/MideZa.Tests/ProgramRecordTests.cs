using System;
using System.IO;
using MideZa;
using MideZa.Logic;
using Xunit;

namespace MideZa.Tests
{
	// The WPF-free records of the program: instruction records, download blocks and the CSV file of
	// the global variables (MemoryData's CSV path shows a WPF MessageBox, which Mono cannot load).
	[Collection("LogicObj.linePos")]
	public class ProgramRecordTests
	{
		[Fact]
		public void InstructionRecordHoldsOpcodeOptionsAndLittleEndianOperands()
		{
			LogicObj obj = LogicObj.MakeMove(RefMode.DataMemory, VarType.WordType, 12, RefMode.Immediate, VarType.FloatType, 1.5f);
			MemoryStream stream = new MemoryStream();
			obj.WriteDat(new BinaryWriter(stream));
			byte[] rec = stream.ToArray();

			Assert.Equal(16, rec.Length);
			Assert.Equal((byte)Opcode.Move, rec[0]);
			Assert.Equal(0x43, rec[1]);	// word type, data memory
			Assert.Equal(0x91, rec[2]);	// float type, immediate
			Assert.Equal(12, BitConverter.ToInt32(rec, 4));
			Assert.Equal(1.5f, BitConverter.ToSingle(rec, 8));
			// An address above 16 bits switches the operand to the double-word reference mode.
			Assert.Equal(0x46, LogicObj.MakePush(RefMode.DataMemory, VarType.WordType, 70000).opt1);
		}

		[Fact]
		public void TaskDownloadBlockCarriesNameAndLogicInfoHeader()
		{
			byte[] code = { 1, 2, 3, 4, 5 };
			byte[] block = DownloadData.Make(40, 300, "main", 100, code);

			Assert.Equal(32 + 48 + code.Length, block.Length);
			Assert.Equal("main", System.Text.Encoding.ASCII.GetString(block, 0, 4));
			Assert.Equal(0, block[4]);
			Assert.Equal(40u, BitConverter.ToUInt32(block, 32));			// local memory size
			Assert.Equal((uint)(48 + code.Length), BitConverter.ToUInt32(block, 36));	// header + code
			Assert.Equal(100u, BitConverter.ToUInt32(block, 40));			// period
			Assert.Equal(300u, BitConverter.ToUInt32(block, 48));			// base pointer at the end of data
			Assert.Equal(300u + LogicInfo.STACK_MEMORY_SIZE, BitConverter.ToUInt32(block, 60));
			Assert.Equal((uint)code.Length, BitConverter.ToUInt32(block, 68));
			Assert.Equal(code, new ArraySegment<byte>(block, 80, code.Length));

			byte[] source = DownloadData.Make(DownloadData.DOWNLOAD_KIND_SRCFILE, code);
			Assert.Equal(new byte[] { 0, 0, 0, 0, 1, 2, 3, 4, 5 }, source);
		}

		[Fact]
		public void GlobalVariablesSurviveCsvExportAndImport()
		{
			string dir = Path.Combine(Path.GetTempPath(), "MideZaCsv" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				VarData vars = new VarData();
				VarObj v = new VarObj();
				v.strName = "Pump"; v.strDescription = "main, left"; v.strMemory = "%MW10"; v.strInitValue = "3"; v.saveKind = (SaveKind)1;
				vars.Add(v);
				vars.SaveCsv(Path.Combine(dir, "vars.csv"));
				VarData back = new VarData();
				back.LoadCsv(Path.Combine(dir, "vars.csv"));
				VarObj r = back.Get("Pump");
				Assert.Equal(1, back.Count);
				Assert.Equal("main, left", r.strDescription);
				Assert.Equal("%MW10", r.strMemory);
				Assert.Equal("3", r.strInitValue);
				Assert.Equal((SaveKind)1, r.saveKind);
			}
			finally { Directory.Delete(dir, true); }
		}
	}
}
