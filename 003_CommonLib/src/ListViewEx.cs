/*
 * Declares an empty public class with no fields or methods.
 */
using System.Windows.Forms;

namespace CommonLib
{
	public class ListViewEx
	{
	}
}
