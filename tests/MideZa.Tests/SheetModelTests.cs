using System.IO;
using System.Reflection;
using MideZa.Logic;
using Xunit;

namespace MideZa.Tests
{
	// The WPF-free parts of a program sheet (DrawObjList): its local variable record in the
	// project file, the local memory offsets it lays the variables out by, and the variable map
	// its compile takes slots and types from.
	public class SheetModelTests
	{
		static LocalVarObj NewLocal(string strName, UnitKind unit, VarKind kind, ushort nCount)
		{
			LocalVarObj obj = new LocalVarObj();
			obj.strName = strName;
			obj.nUnit = (byte)unit;
			obj.nVarKind = (byte)kind;
			obj.nCount = nCount;
			obj.strDescription = strName + " text";
			return obj;
		}

		[Fact]
		public void LocalVariablesSurviveTheSheetRecordInOrderWithTheirMemoryOffsets()
		{
			LocalVarData vars = new LocalVarData();
			vars.Add(NewLocal("Start", UnitKind.Bool, VarKind.Input, 0));
			vars.Add(NewLocal("Table", UnitKind.DWord, VarKind.Output, 3));
			vars.Add(NewLocal("Count", UnitKind.Word, VarKind.InOut, 0));
			vars.Add(NewLocal("Start", UnitKind.Word, VarKind.Reserved, 0));	// a second name is dropped
			MemoryStream stream = new MemoryStream();
			vars.Write(new BinaryWriter(stream));

			stream.Position = 0;
			LocalVarData back = new LocalVarData();
			back.Read(new BinaryReader(stream));

			// A user function's pins follow the order of its variables, so the order must survive.
			Assert.Equal(3, back.Count);
			Assert.Equal(new[] { "Start", "Table", "Count" }, new[] { back.Get(0).strName, back.Get(1).strName, back.Get(2).strName });
			Assert.True(back.Get(1).IsSame(vars.Get(1)));
			Assert.Equal(stream.Length, stream.Position);
			// One word below DWord, two from DWord on, per element.
			short nAddr = -1;
			Assert.Same(back.Get(2), back.Get("Count", ref nAddr));
			Assert.Equal(1 + 3 * 2, nAddr);
			Assert.Equal(1 + 3 * 2 + 1, back.GetMemSize());
			Assert.Null(back.Get("Missing", ref nAddr));
		}

		[Fact]
		public void VariableMapKeepsContactKindsApartAndTypesItsSlots()
		{
			Assert.NotEqual(VarMap.GetKeyName("X", DrawKind.Contact), VarMap.GetKeyName("X", DrawKind.ContactNC));
			Assert.NotEqual(VarMap.GetKeyName("X", DrawKind.ContactPTS), VarMap.GetKeyName("X", DrawKind.ContactNTS));
			Assert.Equal(VarMap.GetKeyName("X", DrawKind.Coil), VarMap.GetKeyName("X", DrawKind.ContactNC, true));

			VarMap map = new VarMap(new LocalVarData());
			map.Add("X", 3, UnitKind.Bool);
			map.Add("W", 4, UnitKind.Short);
			Assert.Equal(3, map.Get("X").nVarPos);
			Assert.Equal(VarType.BitType, map.GetVarType(3));
			Assert.Equal(VarType.WordType, map.GetVarType(4));
			Assert.Equal(VarType.FloatType, map.GetVarType(5));
			Assert.Throws<System.ArgumentException>(() => map.Add("X", 6, UnitKind.Word));
			map.Clear();
			Assert.Null(map.Get("X"));
			Assert.Equal(VarType.FloatType, map.GetVarType(3));
		}

		[Fact]
		public void ArrayInputOfALadderUserFunctionIsAddressedWhereItWasPopped()
		{
			// The entry pops each input into its variable slot (VarAddrType.Var) and ValueInfo hands an
			// array input to setTags by VarAddrType.ArrayVar: an unmarked slot must give one address.
			DrawObjList list = new DrawObjList();
			typeof(DrawObjList).GetField("nVarCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(list, 5);
			Assert.Equal(list.GetVarAddr(2, VarAddrType.Var), list.GetVarAddr(2, VarAddrType.ArrayVar));
			// A slot VarMap marks as an array lies among the array elements, after the five variable slots.
			Assert.Equal(list.GetVarAddr(5, VarAddrType.Var), list.GetVarAddr(0x70000000, VarAddrType.Var));
		}
	}
}
