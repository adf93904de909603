/*
 * Mutable set of integer fields, plus an integer array sized CCompiler.Max_Array_Dimension, all
 * starting at zero.
 */
namespace MideZa.Logic
{
	public class CurrentDeclaOption
	{
		public int storage = 0;
		public int typespecifier = 0;
		public int typequalifier = 0;
		public int pointerlevel = 0;
		public int arraylevel = 0;
		public int[] arrayindex = new int[CCompiler.Max_Array_Dimension];
	}
}
