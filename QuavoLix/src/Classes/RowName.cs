/*
 * Pairs a name with its extension, and both stay null until set.
 */
using System.Windows.Forms;

namespace QuavoLix.Classes
{
	class RowName
	{
		string _Name;
		internal string Name { get => _Name; set => _Name = value; }

		string _Extension;
		internal string Extension { get => _Extension; set => _Extension = value; }
	}
}
