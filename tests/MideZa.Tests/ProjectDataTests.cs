using MideZa;
using MideZa.Logic;
using Xunit;

namespace MideZa.Tests
{
	// Project data below the screens: the copies undo and redo keep of the project.
	public class ProjectDataTests
	{
		static VarObj MakeVar(string strName)
		{
			VarObj obj = new VarObj();
			obj.strName = strName;
			obj.strMemory = "%MW1";
			return obj;
		}

		[Fact]
		public void UndoAndRedoRestoreCopiesOfTheProjectOneChangeAtATime()
		{
			VarData project = new VarData();
			VarData restored = null;
			UndoRedo undoRedo = new UndoRedo();
			undoRedo.Init(project, data => restored = (VarData)data);
			Assert.False(undoRedo.CanUndo());

			// Every editor records a change just after making it: a variable edit, then a sheet edit.
			project.Add(MakeVar("Pump"));
			undoRedo.Add(project);
			project.Add(MakeVar("Fan"));
			undoRedo.Add(project);

			undoRedo.Undo();
			Assert.NotSame(project, restored);
			Assert.NotNull(restored.Get("Pump"));
			Assert.Null(restored.Get("Fan"));
			undoRedo.Undo();
			Assert.Equal(0, restored.Count);
			Assert.False(undoRedo.CanUndo());

			undoRedo.Redo();
			Assert.Equal(1, restored.Count);
			undoRedo.Redo();
			Assert.NotNull(restored.Get("Fan"));
			Assert.False(undoRedo.CanRedo());

			// A change after an undo drops what could be redone, and is itself undone.
			undoRedo.Undo();
			restored.Add(MakeVar("Lamp"));
			VarData project2 = restored;
			undoRedo.Add(project2);
			Assert.False(undoRedo.CanRedo());
			undoRedo.Undo();
			Assert.Null(restored.Get("Lamp"));
			Assert.Null(restored.Get("Fan"));
			Assert.NotNull(restored.Get("Pump"));
		}
	}
}
