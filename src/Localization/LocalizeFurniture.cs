/*
 * Same lookup as the other categories, but bound to the "furniture" resource table, and nested
 * String values convert to device-language text.
 */
using System;

namespace Localization
{

[Serializable]
public class LocalizeFurniture : LocalizationBase<LocalizeFurniture, LocalizeFurniture.String >
{
	#region Fields and Properties

	// Resources.
	protected override string ResourcesFileName
	{
		get { return "furniture"; }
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
		/// Convert LocalizeFurniture.String into string.
		/// </summary>
		public static implicit operator string(LocalizeFurniture.String local_string)
		{
			// A null String throws here on the m_Key access; otherwise the text for the device
			// language comes back with "<comma>" turned into ",".
			return GetLocalizedText(local_string.m_Key, GetDeviceLangIndex()).Replace(CommaKey, CommaValue) ;
		}
	}

	#endregion
}

}
