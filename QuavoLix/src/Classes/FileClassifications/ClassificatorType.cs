/*
 * Describes a named file classification type that belongs to a group and holds a list of actions.
 * Its compression method falls back to the group's method when its own is None.
 */
using System;
using System.Collections.Generic;
using QuavoLix.Classes.FileClassifications.Actions;

namespace QuavoLix.Classes.FileClassifications
{
	class ClassificatorType
	{
		internal String Name { get; private set; }
		internal ClassificatorGroup Group { get; private set; }
		UzCompressorValues.UzCompressionMethod _Method = UzCompressorValues.UzCompressionMethod.None;
		/// <summary>
		/// A type made with the default None reports Group.Method, so Group must be non-null when
		/// this is read.
		/// </summary>
		internal UzCompressorValues.UzCompressionMethod Method { get { return _Method == UzCompressorValues.UzCompressionMethod.None ? Group.Method : _Method; } }

		internal readonly List<IClassificatorAction> Actions = new List<IClassificatorAction>();

		internal ClassificatorType(string name, ClassificatorGroup group, UzCompressorValues.UzCompressionMethod method = UzCompressorValues.UzCompressionMethod.None)
		{
			Name = name;
			Group = group;
			_Method = method;
		}
	}
}
