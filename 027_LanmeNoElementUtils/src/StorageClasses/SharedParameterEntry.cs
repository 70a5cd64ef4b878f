/*
 * Holds one shared parameter record as plain fields. The defaults apply only when the
 * parameterless constructor is used, because the second constructor overwrites every field.
 */
using System;

namespace LanmeNo.ElementUtils.StorageClasses
{
	public class SharedParameterEntry
	{
		public Guid Guid = Guid.Empty;

		public string Name = string.Empty;

		public string FormatOptionsName = string.Empty;

		public int DATACATEGORY = 1;

		public int GroupId;

		public int Visible = 1;

		public SharedParameterEntry()
		{
		}

		public SharedParameterEntry(Guid guid, string name, string formatOptionsName, int dataCategory, int groupId, int visible)
		{
			Guid = guid;
			Name = name;
			FormatOptionsName = formatOptionsName;
			DATACATEGORY = dataCategory;
			GroupId = groupId;
			Visible = visible;
		}
	}
}
