/*
 * Resolves text from the "Main" resource table through the shared base, and nested String values
 * convert to the device-language text.
 */
using System;

namespace Localization
{

[Serializable]
public class LocalizeMain : LocalizationBase<LocalizeMain, LocalizeMain.String >
{
	#region Fields and Properties

	// Resources.
	protected override string ResourcesFileName
	{
		get { return "Main"; }
	}

	#endregion

	#region Inner Types

	[System.Serializable]
	public class String : LocalizedString     // Customize new class name to differentiate from other category inner class.
	{
		public String()
			: base() { }

		public String(string key)
			: base(key) { }

		public String(int index)
			: base(index) { }

		/// <summary>
		/// Convert LocalizeMain.String into string.
		/// </summary>
		public static implicit operator string(LocalizeMain.String local_string)
		{
			// Looks up the key at the device language index, then restores each "<comma>"
			// placeholder as a real comma.
			return GetLocalizedText(local_string.m_Key, GetDeviceLangIndex()).Replace(CommaKey, CommaValue) ;
		}
	}

	#endregion
}

}
